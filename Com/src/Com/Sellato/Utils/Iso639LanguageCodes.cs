/*
 * Maps ISO 639-2 language names and codes to LanguageCode records held in four static hashtables
 * that are built on first use. Every lookup calls _init first, which fills the list and then
 * indexes each record by its full name, both three-letter codes and its two-letter code.
 * LookupLanguageCodeInfo picks a table by the input's length and normalizes its case to match how
 * the keys are stored. The Lookup helpers reduce the found record to one field and return null
 * when nothing matches. LanguageCode is a holder whose four values are set once in its constructor
 * and only read afterwards.
 */
using System;
using System.Collections;

namespace Com.Sellato.Utils
{
	/// <summary>
	/// Acts as an interface to the ISO 639-2 Language Codes
	/// At the moment, a static class that wraps around a bunch of type-unsafe hashtables...it could probably 
	/// be cleaned up a bit, it was just do this quickly.
	/// Original Source: http://www.loc.gov/standards/iso639-2/php/code_list.php
	/// </summary>
	public class Iso639LanguageCodes
	{
		/// <summary>Initializes lookup tables</summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		private static void _init()
		{
			// Calls are synchronized, so a second thread waits here until the list and the maps
			// are all built, and the tables are built once.
			if (languageCodes != null) return;

			// Within each column every value must be distinct, because Hashtable.Add throws
			// ArgumentException on a duplicate key; a second entry with digraph "en", for example,
			// would make _init fail.
			languageCodes = new ArrayList();
			languageCodes.Add(new LanguageCode("ALBANIAN", "alb", "sqi", "sq"));
			languageCodes.Add(new LanguageCode("ARABIC", "ara", "ara", "ar"));
			languageCodes.Add(new LanguageCode("CROATIAN", "scr", "hrv", "hr"));
			languageCodes.Add(new LanguageCode("CZECH", "cze", "ces", "cs"));
			languageCodes.Add(new LanguageCode("CHINESE", "chi", "zho", "zh"));
			languageCodes.Add(new LanguageCode("DUTCH", "dut", "nld", "nl"));
			languageCodes.Add(new LanguageCode("ENGLISH", "eng", "eng", "en"));
			languageCodes.Add(new LanguageCode("FRENCH", "fre", "fra", "fr"));
			languageCodes.Add(new LanguageCode("GERMAN", "ger", "deu", "de"));
			languageCodes.Add(new LanguageCode("INDONESIAN", "ind", "ind", "id"));
			languageCodes.Add(new LanguageCode("ITALIAN", "ita", "ita", "it"));
			languageCodes.Add(new LanguageCode("JAPANESE", "jpn", "jpn", "ja"));
			languageCodes.Add(new LanguageCode("PERSIAN", "per", "fas", "fa"));
			languageCodes.Add(new LanguageCode("KOREAN", "kor", "kor", "ko"));
			languageCodes.Add(new LanguageCode("POLISH", "pol", "pol", "pl"));
			languageCodes.Add(new LanguageCode("PORTUGUESE", "por", "por", "pt"));
			languageCodes.Add(new LanguageCode("RUSSIAN", "rus", "rus", "ru"));
			languageCodes.Add(new LanguageCode("SERBIAN", "scc", "srp", "sr"));
			languageCodes.Add(new LanguageCode("SLOVAK", "slo", "slk", "sk"));
			languageCodes.Add(new LanguageCode("SPANISH", "spa", "spa", "es"));
			languageCodes.Add(new LanguageCode("SWEDISH", "swe", "swe", "sv"));
			languageCodes.Add(new LanguageCode("TAGALOG", "tgl", "tgl", "tl"));
			languageCodes.Add(new LanguageCode("TURKISH", "tur", "tur", "tr"));
			languageCodes.Add(new LanguageCode("UKRAINIAN", "ukr", "ukr", "uk"));
			languageCodes.Add(new LanguageCode("URDU", "urd", "urd", "ur"));

			// All four maps point at the same LanguageCode instances, so a record found by any of
			// its codes is the same object.
			fullMap = new Hashtable();
			trigraphBibliographicMap = new Hashtable();
			trigraphTerminologyMap = new Hashtable();
			digraphMap = new Hashtable();
			foreach (LanguageCode lc in languageCodes)
			{
				// Full names are stored in upper case and codes in lower case, which is why
				// lookups apply ToUpper or ToLower to the input.
				fullMap.Add(lc.FullName, lc);
				trigraphBibliographicMap.Add(lc.TrigraphBibliographic, lc);
				trigraphTerminologyMap.Add(lc.TrigraphTerminology, lc);
				digraphMap.Add(lc.Digraph, lc);
			}
		}

		public static LanguageCode LookupLanguageCodeInfo(string s)
		{
			// A null input returns before _init, so it never causes the tables to be built.
			if (s == null)
				return null;

			_init();

			LanguageCode lc = null;

			// Examples: "EN" becomes "en" and finds ENGLISH; "German" becomes "GERMAN". An empty
			// string, or any length other than 2 or 3, goes to the full-name map.
			if (s.Length == 2)
				lc = digraphMap[ s.ToLower() ] as LanguageCode;
			else if (s.Length == 3)
			{
				// The bibliographic code is tried first. "deu" misses there and is then found in
				// the terminology map as GERMAN, while "ara" is the same in both maps and returns
				// the same record either way.
				lc = trigraphBibliographicMap[ s.ToLower() ] as LanguageCode;
				if (lc == null)
					lc = trigraphTerminologyMap[ s.ToLower() ] as LanguageCode;
			}
			else
				lc = fullMap[ s.ToUpper() ] as LanguageCode;

			if (lc == null)
				return null;
			return lc;
		}

		/// <summary>
		/// Accepts any form, so LookupFullName("fr") gives "FRENCH".
		/// </summary>
		public static string LookupFullName(string s)
		{
			LanguageCode lc = LookupLanguageCodeInfo(s);
			if (lc == null)
				return null;
			return lc.FullName;
		}

		/// <summary>
		/// LookupDigraph("fre") gives "fr".
		/// </summary>
		public static string LookupDigraph(string s)
		{
			LanguageCode lc = LookupLanguageCodeInfo(s);
			if (lc == null)
				return null;
			return lc.Digraph;
		}

		/// <summary>
		/// LookupTrigraphBibliographic("fas") gives "per".
		/// </summary>
		public static string LookupTrigraphBibliographic(string s)
		{
			LanguageCode lc = LookupLanguageCodeInfo(s);
			if (lc == null)
				return null;
			return lc.TrigraphBibliographic;
		}

		/// <summary>
		/// LookupTrigraphTerminology("czech") gives "ces" once the name is upper-cased.
		/// </summary>
		public static string LookupTrigraphTerminology(string s)
		{
			LanguageCode lc = LookupLanguageCodeInfo(s);
			if (lc == null)
				return null;
			return lc.TrigraphTerminology;
		}

		// These are set up in the init method on first use of this class
		private static    IList       languageCodes = null;
		/// <summary>
		/// These fields are shared by all callers; _init tests only languageCodes to decide whether
		/// the tables are already built.
		/// </summary>
		private static    IDictionary fullMap = null;
		private static    IDictionary trigraphBibliographicMap = null;
		private static    IDictionary trigraphTerminologyMap = null;
		private static    IDictionary digraphMap = null;
	}

	/// <summary>
	/// Small wrapper class that holds a single ISO 639 2 language code.
	/// </summary>
	public class LanguageCode
	{
		// Private member fields
		private string myFullName;
		private string myTrigraphBibliographic;
		private string myTrigraphTerminology;
		private string myDigraph;

		public string FullName { get { return myFullName; } }
		public string TrigraphBibliographic { get { return myTrigraphBibliographic; } }
		public string TrigraphTerminology { get { return myTrigraphTerminology; } }
		public string Digraph { get { return myDigraph; } }

		/// <summary>
		/// Values are stored exactly as given, with no check; lookups depend on the casing used at
		/// the construction calls above.
		/// </summary>
		public LanguageCode(string fullName, string trigraphBibliographic, string trigraphTerminology, string digraph)
		{
			myFullName = fullName;
			myTrigraphBibliographic = trigraphBibliographic;
			myTrigraphTerminology = trigraphTerminology;
			myDigraph = digraph;
		}

		public override string ToString()
		{
			// For example: "ENGLISH, eng, eng, en".
			return FullName + ", " + TrigraphBibliographic + ", " + TrigraphTerminology + ", " + Digraph;
		}
	}
}
