/*
 * Each test drives one helper through its public calls and checks results traced by hand from the
 * inputs, so a change in behaviour shows up as a mismatch. The map and FormUtils tests build real
 * WinForms windows, and the tooltip check moves the pointer with xdotool commands, so these tests
 * need a display. The file tests write under the temp directory and rely on the TEMP variable
 * being set.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Com.Sellato.Apps.CanICarry;
using Com.Sellato.Utils;
using Xunit;
using SV = Com.Sellato.Utils.StringUtils.STRING_VALIDATION;

namespace Com.Sellato.Tests
{
    /// <summary>
    /// The library's map control, string, file, encryption, RTF, code-table and small helpers.
    /// </summary>
    public class UtilsTests
    {
        [Fact]
        public void UsaMapControl_GivesAControlPerState_AndRaisesStateClick()
        {
            // The indexer returns one IUsaStateControl per enum value, and StateClick passes the
            // clicked one as sender.
            UsaMapControlLabels map = new UsaMapControlLabels();
            IUsaStateControl texas = map[US_STATES.TX];
            IUsaStateControl clicked = null;
            map.StateClick += delegate(IUsaStateControl sender) { clicked = sender; };

            // Colours and tooltip text set through the interface must land on the underlying
            // Control and on the map's toolTip1.
            texas.BackColor = Color.Green;
            texas.ForeColor = Color.White;
            texas.Tooltip = "Covered by: Texas";
            Ui.Call(texas.Control, "OnClick", EventArgs.Empty);

            Assert.Equal(US_STATES.TX, texas.State);
            Assert.Equal("Texas", texas.Control.Text);
            Assert.Equal(Color.Green, texas.Control.BackColor);
            Assert.Equal(Color.White, texas.ForeColor);
            Assert.Equal("Covered by: Texas", Ui.Get<ToolTip>(map, "toolTip1").GetToolTip(texas.Control));
            Assert.Same(texas, clicked);
            foreach (US_STATES state in Enum.GetValues(typeof(US_STATES)))
            {
                Assert.Equal(state, map[state].State);
            }
            // The _NONE entry has a control that is never placed on the map.
            Assert.Null(map[US_STATES._NONE].Control.Parent);

            // A person pointing at the state sees its tooltip, and it stays up.
            Form form = new Form();
            form.Controls.Add(map);
            form.Show();
            Ui.Xdotool("windowfocus --sync " + form.Handle.ToInt64());
            form.Activate();
            Point label = texas.Control.PointToScreen(new Point(texas.Control.Width / 2, texas.Control.Height / 2));
            // The pointer goes to the corner first and then to the label's centre in screen
            // coordinates, so it arrives on the label from outside.
            Ui.Xdotool("mousemove 0 0");
            Ui.Xdotool("mousemove " + label.X + " " + label.Y);
            // About 1.5 seconds of pumped messages (150 steps of 10 ms) lets the tooltip delay
            // pass. The check that follows requires the tooltip window to still be visible, not
            // merely to have appeared.
            for (int i = 0; i < 150; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(Ui.Get<Control>(Ui.Get<ToolTip>(map, "toolTip1"), "tooltip_window").Visible);
            form.Close();
        }

        [Fact]
        public void StringUtils_ValidateString_ReportsFailuresInTheOrderGiven()
        {
            // ValidateString returns only the failed checks, in the order they were passed, and
            // repeats a check each time it is passed and fails.
            Assert.Empty(StringUtils.ValidateString("Abc 1", SV.NOT_EMPTY, SV.ALPHANUMERIC, SV.BEGIN_ALPHA));
            // For "1 a", NOT_ZERO passes, while the space fails NO_SPACES, the leading digit fails
            // BEGIN_ALPHA, and the whole string is not a positive integer.
            Assert.Equal(new[] { SV.NO_SPACES, SV.BEGIN_ALPHA, SV.POSITIVE_INTEGER }, StringUtils.ValidateString("1 a", SV.NOT_ZERO, SV.NO_SPACES, SV.BEGIN_ALPHA, SV.POSITIVE_INTEGER));
            // A null string fails NOT_EMPTY and BEGIN_ALPHA but passes INTEGER.
            Assert.Equal(new[] { SV.NOT_EMPTY, SV.BEGIN_ALPHA }, StringUtils.ValidateString(null, SV.NOT_EMPTY, SV.INTEGER, SV.BEGIN_ALPHA));
            // "0" fails NOT_ZERO both times yet passes POSITIVE_INTEGER.
            Assert.Equal(new[] { SV.NOT_ZERO, SV.NOT_ZERO }, StringUtils.ValidateString("0", SV.NOT_ZERO, SV.POSITIVE_INTEGER, SV.NOT_ZERO));
            // The period passes DECIMAL but fails ALPHANUMERIC and INTEGER.
            Assert.Equal(new[] { SV.ALPHANUMERIC, SV.INTEGER }, StringUtils.ValidateString("1.5", SV.DECIMAL, SV.ALPHANUMERIC, SV.INTEGER));
            foreach (string notANumber in new[] { "1.2.3", ".", "-" })
            {
                // Two points, or a lone point or sign with no digits, fail DECIMAL.
                Assert.Equal(new[] { SV.DECIMAL }, StringUtils.ValidateString(notANumber, SV.DECIMAL));
            }
            // A lone sign counts as neither kind of integer.
            Assert.Equal(new[] { SV.POSITIVE_INTEGER, SV.INTEGER }, StringUtils.ValidateString("+", SV.POSITIVE_INTEGER, SV.INTEGER));
        }

        [Fact]
        public void StringUtils_MatchFilterCountRemoveAndFormat()
        {
            // MatchesFilter takes a character-class spec with ranges and needs every character to
            // be in it, case included. MatchesExactly needs the pattern to match the whole string.
            Assert.True(StringUtils.MatchesFilter("a-z", "abc"));
            Assert.False(StringUtils.MatchesFilter("a-z", "abC"));
            Assert.True(StringUtils.MatchesExactly("[0-9]+", "123"));
            Assert.False(StringUtils.MatchesExactly("[0-9]+", "a12"));
            Assert.Equal("123", StringUtils.FilterCharacters("0123456789", "1a2b3"));
            // CountCharacters counts every occurrence of any character in the set: the a, b and a
            // in "abcxa" give 3.
            Assert.Equal(3, StringUtils.CountCharacters("ab", "abcxa"));
            Assert.Equal("ac", StringUtils.RemoveCharacter("abcb", 'b'));
            Assert.Equal("d", StringUtils.RemoveCharacters("abcd", new[] { 'a', 'b', 'c' }));
            // Runs of the given character collapse to one, so four quotes become one and two
            // become one. Other characters are left as they are.
            Assert.Equal("a\"b\"", StringUtils.RemoveAdjacentDuplicateCharacters("a\"\"\"\"b\"\"", '"'));
            Assert.Equal("ababab", StringUtils.RepeatString("ab", 3));
            Assert.Equal("", StringUtils.RepeatString("ab", 0));
            Assert.Equal("[1, b]", StringUtils.ListToString(new ArrayList { 1, "b" }));
            Assert.Equal("null", StringUtils.ListToString(null));
            SortedList d = new SortedList { { "k", 1 }, { "l", 2 } };
            Assert.Equal("[k=1, l=2]", StringUtils.IDictionaryToString(d));
            // The shortened string, ellipsis included, has the given length: 3 characters plus
            // "..." is 6. A string already that short is returned unchanged.
            Assert.Equal("abc...", StringUtils.GetShortString("abcdefghij", 6));
            Assert.Equal("abc", StringUtils.GetShortString("abc", 6));
            // Lines are filled to the width, and a word that would overflow is split. "the qu" is
            // 6 characters, then "ick" follows; "ick brown" would be 9, so "brown" starts a new
            // line.
            Assert.Equal("the qu\nick\nbrown\nfox", StringUtils.WordWrap("the quick brown fox", 6));
            Assert.Equal("abcd\nefg\nhij", StringUtils.WordWrap("abcdefghij", 4));
            // The DLL version is the first three parts of the assembly version.
            Assert.Equal(typeof(StringUtils).Assembly.GetName().Version.ToString(3), StringUtils.GetDllVersion(typeof(StringUtils).Assembly));

            // Random strings use only the given characters and have the requested length.
            string random = StringUtils.RandomString("xy", 50);
            Assert.Equal(50, random.Length);
            Assert.True(StringUtils.MatchesFilter("xy", random));
            Assert.True(StringUtils.MatchesFilter("A-Za-z0-9", StringUtils.RandomAlphaNumericString(20)));

            // CompareStrings needs a two-element array, which it fills; any other length throws
            // ArgumentException. "abc" against "abcd" gives 1 and 2, and against "abd" gives 0 and
            // 1.
            int[] codes = new int[2];
            Assert.False(StringUtils.CompareStrings("abc", "abcd", ref codes));
            Assert.Equal(new[] { 1, 2 }, codes);
            Assert.True(StringUtils.CompareStrings("abc", "abc", ref codes));
            Assert.False(StringUtils.CompareStrings("abc", "abd", ref codes));
            Assert.Equal(new[] { 0, 1 }, codes);
            int[] wrong = new int[3];
            Assert.Throws<ArgumentException>(() => StringUtils.CompareStrings("a", "a", ref wrong));

            // Both Remove methods change the string in place through ref. The XML one drops the
            // control characters; the directory one drops the space, slash, colon, star and
            // question mark.
            string xml = "a\u000bb\u001fc";
            StringUtils.RemoveInvalidXmlChars(ref xml);
            Assert.Equal("abc", xml);
            string dir = "a b/c:d*?";
            StringUtils.RemoveInvalidDirectoryNameChars(ref dir);
            Assert.Equal("abcd", dir);
        }

        [Fact]
        public void StringUtils_ValidateText_StripsInvalidCharactersAndSaysWhich()
        {
            TextBox box = new TextBox();
            box.Text = "my:file*name";

            // validateText works as an event handler that takes the box as sender. It strips the
            // forbidden characters from the text and shows one message listing that set.
            var shown = Ui.Closing(() => StringUtils.validateText(box, EventArgs.Empty), f => f.Text);

            Assert.Equal("myfilename", box.Text);
            Assert.Equal(new[] { "Invalid Text: Name may not include any of the following characters: * \\ / ' :" }, shown);
        }

        [Fact]
        public void FileUtils_WritesAndReadsFilesAndTemporaryFiles()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cic-files")).FullName;
            string file = Path.Combine(folder, "data.bin");
            // The two-argument call writes a fresh file and the FileMode.Append call adds to it,
            // giving four bytes.
            FileUtils.ToFileSystem(file, new byte[] { 1, 2, 3 });
            FileUtils.ToFileSystem(file, new byte[] { 4 }, FileMode.Append);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, FileUtils.ReadBytes(new FileInfo(file)));

            string text = Path.Combine(folder, "data.txt");
            FileUtils.SaveAsFile(text, "first");
            // With overwrite true the text is replaced; with false and the file already present,
            // SaveAsFile throws IOException.
            FileUtils.SaveAsFile(text, "second", true);
            Assert.Equal("second", FileUtils.GetAsString(text));
            Assert.Throws<IOException>(() => FileUtils.SaveAsFile(text, "third", false));

            // CreateTempFile puts a .tmp file in the directory named by TEMP, and the using block
            // disposes the stream.
            string temp = Environment.GetEnvironmentVariable("TEMP");
            using (FileStream stream = FileUtils.CreateTempFile())
            {
                Assert.Equal(Path.GetFullPath(temp), Path.GetDirectoryName(stream.Name));
                Assert.EndsWith(".tmp", stream.Name);
            }

            // A path under the folder comes back relative to it; a path outside is returned
            // unchanged.
            Assert.Equal(Path.Combine("sub", "x.txt"), FileUtils.GetRelativePath(new DirectoryInfo(folder), Path.Combine(folder, "sub", "x.txt")));
            Assert.Equal("/elsewhere/x.txt", FileUtils.GetRelativePath(new DirectoryInfo(folder), "/elsewhere/x.txt"));
        }

        [Fact]
        public void FileUtils_SafeUniqueDirectories_RenameOnAClash()
        {
            // A fresh GUID-named root keeps the clash checks independent of earlier runs.
            DirectoryInfo root = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "cic-dirs-" + Guid.NewGuid().ToString("N")));
            root.Create();

            // Names are made safe by turning spaces into underscores, dropping other characters,
            // and cutting to the limit of 8. On a clash a number is appended and the name is cut
            // further to stay within the limit, so a second "a_long_n" becomes "a_long_2".
            Assert.Equal("my_dir", FileUtils.CreateUniqueAndSafeDirectory(root, "my dir!", 8).Name);
            Assert.Equal("my_dir2", FileUtils.CreateUniqueAndSafeDirectory(root.FullName, "my dir", 8).Name);
            Assert.Equal("a_long_n", FileUtils.CreateUniqueAndSafeDirectory(root, "a long name", 8).Name);
            Assert.Equal("a_long_2", FileUtils.CreateUniqueAndSafeDirectory(root, "a long name", 8).Name);
            // A parent that does not exist gives null rather than being created.
            Assert.Null(FileUtils.CreateUniqueAndSafeDirectory(new DirectoryInfo(Path.Combine(root.FullName, "none")), "x", 8));

            // CreateOrGetSafeSubdirectory returns an existing directory instead of renaming it, so
            // only new is added: my_dir, my_dir2, a_long_n, a_long_2 and new make 5.
            Assert.Equal("my_dir", FileUtils.CreateOrGetSafeSubdirectory(root, "my_dir", 8).Name);
            Assert.Equal("new", FileUtils.CreateOrGetSubdirectory(root, "new").Name);
            Assert.Equal(5, root.GetDirectories().Length);
        }

        [Fact]
        public void EncryptionUtilities_DecryptGivesTheTextBack()
        {
            // The text includes a non-ASCII character, so the round trip covers more than ASCII.
            string encrypted = EncryptionUtilities.Encrypt("Can I carry in Ohio? ✓");

            Assert.NotEqual("Can I carry in Ohio? ✓", encrypted);
            Assert.Equal("Can I carry in Ohio? ✓", EncryptionUtilities.Decrypt(encrypted));
        }

        [Fact]
        public void RtfUtils_ConvertsFontsColoursStylesAndParagraphsToHtml()
        {
            // Colour table entry 1 is red and entry 2 is 0,0,171, so \cf2 gives #0000AB. \fs
            // counts half-points, so 20 gives 10pt.
            string html = RtfUtils.ConvertToHtml("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0\\fswiss Arial;}}{\\colortbl;\\red255\\green0\\blue0;\\red0\\green0\\blue171;}"
                + "\\f0\\fs20\\cf1 red\\cf2\\b blue bold\\b0\\i italic\\i0\\ul under\\ulnone\\par}");
            // Each run of unchanged formatting becomes a span that carries the full style list.
            // Splitting on the closing tag gives the four text runs and then the <br/> from \par.
            string[] spans = html.Split(new[] { "</span>" }, StringSplitOptions.None);

            Assert.Equal(5, spans.Length);
            Assert.StartsWith("<span style=\"font: Arial; font-family: Arial, Helvetica; font-size: 10pt; color: #FF0000; ", spans[0]);
            Assert.EndsWith("font-weight: normal; font-style: normal; text-align: left; \">red", spans[0]);
            Assert.Contains("color: #0000AB; ", spans[1]);
            Assert.EndsWith("text-decoration: none; font-weight: bold; font-style: normal; text-align: left; \">blue bold", spans[1]);
            Assert.EndsWith("font-weight: normal; font-style: italic; text-align: left; \">italic", spans[2]);
            Assert.EndsWith("text-decoration: underline; font-weight: normal; font-style: normal; text-align: left; \">under", spans[3]);
            Assert.Equal("<br/>", spans[4]);

            // The first style is the default; a group's formatting ends with it; \qr aligns its
            // paragraph and \pard brings the default back.
            spans = RtfUtils.ConvertToHtml("{\\rtf1{\\stylesheet{\\qc\\b Normal;}{\\qr heading;}}{\\i one}\\qr two\\par\\pard three}").Split(new[] { "</span>" }, StringSplitOptions.None);
            // Inside {\i one}, italic is added to the default bold and centring. After the group
            // closes, italic is gone while \qr sets right alignment for two, and \pard restores
            // centring for three.
            Assert.EndsWith("font-weight: bold; font-style: italic; text-align: center; \">one", spans[0]);
            Assert.EndsWith("font-weight: bold; font-style: normal; text-align: right; \">two", spans[1]);
            Assert.EndsWith("text-align: center; \">three", spans[2]);

            // Escaped braces and backslashes are text; an unknown font, or \plain with no font
            // table, leaves the font as it is.
            Assert.Equal("a{b}c\\d", System.Text.RegularExpressions.Regex.Replace(RtfUtils.ConvertToHtml("{\\rtf1 a\\{b\\}c\\\\d}"), "<[^>]+>", ""));
            Assert.EndsWith("\">x</span>", RtfUtils.ConvertToHtml("{\\rtf1\\f1 x}"));
            Assert.EndsWith("\">y</span>", RtfUtils.ConvertToHtml("{\\rtf1\\plain y}"));

            // Tokenize returns a root whose first token is the group. Inside it, the control word
            // is a COMMAND token holding its name without the backslash, and the text after the
            // space is one token.
            RtfUtils.Token root = RtfUtils.Tokenize("{\\b bold;}");
            RtfUtils.Token group = (RtfUtils.Token) root.Tokens[0];
            Assert.Equal(RtfUtils.Token.TYPE.COMMAND, ((RtfUtils.Token) group.Tokens[0]).Type);
            Assert.Equal("b", ((RtfUtils.Token) group.Tokens[0]).Data);
            Assert.Equal("bold;", ((RtfUtils.Token) group.Tokens[1]).Data);
            // The hex string is upper case, in red, green, blue order.
            Assert.Equal("#FF00AB", RtfUtils.ColorToHexRGB(Color.FromArgb(255, 0, 171)));
        }

        [Fact]
        public void CountryAndLanguageCodes_LookUpByEveryKindOfCode()
        {
            // Country lookups accept a two- or three-letter code, a three-digit number or the full
            // name, each exactly as stored. Lower case and an unpadded number give null, as does
            // null itself.
            Assert.Equal("UNITED STATES", Iso3166CountryCodes.LookupFullName("US"));
            Assert.Equal("US", Iso3166CountryCodes.LookupDigraph("USA"));
            Assert.Equal("USA", Iso3166CountryCodes.LookupTrigraph("840"));
            Assert.Equal("840", Iso3166CountryCodes.LookupNumber("UNITED STATES"));
            Assert.Equal("AFGHANISTAN", Iso3166CountryCodes.LookupCountryCodeInfo("004").FullName);
            Assert.Null(Iso3166CountryCodes.LookupFullName("4"));
            Assert.Null(Iso3166CountryCodes.LookupFullName("us"));
            Assert.Null(Iso3166CountryCodes.LookupFullName(null));

            // Language lookups accept either case, return upper-case names and lower-case codes,
            // and can find the bibliographic and terminology three-letter forms from each other.
            Assert.Equal("ENGLISH", Iso639LanguageCodes.LookupFullName("EN"));
            Assert.Equal("fr", Iso639LanguageCodes.LookupDigraph("fre"));
            Assert.Equal("fre", Iso639LanguageCodes.LookupTrigraphBibliographic("fra"));
            Assert.Equal("deu", Iso639LanguageCodes.LookupTrigraphTerminology("german"));
            Assert.Null(Iso639LanguageCodes.LookupFullName("xx"));
            Assert.Null(Iso639LanguageCodes.LookupLanguageCodeInfo(null));
        }

        static ListViewItem Item(params string[] cells)
        {
            return new ListViewItem(cells);
        }

        [Fact]
        public void ListViewItemComparer_SortsByTheColumnOrder_AndASecondSetReverses()
        {
            // Setting CurrentColumn to the column that is already current flips Ascending.
            ListViewItemComparer comparer = new ListViewItemComparer(new[] { 0 }, new[] { 1, 0 });
            ListViewItem a1 = Item("a", "1"), b1 = Item("b", "1"), a2 = Item("a", "2");

            comparer.CurrentColumn = 1;
            // a1 and b1 tie on column 1 and are ordered by column 0; b1 comes before a2 because 1
            // sorts before 2.
            Assert.True(comparer.Compare(a1, b1) < 0);
            Assert.True(comparer.Compare(b1, a2) < 0);
            comparer.CurrentColumn = 1;
            Assert.False(comparer.Ascending);
            // In descending order b1 and a2 swap, while the column-0 tie-break still puts a1
            // before b1.
            Assert.True(comparer.Compare(b1, a2) > 0);
            Assert.True(comparer.Compare(a1, b1) < 0);
            comparer.CurrentColumn = 0;
            // With column 0 current, a2 sorts after b1, and the constructor given false compares
            // in descending order.
            Assert.True(comparer.Compare(a2, b1) > 0);
            Assert.True(new ListViewItemComparer(false).Compare(a1, b1) > 0);
        }

        [Fact]
        public void ProtectedCollections_IgnoreWrites_AndDeepCompareComparesItems()
        {
            // ProtectedDictionary silently ignores every write yet reads the wrapped Hashtable
            // live, so the m key added to the table makes Count 2.
            Hashtable table = new Hashtable { { "k", 1 } };
            ProtectedDictionary dictionary = new ProtectedDictionary(table);
            dictionary["k"] = 2;
            dictionary.Add("l", 3);
            dictionary.Remove("k");
            dictionary.Clear();
            table["m"] = 4;
            Assert.Equal(1, dictionary["k"]);
            Assert.Equal(2, dictionary.Count);
            Assert.True(dictionary.IsReadOnly);

            // The list wrapper likewise ignores adds, removes, clears and sorts.
            ProtectedArrayList list = new ProtectedArrayList(new[] { "a", "b" });
            list.Add("c");
            list.Remove("a");
            list.Clear();
            list.Sort();
            Assert.Equal(new object[] { "a", "b" }, list.ToArray());

            // DeepCompare checks the lengths and then each pair of items by value, across
            // different list types, with two nulls counting as equal.
            Assert.True(IListUtils.DeepCompare(new ArrayList { "a", 1 }, new object[] { "a", 1 }));
            Assert.False(IListUtils.DeepCompare(new ArrayList { "a", 1 }, new object[] { "a", 2 }));
            Assert.False(IListUtils.DeepCompare(new ArrayList { "a" }, new object[] { "a", 1 }));
            Assert.True(IListUtils.DeepCompare(new ArrayList { null, 1 }, new object[] { null, 1 }));
            Assert.False(IListUtils.DeepCompare(new ArrayList { null }, new object[] { "a" }));
        }

        [Fact]
        public void FormUtils_ExpandsTreesFindsChildrenAndFitsSizes()
        {
            TreeView view = new TreeView();
            TreeNode root = view.Nodes.Add("r");
            TreeNode child = root.Nodes.Add("c");
            TreeNode grandchild = child.Nodes.Add("g");
            grandchild.Nodes.Add("x");
            Form form = new Form();
            form.Controls.Add(view);
            form.Show();

            // Expanding to level 2 opens the root and its child but not the grandchild, even
            // though the grandchild has a child of its own.
            FormUtils.ExpandTreeToLevel(root, 2);
            Assert.True(root.IsExpanded);
            Assert.True(child.IsExpanded);
            Assert.False(grandchild.IsExpanded);

            Panel panel = new Panel();
            form.Controls.Add(panel);
            Button button = new Button();
            panel.Controls.Add(button);
            // IsChildOf follows the parents through the panel up to the form; a sibling control is
            // not a child.
            Assert.True(FormUtils.IsChildOf(button, form));
            Assert.False(FormUtils.IsChildOf(view, panel));
            form.Close();

            // The fitted size keeps the aspect ratio and uses the smaller of the two scales. For
            // 400x200 into 200x300 that is min(0.5, 1.5) = 0.5, giving 200x100, and the ratio
            // methods return that 0.5.
            Assert.Equal(new Size(200, 100), FormUtils.GetFittedSize(new Size(400, 200), new Size(200, 300)));
            Assert.Equal(new Size(100, 200), FormUtils.GetFittedSize(new Size(200, 400), new Size(300, 200)));
            Assert.Equal(0.5, FormUtils.GetFittedSizeRatio(new Size(400, 200), new Size(200, 300)));
            Assert.Equal(0.5, FormUtils.GetFittedSizeRatio(new Size(200, 400), new Size(300, 200)));
        }
    }
}
