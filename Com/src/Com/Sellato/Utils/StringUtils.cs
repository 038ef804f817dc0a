using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Windows.Forms;

namespace Com.Sellato.Utils
{
	/// <summary>
	/// All functions are static.
	/// </summary>
	public class StringUtils {

		/// <summary>
		/// Private so the class cannot be instantiated; every member is called through the type.
		/// </summary>
		private StringUtils() {}

		/// <summary>The generator behind RandomString, seeded once.</summary>
		private static readonly Random rand = new Random();

		#region String Validation
		/// <summary>
		/// Each value names one check for ValidateString, and a failed check is returned as this
		/// same value.
		/// </summary>
		public enum STRING_VALIDATION {
			NOT_EMPTY = 0,
			NO_SPACES,
			ALPHANUMERIC,
			BEGIN_ALPHA,
			POSITIVE_INTEGER,
			INTEGER,
			DECIMAL,
			NOT_ZERO
		}
		#endregion

		/// <summary>
		/// Return a string representation of a list, e.g.: [item1, item2, item3].
		/// If the list is null, then return the string "null"
		/// </summary>
		/// <param name="list"></param>
		/// <returns></returns>
		public static string ListToString(IList list) {
			// A null list gives the literal text "null" rather than "[]", so callers can tell null
			// apart from empty.
			if(list == null) {
				return "null";
			}
			StringBuilder sb = new StringBuilder();	
			sb.Append('[');
			for(int i=0; i<list.Count; ++i) {
				if(i != 0) {
					sb.Append(", ");
				}
				// A null element throws here because ToString is called on it directly.
				sb.Append(list[i].ToString());
			}
			sb.Append(']');
			return sb.ToString();
		}

		/// <summary>
		/// Return a string representation of an IDictionary, e.g.: [key1=value1, key2=val2]
		/// If the dictionary is null, then return the string "null"
		/// </summary>
		/// <param name="d"></param>
		/// <returns></returns>
		public static string IDictionaryToString(IDictionary d) {
			if(d == null) {
				return "null";
			}
			StringBuilder sb = new StringBuilder();	
			sb.Append('[');
			int i=0;
			foreach(DictionaryEntry de in d) {
				if(i != 0) {
					sb.Append(", ");
				}
				++i;
				// A null key or value throws because ToString is called on each one directly.
				sb.AppendFormat("{0}={1}", de.Key.ToString(), de.Value.ToString());
			}
			sb.Append(']');
			return sb.ToString();
		}

		/// <summary>
		/// Generate a random string whose only allowed characters are the letters A-Z, a-z, and numbers 0-9
		/// </summary>
		/// <param name="length">The length of the string to generate</param>
		/// <returns></returns>
		public static string RandomAlphaNumericString(int length) {
			return RandomString(@"ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxyz", length);
		}

		/// <summary>
		/// Construct a string with a length of "length" from a list of possible (equiprobable)
		/// characters in "charlist".
		/// </summary>
		/// <param name="charlist">The characters from which the string will be construct</param>
		/// <param name="length">The length of the string to generate</param>
		/// <returns>A randomized string</returns>
		public static string RandomString(string charlist, int length) {
			StringBuilder sb = new StringBuilder(length);
			// One generator, seeded once, serves every call, so calls made very close together
			// still differ. Random is not thread-safe, hence the lock.
			lock(rand) {
				for(int i=0; i<length; i++) {
					// An empty charlist throws when length is above zero. A zero or negative length
					// returns an empty string.
					sb.Append(charlist[ rand.Next(charlist.Length) ].ToString());
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Builds a string by repeating the string "repeat" "count" number of times.
		/// </summary>
		/// <param name="repeat">String to construct from</param>
		/// <param name="count">Number of times to repeat</param>
		/// <returns></returns>
		public static string RepeatString(string repeat, int count) {
			StringBuilder sb = new StringBuilder();
			// A count of zero or less gives an empty string.
			for(int i=0; i<count; ++i) {
				sb.Append(repeat);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Determines whether or not a given string is a valid regular expression.
		/// </summary>
		/// <param name="regex">The regex to check</param>
		/// <returns>whether or not the regex is valid</returns>
		public static bool IsValidRegex(string regex) {
			try {
				// creating the regex also checks for validity
				Regex testRegex = new Regex(regex);
				return true;
			} catch(Exception) {
				return false;
			}
		}

		/// <summary>
		/// Match a string to the validChars expression to determine if the string matches.
		/// 
		/// Use this function while the user is typing to provide immediate validation.  If you want
		/// to check to make sure a string contains ONLY valid characters use MatchesExactly()
		/// </summary>
		/// <example>
		/// To only allow alphanumeric characters in the input text of a field, set this
		/// method to validate every time the field's text is changed.
		/// validChars = "A-Za-z0-9" (using @"\w" works too)
		/// </example>
		/// 
		/// <param name="validChars">
		/// The valid characters to match, in the format of a Regex character class:
		/// <code>
		/// StringUtils.MatchesFilter("A-Za-z0-9", text)
		/// </code>
		/// </param>
		/// <param name="test">the string to check</param>
		/// <returns></returns>
		public static bool MatchesFilter(string validChars, string test) {
			// validChars is inserted into a character class as it stands. A ']' or '\' in it
			// changes the pattern. The '*' lets an empty test string match.
			string regexPat = string.Format(@"^[{0}]*$", validChars);
			Match m = Regex.Match(test, regexPat);
			return m.Success;
		}
	
		/// <summary>
		/// Determines whether the first match of the regex in the test string is as long as the whole test string.
		/// </summary>
		/// <param name="regex">the regular expression to match</param>
		/// <param name="test">the string to check</param>
		/// <returns></returns>
		public static bool MatchesExactly(string regex, string test) {
			Match m = Regex.Match(test, regex);
			// The regex may match anywhere in test. For example, regex "[0-9]+" on "a12" gives a
			// match "12" of length 2 against a string length of 3, so the result is false. A
			// failed match has an empty Value, so an empty test string always returns true.
			return m.Value.Length == test.Length;
		}

		/// <summary>
		/// Removes all characters from "text" that do not appear in "filterChars"
		/// </summary>
		/// <param name="filterChars"></param>
		/// <param name="text"></param>
		/// <returns></returns>
		public static string FilterCharacters(string filterChars, string text) {
			for(int i=0; i < text.Length; ++i) {
				if(filterChars.IndexOf(text[i]) == -1) {
					// Removing a character shifts the rest of the string left, so i is stepped
					// back to look at the same index again.
					text = text.Remove(i, 1);
					--i;
				}
			}
			return text;
		}

		/// <summary>
		/// Counts the number of characters in test that match any of the countChars.
		/// </summary>
		/// <param name="countChars"></param>
		/// <param name="test"></param>
		/// <returns></returns>
		public static int CountCharacters(string countChars, string test) {
			// countChars is inserted into a character class as it stands. An empty countChars
			// makes an invalid pattern, and Regex throws.
			string str = string.Format(@"[{0}]", countChars);
			return Regex.Matches(test, str).Count;
		}

		/// <summary>
		/// Get the version Information
		/// </summary>
		/// <param name="a"></param>
		/// <returns></returns>
		public static string GetDllVersion(Assembly a) {
			const string START = "Version=";
			// If FullName has no "Version=", IndexOf returns -1. The search then starts at index
			// 7, which is START.Length - 1.
			int startIndex = a.FullName.IndexOf(START) + START.Length;
			int endIndex = a.FullName.IndexOf(",", startIndex);
			string verStr = a.FullName.Substring(startIndex, endIndex - startIndex);
			int extraIndex = verStr.LastIndexOf(".");
			return verStr.Substring(0, extraIndex);
		}

		/// <summary>
		/// Return a boolean indicating if the string is neither null nor empty.
		/// </summary>
		/// <param name="val"></param>
		/// <returns>false if val is null or val.Length is zero, true otherwise</returns>
		public static bool NotNullOrEmpty(string val) {
			return !(val == null || val.Length == 0);
		}
		
		/// <summary>
		/// Validates a given string based on a set of criterion.  The criterion is determined
		/// by a set of STRING_VALIDATIONS.
		/// </summary>
		/// <param name="fieldText">
		/// The string to validate
		/// </param>
		/// <example>
		/// <code>
		/// StringUtils.STRING_VALIDATION[] vr = StringUtils.ValidateString(myTextBox.Text, StringUtils.STRING_VALIDATION.NOT_EMPTY, StringUtils.STRING_VALIDATION.BEGIN_ALPHA);
		/// if(vr.Length > 0)
		/// {
		/// 	string message = "There are the following errors:\n";
		/// 	for(int i=0; i<vr.Length; i++) 
		/// 	{
		/// 		message += "\t" + vr[i].ToString();
		/// 	}
		/// }
		/// </code>
		/// </example>
		/// <returns>the validations that failed</returns>
		public static StringUtils.STRING_VALIDATION[] ValidateString(string fieldText, params StringUtils.STRING_VALIDATION[] validations) {
			IList errors = new ArrayList();
			
			if(fieldText == null) {
				// Null is treated as empty, so NOT_EMPTY fails on it and the pattern checks run on
				// "".
				fieldText = "";
			}
			
			// Failures are reported in the order the validations were passed. A validation passed
			// twice is reported twice.
			foreach(STRING_VALIDATION sv in validations) {
				switch(sv) {
					case STRING_VALIDATION.NOT_EMPTY:
						// not empty validation
						if (fieldText.Length == 0) {
							errors.Add(STRING_VALIDATION.NOT_EMPTY);
						}
						break;
					case STRING_VALIDATION.NO_SPACES:
						if(fieldText.IndexOf(" ") != -1) {
							errors.Add(STRING_VALIDATION.NO_SPACES);
						}
						break;
					case STRING_VALIDATION.ALPHANUMERIC:
						// The space and the underscore count as valid here, even though the check
						// is named ALPHANUMERIC.
						if(!MatchesFilter(@"A-Za-z0-9_ ", fieldText)) {
							errors.Add(STRING_VALIDATION.ALPHANUMERIC);
						}
						break;
					case STRING_VALIDATION.BEGIN_ALPHA:
						// Must begin with an alphabet character
						if(fieldText.Length == 0 || !(MatchesFilter(@"A-Za-z", fieldText.Substring(0, 1)))) {
							errors.Add(STRING_VALIDATION.BEGIN_ALPHA);
						}
						break;
					case STRING_VALIDATION.POSITIVE_INTEGER:
						// Must be a positive integer (empty passes; NOT_EMPTY checks that)
						if(!MatchesExactly(@"^(\+?[0-9]+)?$", fieldText)) {
							errors.Add(STRING_VALIDATION.POSITIVE_INTEGER);
						}
						break;
					case STRING_VALIDATION.INTEGER:
						// Must be an integer
						if(!MatchesExactly(@"^([\+-]?[0-9]+)?$", fieldText)) {
							errors.Add(STRING_VALIDATION.INTEGER);
						}
						break;
					case STRING_VALIDATION.DECIMAL:
						// Must be a decimal: digits with at most one dot
						if(!MatchesExactly(@"^([\+-]?([0-9]+\.?[0-9]*|\.[0-9]+))?$", fieldText)) {
							errors.Add(STRING_VALIDATION.DECIMAL);
						}
						break;
					case STRING_VALIDATION.NOT_ZERO:
						// Cannot be zero (also, don't care about integer - NOT_ZERO more for when
						// we know that it is an integer)
						if(fieldText == "0") {
							errors.Add(STRING_VALIDATION.NOT_ZERO);
						}
						break;
				}
			}

			STRING_VALIDATION[] retVal = new STRING_VALIDATION[errors.Count];
			for(int i=0; i < retVal.Length; i++) {
				retVal[i] = (STRING_VALIDATION)errors[i];
			}
			return retVal;
		}

		/// <summary>
		/// If we have four double quotes in a row, that would be bad.  This function removes those adjacent
		/// occurrences of the given character.
		/// </summary>
		/// <param name="text">the string of text to look for adjacent characters within</param>
		/// <param name="characterToRemove">what character you are searching for</param>
		/// <returns>a string without adjacent versions of characterToRemove</returns>
		public static string RemoveAdjacentDuplicateCharacters(string text, char characterToRemove) {
			char[] chars = text.ToCharArray();
			StringBuilder sb = new StringBuilder();	
			// i only moves forward inside the loop body, because a run is skipped all at once.
			for(int i=0; i<chars.Length; ) {
				sb.Append(chars[i].ToString());
				if (chars[i].CompareTo(characterToRemove) != 0) {
					++ i;
					continue;
				}

				// After the first copy of characterToRemove, the run of repeats is skipped and the
				// next other character is appended. For example, with '"', the text a""""b becomes
				// a"b.
				int j = -1, k;
				for (k = i+1; k < chars.Length; ++ k)
					if (chars[k].CompareTo(characterToRemove) != 0) {
						j = k;
						break;
					}

				if (j == -1)
					// there's no stuff after this character, so we're done
					break;

				sb.Append(chars[j].ToString());
				// chars[j] is already appended, so scanning resumes just after it.
				i = j + 1;
			}

			return sb.ToString();
		}

		/// <summary>
		/// Remove all instances of a single character in a string
		/// </summary>
		/// <param name="text">your string</param>
		/// <param name="characterToRemove">the character you wish to remove</param>
		/// <returns>your string, only without the specified character</returns>
		public static string RemoveCharacter(string text, char characterToRemove) {
			char[] chars = text.ToCharArray();
			StringBuilder sb = new StringBuilder();	
			for (int i=0; i < chars.Length; ++ i)
				if (chars[i].CompareTo(characterToRemove) != 0)
					sb.Append(chars[i].ToString());

			return sb.ToString();
		}

		/// <summary>
		/// Remove all instances of a list of characters from a string
		/// </summary>
		/// <param name="text">your string</param>
		/// <param name="charactersToRemove">an array of characters that you want removed</param>
		/// <returns></returns>
		public static string RemoveCharacters(string text, char[] charactersToRemove) {
			char[] chars = text.ToCharArray();
			StringBuilder sb = new StringBuilder();	

			bool keepCharacter = true;
			for (int i=0; i < chars.Length; ++ i) {
				keepCharacter = true;
				for (int j=0; j < charactersToRemove.Length; ++ j) {
					if (chars[i].CompareTo(charactersToRemove[j]) == 0) {
						keepCharacter = false;
						break;
					}
				}

				if (keepCharacter)
					sb.Append(chars[i].ToString());
			}

			return sb.ToString();
		}

		
		/// <summary>
		/// Takes two strings and checks them for similarity.  The reference string is the
		/// "known good" source and the test string is the string being checked to see if it
		/// is similar.  This function stores information about the nature of the difference
		/// between the two strings in an array.  
		/// 
		/// <b>Note</b>: returnCodes must be allocated with a length of two
		/// 
		/// returnCodes[0] contains the length difference.  A length difference of zero
		/// indicates that the the strings are the same length.  A positive length difference
		/// indicates that the test string is longer than the reference and a negative difference
		/// indicates the test string is shorter than the reference string.
		/// 
		/// The second value of the returnCodes array contains a value indicating the last
		/// index of the string until which the test and reference string contain the same values.
		/// 
		/// The funtion returns a bool, which is true if the two strings are the same and false
		/// if they are different, but same values in the beginning is not good enough.
		/// </summary>
		/// <param name="referenceString">the reference string</param>
		/// <param name="testString">the test string</param>
		/// <param name="returnCodes">an array with a length of two that will contain information on the similarity between reference and test</param>
		/// <returns></returns>
		public static bool CompareStrings(string referenceString, string testString, ref int[] returnCodes) {
			// The array must have exactly two slots. Any other length throws before either string
			// is read.
			if (returnCodes.Length != 2) {
				throw(new ArgumentException("Incorrect array length", "returnCodes"));				
			}
		
			bool result = true;
			int lengthDifference = 0;
			// It stays -1 when the first characters differ or when either string is empty.
			int maxIndex = -1;
		
			char[] referenceArray = referenceString.ToCharArray();
			char[] testArray = testString.ToCharArray();

			int comparableLength = 0;
			if (referenceString.Length < testString.Length) {
				comparableLength = referenceString.Length;
			}
			else {
				comparableLength = testString.Length;
			}

			for (int i = 0; i < comparableLength; ++i) {
				if (referenceArray[i].Equals(testArray[i])) {
					maxIndex = i;
				}
				else {
					result = false;
					break;
				}
			}
		
			// For example, reference "abc" and test "abcd" give [1, 2] and false. Any length
			// difference makes the result false, even when one string is a prefix of the other.
			lengthDifference = testString.Length - referenceString.Length;
			if (lengthDifference != 0) {
				result = false;
			}
			
			returnCodes[0] = lengthDifference;
			returnCodes[1] = maxIndex;
			
			return result;
		}

		/// <summary>
		/// Removes invalid XML characters from the string
		/// </summary>
		/// <param name="source">the string to modify</param>
		public static void RemoveInvalidXmlChars(ref string source) {
			// Every control character that XML does not allow: all below 0x20 but tab, LF and CR.
			Int32[] illegalChars = {0x0, 0x1, 0x2, 0x3, 0x4, 0x5, 0x6, 0x7, 0x8, 0xB, 0xC, 0xE, 0xF,
				0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D, 0x1E, 0x1F};
			foreach(int ic in illegalChars) {
				string toReplace = new string((char)ic, 1);
				source = source.Replace(toReplace, "");
			}
		}

		/// <summary>
		/// Removes invalid characters from directory names
		/// </summary>
		/// <param name="source">the string to modify</param>
		public static void RemoveInvalidDirectoryNameChars(ref string source) {
			source = source.Replace(" ", "");
			source = source.Replace("/", "");
			source = source.Replace("\\", "");
			source = source.Replace(":", "");
			source = source.Replace("*", "");
			source = source.Replace("?", "");
			source = source.Replace("\"", "");
			source = source.Replace("<", "");
			source = source.Replace(">", "");
			source = source.Replace("|", "");
		}

		/// <summary>
		/// Returns a shortened version of the string s, if the length of the string
		/// is greater than the one specified.  If the original is not longer than s, then
		/// the s is returned.
		/// </summary>
		/// <param name="s">The original string</param>
		/// <param name="len">the maximum length of the string to be returned</param>
		/// <returns>s, or a shortened version of s</returns>
		public static string GetShortString(string s, int len) {
			if (s == null) {
				return null;
			}
			// A len under 3 makes Substring throw for a string longer than len. The "..." counts
			// toward len, so the result is exactly len characters long.
			return (s.Length <= len) ? s : s.Substring(0, len - 3) + "...";
		}

		/// <summary>
		/// Rudimentary word wrapping (based on the number of characters per line).
		/// </summary>
		/// <param name="s">a plain string to word wrap, without any tags for format</param>
		/// <param name="len">the number of characters per line</param>
		/// <returns>the same string, but with carriage returns to make sure that each line is not longer than specified</returns>
		public static string WordWrap(string s, int len) {
			// i marks where the current line must break. After a break it moves to len characters
			// past the start of the new line.
			for (int i=len; i<s.Length; )
			{
				int j = 0;
				// The search looks back at most len/2 characters for a space to break at.
				while (s[i-j] != ' ' && j < len /2)
					++ j;

				// If no space is found within len/2, a newline is inserted at i, which splits the
				// word.
				if (j >= len /2)
				{
					// implicit hyphenation *shiver*
					s = s.Insert(i,"\n");
					j = 0;
				}
				else
				{
					// The space is replaced by the newline, so the string length does not change.
					s = s.Remove(i - j, 1);
					s = s.Insert(i - j, "\n");
				}

				i = i - j + len;
			}
			
			return s;	
		}
		
		
		private const string invalidChars = "*\\/':";

		/// <summary>
		/// Validation to make sure that there are no invalid characters
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public static void validateText(object sender, EventArgs e) {
			TextBox s = sender as TextBox;
			if (s == null)
			{
				return;
			}
			// The characters are removed one by one, which writes s.Text again and again. A
			// TextChanged handler on the box may run again for each write.
			if (s.Text.IndexOfAny(invalidChars.ToCharArray()) != -1)
			{
				StringBuilder sb = new StringBuilder();
				foreach (char c in invalidChars) {
					if (sb.Length != 0)
					{
						sb.Append(" ");
					}
					sb.Append(c);
					s.Text = s.Text.Replace(new string(c, 1), "");
				}
				MessageBox.Show(string.Format("Name may not include any of the following characters: {0}", sb.ToString()), "Invalid Text", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}

}
