/*
 * Turns RTF text into HTML in two passes. Tokenize scans the characters into a tree of Token
 * nodes: each brace group becomes a STACK child, control words become COMMAND tokens, semicolons
 * become COMMAND_BREAK tokens and everything else becomes TEXT. ConvertToHtml then walks that tree
 * depth first with one RtfEnvironment, which holds the header tables (fonts, colors, stylesheet)
 * and the current HtmlStyle, and emits a styled span for each non-blank text run and a br for each
 * \par. Table commands read their sibling tokens and mark them BeenProcessed so the walk skips
 * them later, so a table only affects text that comes after it in the tree.
 */
using System;
using System.Text;
using System.Collections;
using System.Drawing;
using System.Globalization;

namespace Com.Sellato.Utils {
	/// <summary>
	/// Utilties for manipulating RTF data within .NET.
	/// </summary>
	public class RtfUtils {

		/// <summary>
		/// The delimiters that drive both the tokenizer and the Token.ToString dump, so changing
		/// one changes both.
		/// </summary>
		public const char STACK_BEGIN = '{';
		public const char STACK_END = '}';
		public const char COMMAND_BREAK = ';';
		public const char COMMAND_BEGIN = '\\';

		/// <summary>
		/// Reads in RTF text and breaks it down into tokens in a tree of stacks.
		/// </summary>
		/// <param name="rtfText">The text of the RTF document to tokenize.</param>
		/// <returns>a tree of tokens that represet the parsed rtf text.</returns>
		public static Token Tokenize(string rtfText) {
			// The root is an extra outer STACK, so "{\rtf1 ...}" gives a root whose single STACK
			// child holds the real content.
			Token root = new Token(Token.TYPE.STACK);
			Token current = root;
			int i = 0;
			
			// Trim off any whitespace at begining and end of the string.
			rtfText = rtfText.Trim();

			while (i < rtfText.Length) {
				char c = rtfText[i];

				// If begining a new stack push a new stack onto the stack.
				if (c == STACK_BEGIN) {
					// The new group is added to the current group and then becomes the current
					// one, so the tokens that follow nest inside it until its closing brace.
					Token newStack = new Token(Token.TYPE.STACK);
					current.AddToken(newStack);
					current = newStack;					
					i++;
					continue;
				}

				// If ending a stack then pop one off of the stack.
				if (c == STACK_END) {
					// Returns to the enclosing group through the Parent link that AddToken set
					// when the group was created.
					current = current.Parent;
					i++;
					continue;
				}

				// If this is a command then
				if (c == COMMAND_BEGIN) {
					// Skips the backslash so that i points at the first character of the control
					// word or at the escaped character.
					i++;
					// An escaped brace or backslash is the character itself, as text.
					if (rtfText[i] == STACK_BEGIN || rtfText[i] == STACK_END || rtfText[i] == COMMAND_BEGIN) {
						Token literal = new Token(Token.TYPE.TEXT);
						literal.Data = rtfText[i].ToString();
						current.AddToken(literal);
						i++;
						continue;
					}
					// The control word runs up to the next delimiter or whitespace, which is left
					// unconsumed. For example "\b0\i x" yields "b0", then "i" at the next pass,
					// and "\fs20 Hi" yields Data "fs20" with i left on the space.
					int commandEndIndex = i;
					while (rtfText[commandEndIndex] != STACK_BEGIN
						&& rtfText[commandEndIndex] != STACK_END
						&& rtfText[commandEndIndex] != COMMAND_BEGIN
						&& rtfText[commandEndIndex] != COMMAND_BREAK
						&& rtfText[commandEndIndex] != ' '
						&& rtfText[commandEndIndex] != '\r'
						&& rtfText[commandEndIndex] != '\n'
						&& rtfText[commandEndIndex] != '\t') {
						commandEndIndex++;
					}
					Token command = new Token(Token.TYPE.COMMAND);
					command.Data = rtfText.Substring(i, commandEndIndex - i);
					current.AddToken(command);
					// i now points at the delimiter, so the next pass handles it: a brace opens or
					// closes a group, a semicolon becomes a break and a space falls into the text
					// branch.
					i = commandEndIndex;
					continue;
				}

				// If this is a command break.
				if (c == COMMAND_BREAK) {
					i++;
					current.AddToken(new Token(Token.TYPE.COMMAND_BREAK));
					continue;
				}

				// This is pure text.

				// Eat the first whitespace if there is one (breaks formatting
				// otherwise)
				if (rtfText[i] == ' ') {
					// The single space after a control word is its delimiter, not content, so "\b
					// Hello" gives the text "Hello" rather than " Hello".
					i++;
				}

				// We've hit the end of the document if the first character
				// is a null character.
				if (rtfText[i] == '\0') {
					break;
				}

				// The text run ends before the next brace or backslash, or at the last index of
				// the string. Semicolons do not end it, so in "{\f0 Arial;}" the text is "Arial;".
				int textEndIndex = i;

				while (
						(rtfText[textEndIndex] != STACK_BEGIN || rtfText[textEndIndex - 1] == '\\')
					&& (rtfText[textEndIndex] != STACK_END || rtfText[textEndIndex - 1] == '\\')
					&& (rtfText[textEndIndex] != COMMAND_BEGIN || rtfText[textEndIndex - 1] == '\\')
					&& textEndIndex < rtfText.Length - 1) {
					textEndIndex++;
				}
				Token text = new Token(Token.TYPE.TEXT);
				// The run excludes the character at textEndIndex, which is then left as i for the
				// next pass to handle.
				text.Data = rtfText.Substring(i, textEndIndex - i);
				current.AddToken(text);
				i = textEndIndex;				
			}
			
			return root;
		}

		/// <summary>
		/// Converts the given RTF document to HTML.
		/// </summary>
		/// <param name="rtfText">The rtf document.</param>
		/// <returns>HTML</returns>
		public static string ConvertToHtml(string rtfText) {
			// Each call tokenizes afresh, so the tree and its BeenProcessed flags are never shared
			// between calls.
			return ConvertToHtml(Tokenize(rtfText));
		}

		/// <summary>
		/// Converts the given RTF token tree into HTML.
		/// </summary>
		/// <param name="rtfData">The rtf document.</param>
		/// <returns>HTML</returns>
		public static string ConvertToHtml(Token rtfData) {
			// A fresh environment per call means the tables and the style start from their
			// defaults. The tree itself keeps its BeenProcessed flags, so a second conversion of
			// the same tree returns an empty string because the root is already marked.
			StringBuilder output = new StringBuilder();
			RtfEnvironment env = new RtfEnvironment();
			
			ConvertToHtmlHelper(env, output, rtfData);

			return output.ToString();
		}

		/// <summary>
		/// A helper for converting the rtf based on a dfs of the token tree.
		/// </summary>
		/// <param name="rtfe">The current environment.</param>
		/// <param name="output">A StringBuilder.</param>
		/// <param name="t">A token in the rtf data tree.</param>
		private static void ConvertToHtmlHelper(RtfEnvironment rtfe, StringBuilder output, Token t) {	
			// Skips tokens that a table command has already consumed, such as the font entries
			// that follow \fonttbl.
			if (t.BeenProcessed) {
				return;
			}

			// If this is a stack, keep processing down the tree. Formatting set inside a group
			// ends with the group.
			if (t.Type == Token.TYPE.STACK) {
				// Saves a snapshot before entering the group and restores it afterwards, so in
				// "{\b bold} plain" the word "plain" is no longer bold.
				rtfe.OuterStyles.Push(rtfe.HtmlStyle.Copy());
				foreach (Token st in t.Tokens) {
					ConvertToHtmlHelper(rtfe, output, st);
				}
				rtfe.HtmlStyle = (HtmlStyle) rtfe.OuterStyles.Pop();
				// Marking the group done after its children have run keeps a later walk from
				// emitting it again.
				t.BeenProcessed = true;
				return;
			}

			// Process the type of Token.
			if (t.Type == Token.TYPE.COMMAND) {

				// {\rtf1

				if (StringUtils.MatchesExactly("^rtf[0-9]?", t.Data)) {
					// "rtf1" gives "1", so RtfVersion is 1. A bare "rtf" leaves the default in
					// place.
					string versionText = t.Data.Substring(3);
					if (versionText.Length > 0) {
						rtfe.RtfVersion = short.Parse(versionText);
					}
					t.BeenProcessed = true;
					return;
				}

				// Character Set {\ansi}

				if (StringUtils.MatchesExactly("^ansi$", t.Data)
					|| StringUtils.MatchesExactly("^mac$", t.Data)
					|| StringUtils.MatchesExactly("^pc$", t.Data)
					|| StringUtils.MatchesExactly("^pca$", t.Data)) {
					rtfe.CharSet = t.Data;
					t.BeenProcessed = true;
					return;
				}

				// Code Page {\ansicpg1252}

				if (StringUtils.MatchesExactly("^ansicpg[0-9]+", t.Data)) {
					// "ansicpg" is seven characters, so "ansicpg1252" gives 1252.
					string codePageText = t.Data.Substring(7);
					if (codePageText.Length > 0) {
						rtfe.AnsiCodePage = short.Parse(codePageText);
					}
					t.BeenProcessed = true;
					return;
				}

				// Default font {\deff0}

				if (StringUtils.MatchesExactly("^deff[0-9]+", t.Data)) {
					// "deff0" gives 0, the number of the font to use by default.
					string deffText = t.Data.Substring(4);
					if (deffText.Length > 0) {
						rtfe.DefaultFont = short.Parse(deffText);
					}
					t.BeenProcessed = true;
					return;
				}

				// Default Language {\deflang1033}

				if (StringUtils.MatchesExactly("^deflang[0-9]+", t.Data)) {
					// "deflang" is seven characters, so "deflang1033" gives 1033.
					string lngText = t.Data.Substring(7);
					if (lngText.Length > 0) {
						rtfe.DefaultLanguage = short.Parse(lngText);
					}
					t.BeenProcessed = true;
					return;
				}

				// Font Table {\fonttbl}

				if (StringUtils.MatchesExactly("^fonttbl$", t.Data)) {
					// Reads the other tokens in the group that holds \fonttbl. Each nested group
					// is one font entry; for example "{\f0\fswiss Arial;}" stores font 0 with
					// Family "Arial, Helvetica" and Name "Arial;".
					foreach (Token st in t.Parent.Tokens) {
						if (!ReferenceEquals(st, t) && st.Type == Token.TYPE.STACK) {
							// An entry that has no \fN command is stored under key -1.
							int fontNumber = -1;
							FontInfo fti = new FontInfo();

							foreach (Token rd in st.Tokens) {
								if (rd.Type == Token.TYPE.COMMAND) {
									// \f{0-9]                   - Font number
									if (StringUtils.MatchesExactly("^f[0-9]+$", rd.Data)) {
										string fn = rd.Data.Substring(1);
										if (fn.Length > 0) {
											// Stored as an int, so the key is a boxed int that the
											// int.Parse lookups for \f and \plain can find.
											fontNumber = short.Parse(fn);
										}
									}
									// \fnil                     - Default font
									else if (StringUtils.MatchesExactly("^fnil$", rd.Data)) {
										fti.Family = "default";
									}
									// \froman                   - Serif
									else if (StringUtils.MatchesExactly("^froman$", rd.Data)) {
										fti.Family = "Times New Roman, Palatino";
									}
									// \fswiss                   - Sans-serif
									else if (StringUtils.MatchesExactly("^fswiss$", rd.Data)) {
										fti.Family = "Arial, Helvetica";
									}
									// \fmodern                  - Monotype (Fixed Width-serif and sans)
									else if (StringUtils.MatchesExactly("^fmodern$", rd.Data)) {
										fti.Family = "Courier New, Pica";
									}
									// \fscript                  - Cursive-script like fonts
									else if (StringUtils.MatchesExactly("^fscript$", rd.Data)) {
										fti.Family = "Cursive";
									}
									// \fdecor                   - Fantasy -decorative/old english
									else if (StringUtils.MatchesExactly("^fdecor$", rd.Data)) {
										fti.Family = "Old English, ITC Zapf Chancery";
									}
									// \ftech                    - Tech, symbol, mathematical symbol fonts
									else if (StringUtils.MatchesExactly("^ftech$", rd.Data)) {
										fti.Family = "Symbol";
									}
									// \fbidi                    - Arabic, Hebrew or other bidirectional font.
									else if (StringUtils.MatchesExactly("^fbidi$", rd.Data)) {
										fti.Family = "Miriam";
									}
									// \fcharset{0-9}            - Font character set
									else if (StringUtils.MatchesExactly("^fcharset[0-9]+$", rd.Data)) {
										string chs = rd.Data.Substring(8);
										if (chs.Length > 0) {
											fti.CharSet = short.Parse(chs);
										}
									}
								}
								// Plain text after the command is usually the name of the font.
								else if (rd.Type == Token.TYPE.TEXT) {
									// If an entry has more than one text token, the last one
									// becomes the name.
									fti.Name = rd.Data;
								}
								rd.BeenProcessed = true;
							}

							// A later entry with the same number replaces the earlier one.
							rtfe.FontTable[fontNumber] = fti;
						}
						// Every sibling is marked, including the non-group ones, so none of them
						// reaches the text branch as a font name.
						st.BeenProcessed = true;
					}
					t.BeenProcessed = true;
					return;
				}

				// Color Table {\colortbl}

				if (StringUtils.MatchesExactly("^colortbl$", t.Data)) {
					// Each semicolon closes one entry, and the indexes count up from 0.
					// "{\colortbl;\red255\green0\blue0;}" stores index 0 as black (the empty entry
					// before the first semicolon) and index 1 as (255,0,0).
					int colorIndex = 0;
					int red = 0;
					int green = 0;
					int blue = 0;

					foreach (Token st in t.Parent.Tokens) {
						if (!ReferenceEquals(st, t)) {

							// After command breaks save off the color.

							if (st.Type == Token.TYPE.COMMAND_BREAK) {
								Color newColor = Color.FromArgb(red, green, blue);
								rtfe.ColorTable[colorIndex] = newColor;
								colorIndex++;
								// The components reset after each entry, so a component missing
								// from the next entry becomes 0 instead of carrying over.
								red = 0;
								green = 0;
								blue = 0;
							}

							else if (StringUtils.MatchesExactly("^red[0-9]+$", st.Data)) {
								string redText = st.Data.Substring(3);
								if (redText.Length > 0) {
									red = short.Parse(redText);
								}
							}
							
							else if (StringUtils.MatchesExactly("^green[0-9]+$", st.Data)) {
								string greenText = st.Data.Substring(5);
								if (greenText.Length > 0) {
									green = short.Parse(greenText);
								}
							}
							
							else if (StringUtils.MatchesExactly("^blue[0-9]+$", st.Data)) {
								string blueText = st.Data.Substring(4);
								if (blueText.Length > 0) {
									blue = short.Parse(blueText);
								}
							}
						}
						st.BeenProcessed = true;
					}
					t.BeenProcessed = true;
					
					return;
				}

				// Stylesheet {\stylesheet}

				if (StringUtils.MatchesExactly("^stylesheet$", t.Data)) {
					// Style numbers come from the order of the groups and not from any \s command,
					// so the first group is always style 0.
					int styleNum = 0;
					foreach (Token st in t.Parent.Tokens) {
						// Each style is a group of its own, numbered in order from 0.
						if (!ReferenceEquals(st, t) && st.Type == Token.TYPE.STACK) {
							StylesheetInfo ssi = new StylesheetInfo();

							foreach (Token ds in st.Tokens) {
								if (ds.Type == Token.TYPE.COMMAND) {
									// \fs{fontsize}             - size of a font, in halfpoints
									if (StringUtils.MatchesExactly("^fs[0-9]+$", ds.Data)) {
										// The value is in half-points: "fs24" gives 12, so "12pt",
										// and "fs21" gives "10.5pt". The invariant culture keeps
										// the decimal point as "." in every locale.
										ssi.FontSize = (int.Parse(ds.Data.Substring(2)) / 2.0).ToString(CultureInfo.InvariantCulture) + "pt";
									}
									// \snext{integer}	         - next {0-9}style number
									else if (StringUtils.MatchesExactly("^snext[0-9]+$", ds.Data)) {
										string snext = ds.Data.Substring(5);
										if (snext.Length > 0) {
											ssi.NextStyle = short.Parse(snext);
										}
									}
									// \*                        - ignore
									else if (ds.Data == "*") {
									}
									// \cs{integer}              - Character Style Number
									else if (StringUtils.MatchesExactly("^cs[0-9]+$", ds.Data)) {
										string cs = ds.Data.Substring(2);
										if (cs.Length > 0) {
											ssi.CharacterStyle = short.Parse(cs);
										}
									}
									// \ql                       - Align left
									else if (StringUtils.MatchesExactly("^ql$", ds.Data)) {
										ssi.Align = "left";
									}
									// \qr                       - Align right
									else if (StringUtils.MatchesExactly("^qr$", ds.Data)) {
										ssi.Align = "right";
									}
									// \qc                       - Align center
									else if (StringUtils.MatchesExactly("^qc$", ds.Data)) {
										ssi.Align = "center";
									}
									// \qj                       - Align justified
									else if (StringUtils.MatchesExactly("^qj$", ds.Data)) {
										ssi.Align = "justify";
									}
									// \li{twips}                - left indent
									else if (StringUtils.MatchesExactly("^li[0-9]+$", ds.Data)) {
										string li = ds.Data.Substring(2);
										if (li.Length > 0) {
											ssi.LeftIndent = short.Parse(li);
										}
									}
									// \ri{twips}                - right indent
									else if (StringUtils.MatchesExactly("^ri[0-9]+$", ds.Data)) {
										string ri = ds.Data.Substring(2);
										if (ri.Length > 0) {
											ssi.RightIndent = short.Parse(ri);
										}
									}
									// \additive                 - Additive
									else if (StringUtils.MatchesExactly("^additive$", ds.Data)) {
										ssi.Additive = true;
									}
									// \b                        - Bold
									else if (StringUtils.MatchesExactly("^b$", ds.Data)) {
										ssi.Bold = true;
									}
									// \ul                       - Underline
									else if (StringUtils.MatchesExactly("^ul$", ds.Data)) {
										ssi.Underline = true;
									}
									else if (StringUtils.MatchesExactly("^cf[0-9]+$", ds.Data)) {
										string cfs = ds.Data.Substring(2);
										if (cfs.Length > 0) {
											ssi.ForegroundColorIndex = short.Parse(cfs);
										}
									}
									else if (StringUtils.MatchesExactly("^cb[0-9]+$", ds.Data)) {
										string bgc = ds.Data.Substring(2);
										if (bgc.Length > 0) {
											ssi.BackgroundColorIndex = short.Parse(bgc);
										}
									}
									else if (StringUtils.MatchesExactly("^sbasedon[0-9]+$", ds.Data)) {
									}
								}
								// Text directly after the command is the name of the style.
								else if (ds.Type == Token.TYPE.TEXT) {
									// The style name is the text after the commands; as with font
									// names, it includes any trailing semicolon.
									ssi.Name = ds.Data;
								}
								ds.BeenProcessed = true;
							}

							// A later stylesheet replaces entries by number, starting again from
							// 0.
							rtfe.StylesheetTable[styleNum] = ssi;

							// Set the default style up properly.
							if (styleNum == 0) {
								// Style 0 becomes the starting formatting for the text that
								// follows the stylesheet.
								rtfe.HtmlStyle.BackgroundColorIndex = ssi.BackgroundColorIndex;								
								rtfe.HtmlStyle.Bold = ssi.Bold;
								rtfe.HtmlStyle.FontSize = ssi.FontSize;
								rtfe.HtmlStyle.ForegroundColorIndex = ssi.ForegroundColorIndex;
								rtfe.HtmlStyle.Italic = ssi.Italic;
								rtfe.HtmlStyle.Underline = ssi.Underline;
								rtfe.HtmlStyle.Align = ssi.Align;
								// The default style outlasts the stylesheet's group.
								rtfe.OuterStyles.Pop();
								rtfe.OuterStyles.Push(rtfe.HtmlStyle.Copy());
							}
							styleNum++;
						}

						st.BeenProcessed = true;
					}
					t.BeenProcessed = true;

					return;
				}

				// Unicode charsize {\uc{0-9}}

				if (StringUtils.MatchesExactly("^uc[0-9]+$", t.Data)) {
					string ucsText = t.Data.Substring(2);
					if (ucsText.Length > 0) {
						// Stored in the environment only; nothing in the HTML output reads it.
						rtfe.UnicodeCharsize = short.Parse(ucsText);
					}
					t.BeenProcessed = true;
					return;
				}

				// Formatting Commands

				// \pard             - Restores the paragraph defaults.
				if (StringUtils.MatchesExactly("^pard$", t.Data)) {
					// Only alignment is reset. It takes style 0's alignment when a stylesheet was
					// read, otherwise "left"; bold, italic and the other settings stay as they
					// are.
					rtfe.HtmlStyle.Align = (rtfe.StylesheetTable[0] != null) ? ((StylesheetInfo)rtfe.StylesheetTable[0]).Align : "left";
					t.BeenProcessed = true;
					return;
				}

				// \par						 - paragraph break
				if (StringUtils.MatchesExactly("^par$", t.Data)) {
					// A paragraph break becomes a line break; no block element is opened or
					// closed.
					output.Append("<br/>");
					t.BeenProcessed = true;
					return;
				}

				// \b              - toggle bold
				if (StringUtils.MatchesExactly("^b$", t.Data)) {
					// Sets bold on rather than flipping it, so "\b\b" stays bold until a "\b0" or
					// the end of the group.
					rtfe.HtmlStyle.Bold = true;
					t.BeenProcessed = true;
					return;
				}

				// \b0             - begin non-bold text
				if (StringUtils.MatchesExactly("^b0$", t.Data)) {
					rtfe.HtmlStyle.Bold = false;
					t.BeenProcessed = true;
					return;
				}

				// \i              - toggle italics
				if (StringUtils.MatchesExactly("^i$", t.Data)) {
					rtfe.HtmlStyle.Italic = true;
					t.BeenProcessed = true;
					return;
				}

				// \i0             - begin non-italics text
				if (StringUtils.MatchesExactly("^i0$", t.Data)) {
					rtfe.HtmlStyle.Italic = false;
					t.BeenProcessed = true;
					return;
				}

				// \ul             - begin underline text
				if (StringUtils.MatchesExactly("^ul$", t.Data)) {
					rtfe.HtmlStyle.Underline = true;
					t.BeenProcessed = true;
					return;
				}

				// \ul0 or \ulnone - stop underline text
				if (StringUtils.MatchesExactly("^ul0$", t.Data)
					|| StringUtils.MatchesExactly("^ulnone$", t.Data)) {
					rtfe.HtmlStyle.Underline = false;
					t.BeenProcessed = true;
					return;
				}

				// \f{number}      - current fontnumber
				if (StringUtils.MatchesExactly("^f[0-9]+$", t.Data)) {
					string fs = t.Data.Substring(1);
					// A font number missing from the font table leaves the font as it is.
					if (fs.Length > 0 && rtfe.FontTable.Contains(int.Parse(fs))) {
						FontInfo fti = (FontInfo)rtfe.FontTable[int.Parse(fs)];
						// The fields are copied into the style's own FontInfo, so later changes to
						// the current font never alter the table entry.
						rtfe.HtmlStyle.FontInfo.Name = fti.Name;
						rtfe.HtmlStyle.FontInfo.Family = fti.Family;
						rtfe.HtmlStyle.FontInfo.CharSet = fti.CharSet;
					}
					t.BeenProcessed = true;
					return;
				}

				// \plain          - force reset
				if (StringUtils.MatchesExactly("^plain$", t.Data)) {
					// Only the font returns to font 0; bold, italic, size, colors and alignment
					// are left as they are.
					FontInfo fti = (FontInfo) rtfe.FontTable[0];
					// Without a font 0 in the font table the font stays as it is.
					if (fti != null) {
						rtfe.HtmlStyle.FontInfo.Name = fti.Name;
						rtfe.HtmlStyle.FontInfo.Family = fti.Family;
						rtfe.HtmlStyle.FontInfo.CharSet = fti.CharSet;
					}
					t.BeenProcessed = true;
					return;
				}

				// \fs{number}     - current fontsize {\fs20} = 10pt
				if (StringUtils.MatchesExactly("^fs[0-9]+$", t.Data)) {
					string fs = t.Data.Substring(2);
					if (fs.Length > 0) {
						// This uses the same half-point rule as the stylesheet: "fs20" gives
						// "10pt".
						rtfe.HtmlStyle.FontSize = (int.Parse(fs) / 2.0).ToString(CultureInfo.InvariantCulture) + "pt";
					}
					t.BeenProcessed = true;
					return;
				}

				// \ql             - paragraph left align
				if (StringUtils.MatchesExactly("^ql$", t.Data)) {
					rtfe.HtmlStyle.Align = "left";
					return;
				}

				// \qr             - paragraph right align
				if (StringUtils.MatchesExactly("^qr$", t.Data)) {
					rtfe.HtmlStyle.Align = "right";
					return;
				}

				// \qc             - paragraph center center align
				if (StringUtils.MatchesExactly("^qc$", t.Data)) {
					rtfe.HtmlStyle.Align = "center";
					return;
				}

				// \qj             - paragraph justify align
				if (StringUtils.MatchesExactly("^qj$", t.Data)) {
					rtfe.HtmlStyle.Align = "justify";
					return;
				}

				// \cf{number}     - follow the number with a space and apply to text
				if (StringUtils.MatchesExactly("^cf[0-9]+$", t.Data)) {
					string cf = t.Data.Substring(2);
					if (cf.Length > 0) {
						rtfe.HtmlStyle.ForegroundColorIndex = short.Parse(cf);
						return;
					}
				}

				// \cb{number}     - follow the number with a space and apply to text as bg
				if (StringUtils.MatchesExactly("^cb[0-9]+$", t.Data)) {
					string cb = t.Data.Substring(2);
					if (cb.Length > 0) {
						rtfe.HtmlStyle.BackgroundColorIndex = short.Parse(cb);
						return;
					}
				}
			}
			
			// Process text.
			else if (t.Type == Token.TYPE.TEXT && t.Data.Trim().Length > 0) {

				// Builds an inline CSS declaration from the current style for this one text run.
				// Text that is only whitespace produces no output at all.
				StringBuilder style = new StringBuilder();

				if (rtfe.HtmlStyle.FontInfo.Name.Length > 0) {
					style.AppendFormat("font: {0}", rtfe.HtmlStyle.FontInfo.Name);
					// Font names taken from the font table usually end in the entry's ";", so a
					// second one is not added.
					if (rtfe.HtmlStyle.FontInfo.Name[rtfe.HtmlStyle.FontInfo.Name.Length - 1] != ';') {
						style.Append(";");
					}
					style.Append(" ");
				}
				
				if (rtfe.HtmlStyle.FontInfo.Family.Length > 0) {
					style.AppendFormat("font-family: {0}; ", rtfe.HtmlStyle.FontInfo.Family);
				}
				
				style.AppendFormat("font-size: {0}; ", rtfe.HtmlStyle.FontSize);

				// Setup possibly invalid color with default black, white
				Color foreColor = Color.Black;
				Color backColor = Color.White;

				// The Hashtable indexer returns null for a missing key, so an index with no color
				// entry keeps the black or white default.
				if (rtfe.ColorTable[rtfe.HtmlStyle.ForegroundColorIndex] != null) {
					foreColor = (Color)rtfe.ColorTable[rtfe.HtmlStyle.ForegroundColorIndex];
				}
				if (rtfe.ColorTable[rtfe.HtmlStyle.BackgroundColorIndex] != null) {
					backColor = (Color)rtfe.ColorTable[rtfe.HtmlStyle.BackgroundColorIndex];
				}

				// The colors are written as "#RRGGBB" by ColorToHexRGB.
				style.AppendFormat("color: {0}; ", ColorToHexRGB(foreColor));
				style.AppendFormat("background-color: {0}; ", ColorToHexRGB(backColor));
				style.AppendFormat("text-decoration: {0}; ", rtfe.HtmlStyle.Underline ? "underline" : "none");
				style.AppendFormat("font-weight: {0}; ", rtfe.HtmlStyle.Bold ? "bold" : "normal");
				style.AppendFormat("font-style: {0}; ", rtfe.HtmlStyle.Italic ? "italic" : "normal");

				string align = rtfe.HtmlStyle.Align;
				style.AppendFormat("text-align: {0}; ", align);

				// The style is encoded as well as the text because the attribute is delimited by
				// double quotes, so a quote inside a font name would otherwise end the attribute.
				output.AppendFormat("<span style=\"{0}\">{1}</span>", HtmlEncode(style.ToString()), HtmlEncode(t.Data));
				
				return;
			}
		}

		private static string HtmlEncode(string text) {
			// "&" is replaced first so the ampersands of the entities added afterwards are not
			// escaped again; "<a&b>" becomes "&lt;a&amp;b&gt;".
			return text
				.Replace("&", "&amp;")
				.Replace("<", "&lt;")
				.Replace(">", "&gt;")
				.Replace("\"", "&quot;")
				.Replace("'", "&#39;");
		}

		/// <summary>
		/// Splits each channel into its high and low hex digits. Color (255, 0, 128) gives 15,15 /
		/// 0,0 / 8,0, which becomes "#FF0080".
		/// </summary>
		public static string ColorToHexRGB(Color c) {
			int[] hexRepr = new int[6];
			hexRepr[0] = c.R / 16;
			hexRepr[1] = c.R % 16;
			hexRepr[2] = c.G / 16;
			hexRepr[3] = c.G % 16;
			hexRepr[4] = c.B / 16;
			hexRepr[5] = c.B % 16;
			StringBuilder sb = new StringBuilder();
			sb.Append("#");
			foreach (int x in hexRepr) {
				switch (x) {
				case 10:
					sb.Append("A");
					continue;
				case 11:
					sb.Append("B");
					continue;
				case 12:
					sb.Append("C");
					continue;
				case 13:
					sb.Append("D");
					continue;
				case 14:
					sb.Append("E");
					continue;
				case 15:
					sb.Append("F");
					continue;
				}
				// Digits 0 to 9 are written as their decimal value, which is the same as their hex
				// digit.
				sb.Append(x);
			}
			return sb.ToString();
		}

		/// <summary>
		/// A node in the tree built by Tokenize. STACK nodes hold their children in Tokens, while
		/// COMMAND and TEXT nodes hold their content in Data.
		/// </summary>
		public class Token {

			public enum TYPE {
				STACK,
				COMMAND,
				COMMAND_BREAK,
				TEXT
			};
			
			private TYPE myType;
			private string myData;			
			private IList myTokens;
			private Token myParent;
			/// <summary>
			/// Set during the HTML walk so that tokens already consumed by a table command, or
			/// already emitted, are skipped.
			/// </summary>
			private bool myBeenProcessed;

			public TYPE Type {
				get { return myType; }
				set { myType = value; }
			}

			public string Data {
				get { return myData; }
				set { myData = value; }
			}

			public IList Tokens {
				get { return myTokens; }
				set { myTokens = value; }
			}

			public Token Parent {
				get { return myParent; }
				set { myParent = value; }
			}

			public bool BeenProcessed {
				get { return myBeenProcessed; }
				set { myBeenProcessed = value; }
			}

			public Token() {
				myType = TYPE.TEXT;
				myData = null;
				myTokens = new ArrayList();
				myParent = null;
				myBeenProcessed = false;
			}
			
			public Token(TYPE type) {
				myType = type;
				myData = null;
				myTokens = new ArrayList();
				myParent = null;
				myBeenProcessed = false;
			}
			
			public void AddToken(Token child) {
				myTokens.Add(child);
				// Setting Parent here is what lets Tokenize step back out on a closing brace and
				// lets the table commands read their siblings through t.Parent.Tokens.
				child.Parent = this;
			}

			public override string ToString() {
				return ToStringHelper(0, this);
			}

			/// <summary>
			/// Writes an indented dump with one tab per level of depth, braces around each group
			/// and a backslash before each command. Carriage returns are dropped, while newlines
			/// and tabs are written as two backslashes followed by n or t.
			/// </summary>
			private static string ToStringHelper(int level, Token node) {

				StringBuilder outString = new StringBuilder();

				// If a stack then...

				if (node.Type == TYPE.STACK) {
					outString.Append(StringUtils.RepeatString("\t", level));
					outString.Append("{" + "\n");
					foreach (Token child in node.Tokens) {
						outString.Append(ToStringHelper(level + 1, child) + "\n");
					}
					outString.Append(StringUtils.RepeatString("\t", level));
					outString.Append("}" + "\n");
				}

				// If a command...
				
				else if (node.Type == TYPE.COMMAND) {
					outString.Append(StringUtils.RepeatString("\t", level));
					outString.Append(COMMAND_BEGIN);
					outString.Append(node.Data);					
				}

				// If a command break...

				else if (node.Type == TYPE.COMMAND_BREAK) {
					outString.Append(StringUtils.RepeatString("\t", level));
					outString.Append(COMMAND_BREAK);
				}

				// else

				else {
					outString.Append(StringUtils.RepeatString("\t", level));
					outString.Append(node.Data
						.Replace("\r", "")
						.Replace("\n", "\\\\n")
						.Replace("\t", "\\\\t"));
				}

				return outString.ToString();
			}
		}

		#region Private Helper Classes

		/// <summary>
		/// The formatting that applies to the next text run. Commands change it in place, and group
		/// boundaries save and restore it through OuterStyles.
		/// </summary>
		private class HtmlStyle {
			public FontInfo FontInfo = new FontInfo();
			public string FontSize = "";
			public int ForegroundColorIndex = 0;
			public int BackgroundColorIndex = 0;
			public bool Underline = false;
			public bool Bold = false;
			public bool Italic = false;
			public string Align = "left";

			/// <summary>A copy with its own FontInfo, kept while a group changes the style.</summary>
			public HtmlStyle Copy() {
				// MemberwiseClone would share the FontInfo object, so the copy gets its own.
				// Without this, a \f inside a group would also change the saved snapshot and would
				// outlast the group.
				HtmlStyle copy = (HtmlStyle) MemberwiseClone();
				copy.FontInfo = new FontInfo();
				copy.FontInfo.Name = FontInfo.Name;
				copy.FontInfo.Family = FontInfo.Family;
				copy.FontInfo.CharSet = FontInfo.CharSet;
				return copy;
			}
		}

		private class FontInfo {
			public string Name = "";
			public string Family = "";
			/// <summary>
			/// -1 means that no \fcharset command was read for this font.
			/// </summary>
			public int CharSet = -1;
		}

		private class StylesheetInfo {
			public string Name = "";
			public bool Underline = false;
			public bool Bold = false;
			public bool Italic = false;
			public string FontSize = "";
			/// <summary>
			/// -1 means that the stylesheet entry had no \snext or \cs command.
			/// </summary>
			public int NextStyle = -1;
			public int CharacterStyle = -1;
			public string Align = "left";
			public int LeftIndent = 0;
			public int RightIndent = 0;
			public bool Additive = false;
			public int ForegroundColorIndex = 0;
			public int BackgroundColorIndex = 0;
		}

		/// <summary>
		/// A helper class to keep track of various info about the RTF being read in.
		/// </summary>
		private class RtfEnvironment {
			public int AnsiCodePage = 0;
			public int DefaultFont = 0;
			public int DefaultLanguage = 0;
			public int RtfVersion = 1;
			public string CharSet = "";
			public int UnicodeCharsize = 1;

			public HtmlStyle HtmlStyle = new HtmlStyle();
			/// <summary>
			/// These tables are keyed by boxed ints: font numbers from \fN, color indexes in the
			/// order of the entries, and style numbers in the order of the groups.
			/// </summary>
			public IDictionary FontTable = new Hashtable();
			public IDictionary ColorTable = new Hashtable();
			public IDictionary StylesheetTable = new Hashtable();
			/// <summary>
			/// Holds one HtmlStyle snapshot for each open group, pushed on entry and popped on exit
			/// by ConvertToHtmlHelper.
			/// </summary>
			public Stack OuterStyles = new Stack();
		}

		#endregion
	}
}
