/*
 * Drives the program's windows directly on CicCcwDb.xml, read by relative path from the working
 * directory. The tests check permit list rows, map colours and tooltips, statistics labels, menu
 * actions, and what the database editor writes back. The static helpers open forms, find rows by
 * state name, step a state's permit with a space key press and read one state's map control.
 * Describe reduces a window to its type name and row count, so a series of windows compares as a
 * list of strings. The expected counts, costs and texts all depend on the contents of that
 * database file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Com.Sellato.Apps.CanICarry;
using Com.Sellato.Apps.CanICarry.Tests;
using Xunit;

namespace Com.Sellato.Tests
{
    /// <summary>
    /// The program's jobs, from Startup and the windows it opens, on the default database.
    /// </summary>
    public class CanICarryAppTests : IDisposable
    {
        /// <summary>
        /// xUnit calls this after every test. The open forms are copied into an ArrayList first
        /// because closing a form removes it from Application.OpenForms, and a collection changed
        /// during foreach throws.
        /// </summary>
        public void Dispose()
        {
            foreach (Form form in new System.Collections.ArrayList(Application.OpenForms)) form.Close();
        }

        /// <summary>
        /// A CanICarryApp is measured by its lv_Permits rows and any other form by its lb_States
        /// rows, giving for example CanICarryApp rows 53 for the default database.
        /// </summary>
        static string Describe(Form form)
        {
            int rows = form is CanICarryApp ? Ui.Get<ListView>(form, "lv_Permits").Items.Count : Ui.Get<ListBox>(form, "lb_States").Items.Count;
            return form.GetType().Name + " rows " + rows;
        }

        static List<string> Start(params string[] args)
        {
            // args is wrapped in an object array so Main receives the whole array as its single
            // parameter, not each string as a separate argument.
            return Ui.Closing(() => Ui.Call(typeof(Startup), "Main", new object[] { args }), Describe);
        }

        static CanICarryApp Open(string file)
        {
            CanICarryApp app = new CanICarryApp(file);
            app.Show();
            Application.DoEvents();
            return app;
        }

        static ListViewItem Row(CanICarryApp app, string state)
        {
            // Matches the first column exactly and returns null when no row has that text, which
            // the permit-list test relies on for the absent None row.
            foreach (ListViewItem item in Ui.Get<ListView>(app, "lv_Permits").Items)
            {
                if (item.Text == state) return item;
            }
            return null;
        }

        static string Permit(CanICarryApp app, string state)
        {
            return Row(app, state).SubItems[3].Text;
        }

        static void Space(CanICarryApp app, string state)
        {
            ListView lv = Ui.Get<ListView>(app, "lv_Permits");
            lv.SelectedItems.Clear();
            Row(app, state).Selected = true;
            Ui.Call(app, "lv_Permits_KeyPress", lv, new KeyPressEventArgs(' '));
        }

        static IUsaStateControl Map(CanICarryApp app, US_STATES state)
        {
            return Ui.Get<UsaMapControlLabels>(Ui.Get<UsaCcwControlLabels>(app, "usaCcwControl"), "usaMapControlLabels1")[state];
        }

        static string Label(Form form, string name)
        {
            return Ui.Get<Label>(form, name).Text;
        }

        static void Menu(Form form, string name)
        {
            Ui.Get<MenuItem>(form, name).PerformClick();
        }

        [Fact]
        public void Help_ShowsTheUsage_AndStartsNoWindow()
        {
            // The file name comes before -help, yet the only entry is the usage text, so no
            // database window opens.
            List<string> shown = Start("x.xml", "-help");

            Assert.Single(shown);
            Assert.StartsWith("Can I Carry help: Example: \"CanICarry.exe CicCcwDb.xml\"", shown[0]);
            Assert.Contains(" -setup : Brings up the Can I Carry CCW Database Editor\n", shown[0]);
        }

        [Fact]
        public void Start_OpensTheNamedOrDefaultDatabase_OrAnEmptyWindow()
        {
            Assert.Equal(new[] { "CanICarryApp rows 53" }, Start("CicCcwDb.xml"));
            // With no argument the program falls back to CicCcwDb.xml in the working directory, so
            // both calls show the same 53 rows.
            Assert.Equal(new[] { "CanICarryApp rows 53" }, Start());

            string here = Environment.CurrentDirectory;
            // In an empty directory the default file is absent, and the program opens an empty
            // window without any error. The finally restores the directory because every other
            // test opens the database by relative path.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cic-empty")).FullName;
            try
            {
                Assert.Equal(new[] { "CanICarryApp rows 0" }, Start());
            }
            finally
            {
                Environment.CurrentDirectory = here;
            }

            List<string> shown = Start("NoSuchDb.xml");
            Assert.StartsWith(": Error loading \"NoSuchDb.xml\":\nSystem.Exception: CCW database file \"NoSuchDb.xml\" not found.", shown[0]);
            Assert.Equal("CanICarryApp rows 0", shown[1]);
        }

        [Fact]
        public void PermitList_HasARowPerState_AndTheMapPaintsCoverage()
        {
            CanICarryApp app = Open("CicCcwDb.xml");
            CanICarryData data = new CanICarryData();
            data.LoadXmlFile("CicCcwDb.xml");
            // The expected preview cell is built from the data's own PreviewSetPermit results for
            // Florida, non-resident first and then resident.
            string preview = string.Format("{0} / {1} / {2}", data.PreviewSetPermit(US_STATES.FL, CCW_PERMIT_TYPE.NON_RESIDENT), data.PreviewSetPermit(US_STATES.FL, CCW_PERMIT_TYPE.RESIDENT), 0);

            ListViewItem florida = Row(app, "Florida");
            string[] cells = new string[florida.SubItems.Count];
            for (int i = 0; i < cells.Length; i++) cells[i] = florida.SubItems[i].Text;
            // The cells are name, status, whether the state issues non-resident permits, current
            // permit, preview and last update; Alabama's N marks a state that issues none.
            Assert.Equal(new[] { "Florida", "Shall Issue", "Y", "None", preview, new DateTime(2006, 4, 1).ToString("g") }, cells);
            Assert.Equal("N", Row(app, "Alabama").SubItems[2].Text);
            Assert.Null(Row(app, "None"));

            Assert.Equal(Color.Green, Map(app, US_STATES.VT).BackColor);
            Assert.Equal(Color.Red, Map(app, US_STATES.FL).BackColor);
            Assert.StartsWith("CCW Status: Shall Issue\n\nHonors permits from: \n", Map(app, US_STATES.FL).Tooltip);
            Assert.Contains("Alabama (resident only)\n", Map(app, US_STATES.FL).Tooltip);
            Assert.Equal("CCW Status: No Issue\n\nDoes not have CCW", Map(app, US_STATES.IL).Tooltip);

            // Stepping Ohio once gives it a resident permit, as the statistics test also shows,
            // and Kentucky then turns green with Ohio named as its cover.
            Space(app, "Ohio");
            Assert.Equal(Color.Green, Map(app, US_STATES.KY).BackColor);
            Assert.Equal("Covered by: \nOhio\n", Map(app, US_STATES.KY).Tooltip);
        }

        [Fact]
        public void Space_StepsThePermit_AndTheMapPreviewsAndStatisticsFollow()
        {
            CanICarryApp app = Open("CicCcwDb.xml");
            // Georgia's preview is read before any permit is held, so the last check can show that
            // stepping Florida back to None restores it exactly.
            string georgiaPreview = Row(app, "Georgia").SubItems[4].Text;

            // For a state issuing non-resident permits the steps run None, Non-resident, Resident,
            // then None again. Alabama, which issues none, goes straight to Resident, and
            // Illinois, a No Issue state, stays at None.
            Space(app, "Florida");
            Assert.Equal("Non-resident", Permit(app, "Florida"));
            Assert.Equal(Color.Green, Map(app, US_STATES.GA).BackColor);
            Assert.NotEqual(georgiaPreview, Row(app, "Georgia").SubItems[4].Text);
            Assert.Equal("Number of Permits (Resident + Non-resident): 1 (0 + 1)", Label(app, "l_NumberPermits"));

            Space(app, "Florida");
            Assert.Equal("Resident", Permit(app, "Florida"));
            Space(app, "Florida");
            Assert.Equal("None", Permit(app, "Florida"));
            Assert.Equal(Color.Red, Map(app, US_STATES.GA).BackColor);
            Assert.Equal(georgiaPreview, Row(app, "Georgia").SubItems[4].Text);

            Space(app, "Alabama");
            Assert.Equal("Resident", Permit(app, "Alabama"));
            Space(app, "Illinois");
            Assert.Equal("None", Permit(app, "Illinois"));
        }

        [Fact]
        public void Click_InThePermitColumn_TogglesTheRowUnderThePointer_AndShowsTheColumnTooltip()
        {
            CanICarryApp app = Open("CicCcwDb.xml");
            ListView lv = Ui.Get<ListView>(app, "lv_Permits");
            Rectangle row = Row(app, "Arizona").GetBounds(ItemBoundsPortion.Entire);
            Point inPermitColumn = new Point(97 + 142 + 38 + 50, row.Top + row.Height / 2);

            // getLvPermitsPosition takes the pointer back through every parent's Location and the
            // fixed frame offset (5, 52); put the pointer where that lands on the row.
            Point screen = inPermitColumn;
            for (Control c = lv; c != null; c = c.Parent) screen.Offset(c.Location.X, c.Location.Y);
            screen.Offset(5, 52);
            // The click handler gets EventArgs.Empty, so the row under the pointer must come from
            // the cursor position; DoEvents lets the moved cursor take effect first.
            Cursor.Position = screen;
            Application.DoEvents();

            Ui.Call(app, "lv_Permits_Click", lv, EventArgs.Empty);
            Assert.Equal("Non-resident", Permit(app, "Arizona"));
            // The move event carries zero coordinates, so the permit-column tooltip also comes
            // from the cursor position.
            Ui.Call(app, "lv_Permits_MouseMove", lv, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
            Assert.Equal("Your currently selected CCW permit type.\nClick to toggle.", Ui.Get<ToolTip>(app, "toolTip1").GetToolTip(lv));
        }

        [Fact]
        public void ContextMenu_SelectsAndDeselectsNonResidentPermitsByStatus()
        {
            CanICarryApp app = Open("CicCcwDb.xml");
            CanICarryData data = Ui.Get<CanICarryData>(app, "myData");
            string covered = Label(app, "l_StatesCovered");

            // Selecting by status adds non-resident permits cumulatively: 12 for Shall Issue, 2
            // more for reasonable May Issue and 4 more for unreasonable, giving 12, 14 and 18.
            Menu(app, "m_StateList_Select_ShallIssue");
            Assert.Equal(12, data.NumNonresidentCCWPermits);
            Assert.Equal("Non-resident", Permit(app, "Texas"));
            Assert.NotEqual(covered, Label(app, "l_StatesCovered"));
            Menu(app, "m_StateList_Select_Reasonable");
            Assert.Equal(14, data.NumNonresidentCCWPermits);
            Menu(app, "m_StateList_Select_Unreasonable");
            Assert.Equal(18, data.NumNonresidentCCWPermits);
            Assert.Equal("Non-resident", Permit(app, "New Jersey"));

            // Each deselect removes only its own status group, so the counts fall back through 14,
            // 12 and 0, and the coverage label returns to its starting text.
            Menu(app, "m_StateList_Deselect_Unreasonable");
            Assert.Equal(14, data.NumNonresidentCCWPermits);
            Assert.Equal("None", Permit(app, "New Jersey"));
            Menu(app, "m_StateList_Deselect_Reasonable");
            Assert.Equal(12, data.NumNonresidentCCWPermits);
            Menu(app, "m_StateList_Deselect_ShallIssue");
            Assert.Equal(0, data.NumCCWPermits);
            Assert.Equal(covered, Label(app, "l_StatesCovered"));

            // The empty window, before any database is loaded.
            app = new CanICarryApp();
            app.Show();
            Menu(app, "m_StateList_Select_Unreasonable");
            Menu(app, "m_StateList_Deselect_Unreasonable");
            Assert.Equal(0, Ui.Get<CanICarryData>(app, "myData").NumCCWPermits);
        }

        [Fact]
        public void ColumnHeader_SortsByThatColumn_AndASecondClickReverses()
        {
            CanICarryApp app = Open("CicCcwDb.xml");
            ListView lv = Ui.Get<ListView>(app, "lv_Permits");

            // Column 1 is the CCW status. The first click sorts ascending, putting a May Issue
            // (Reasonable) state first, and the second click reverses, putting an Unrestricted
            // state first.
            Ui.Call(app, "lv_Permits_ColumnClick", lv, new ColumnClickEventArgs(1));
            Assert.Equal("Alabama", lv.Items[0].Text);
            Assert.Equal("May Issue (Reasonable)", lv.Items[0].SubItems[1].Text);

            Ui.Call(app, "lv_Permits_ColumnClick", lv, new ColumnClickEventArgs(1));
            Assert.Equal("Alaska", lv.Items[0].Text);
            Assert.Equal("Unrestricted", lv.Items[0].SubItems[1].Text);

            // A toggle keeps the order the user chose.
            Space(app, "Ohio");
            Assert.Equal("Alaska", lv.Items[0].Text);
        }

        [Fact]
        public void Statistics_ShowPermitsCoverageTurnaroundCostAndDatabaseDate()
        {
            CanICarryApp app = Open("CicCcwDb.xml");
            // Ohio steps to a resident permit and Florida to a non-resident one, giving the 1 + 1
            // split; turnaround is the longer of the two states' times and cost is their sum.
            Space(app, "Ohio");
            Space(app, "Florida");

            CanICarryData data = Ui.Get<CanICarryData>(app, "myData");
            Assert.Equal("Number of Permits (Resident + Non-resident): 2 (1 + 1)", Label(app, "l_NumberPermits"));
            Assert.Equal("States Covered: " + data.StatesCovered, Label(app, "l_StatesCovered"));
            Assert.Equal("Longest Turnaround (Days): 45", Label(app, "l_LongestTurnaround"));
            Assert.Equal("Total Cost: $150", Label(app, "l_TotalCost"));
            Assert.Equal("Database Updated: " + new DateTime(2006, 4, 14), Label(app, "l_DatabaseDate"));
        }

        [Fact]
        public void Menus_OpenLoadsAFile_ResetReloadsIt_DisclaimerShows_ExitCloses()
        {
            CanICarryApp app = Open("CicCcwDb.xml");
            string file = Path.Combine(Path.GetTempPath(), "cic-open.xml");
            // The copy differs only in Ohio's status. Replace matches the file's exact tab and
            // newline layout, so any change to that layout leaves the copy unchanged and the Ohio
            // check fails.
            File.WriteAllText(file, File.ReadAllText("CicCcwDb.xml").Replace("<State name=\"OH\" modified=\"2006-04-01\">\n\t\t<CCWStatus>SHALL_ISSUE", "<State name=\"OH\" modified=\"2006-04-01\">\n\t\t<CCWStatus>NO_ISSUE"));
            Ui.Get<OpenFileDialog>(app, "openFileDialog1").FileName = file;
            Ui.Closing(() => Menu(app, "m_File_Open"), f => f.Text, true);
            Assert.Equal("No Issue", Row(app, "Ohio").SubItems[1].Text);
            Space(app, "Florida");

            // Reset reloads the file last opened rather than the default one, which is why Ohio is
            // still No Issue, and it drops every permit.
            Menu(app, "m_Actions_Reset");
            Assert.Equal("None", Permit(app, "Florida"));
            Assert.Equal("No Issue", Row(app, "Ohio").SubItems[1].Text);
            Assert.Equal(53, Ui.Get<ListView>(app, "lv_Permits").Items.Count);
            Assert.Equal("Number of Permits (Resident + Non-resident): 0 (0 + 0)", Label(app, "l_NumberPermits"));

            List<string> shown = Ui.Closing(() => Menu(app, "m_Disclaimer"), Describe);
            Assert.StartsWith("Disclaimer: \"Can I Carry?\" version 1.5, rel. 2006/04/14", shown[0]);

            Menu(app, "m_File_Exit");
            Assert.True(app.IsDisposed);
        }

        [Fact]
        public void Editor_SavesAStatesChanges_ThatTheProgramReadsBack()
        {
            // -setup before the file name opens the editor instead of the main window, with one
            // list row per state.
            Assert.Equal(new[] { "CCWDBEditor rows 53" }, Start("-setup", "CicCcwDb.xml"));

            string file = Path.Combine(Path.GetTempPath(), "cic-editor.xml");
            // The editor saves over the file it opened, so it works on a temporary copy and the
            // shared database is left as it was.
            File.Copy("CicCcwDb.xml", file, true);
            CCWDBEditor editor = new CCWDBEditor();
            editor.Show();
            Assert.Empty(Ui.Get<ListBox>(editor, "lb_States").Items);
            Ui.Get<OpenFileDialog>(editor, "openFileDialog1").FileName = file;
            Ui.Closing(() => Menu(editor, "m_File_Open"), f => f.Text, true);
            // Setting SelectedItem raises the selection handler, which fills the state box from
            // Ohio's record before the fields below overwrite it.
            Ui.Get<ListBox>(editor, "lb_States").SelectedItem = "Ohio";
            Ui.Get<ComboBox>(editor, "cb_CCWStatus").SelectedItem = "May Issue (Reasonable)";
            Ui.Get<TextBox>(editor, "tb_ResidentCost").Text = "75";
            Ui.Get<CheckBox>(editor, "cb_NonResidentPermit").Checked = true;
            Ui.Get<TextBox>(editor, "tb_NonResidentCost").Text = "125";
            Ui.Get<TextBox>(editor, "tb_TurnaroundTime").Text = "30";
            foreach (ListViewItem item in Ui.Get<ListView>(editor, "lv_Relations").Items)
            {
                item.Selected = item.Text == "Georgia" || item.Text == "Kentucky";
            }
            // Set Selected States only relabels Georgia and Kentucky; Apply must follow to store
            // them, and Save after that to write the file.
            Ui.Get<ComboBox>(editor, "cb_Relation").SelectedItem = "Honors Resident";
            Ui.Get<Button>(editor, "b_SetRelation").PerformClick();
            Ui.Get<Button>(editor, "b_Apply").PerformClick();
            Menu(editor, "m_File_Save");

            CanICarryData data = new CanICarryData();
            data.LoadXmlFile(file);
            StateCCWInfo ohio = (StateCCWInfo) data.StateCcwInfos[US_STATES.OH];
            Assert.Equal(CCW_STATUS.MAY_ISSUE_REASONABLE, ohio.CCWStatus);
            Assert.Equal(75, ohio.ResidentCost);
            Assert.True(ohio.NonResidentPermit);
            Assert.Equal(125, ohio.NonResidentCost);
            Assert.Equal(30, ohio.TurnaroundTime);
            Assert.Equal(CCW_RELATION.HONORS_RESIDENT, ohio.Reciprocity[US_STATES.GA]);
            Assert.Equal(CCW_RELATION.HONORS_RESIDENT, ohio.Reciprocity[US_STATES.KY]);
            // Rows not selected keep what they had, as Ohio's own entry shows.
            Assert.Equal(CCW_RELATION.HONORS_ALL, ohio.Reciprocity[US_STATES.OH]);
            // These stamps come from Apply and Save, so they are later than the ones in the
            // shipped file.
            Assert.True(ohio.LastUpdated.Year > 2006);
            Assert.True(data.DBModificationDate.Year > 2006);

            CanICarryApp app = Open(file);
            Assert.Equal("May Issue (Reasonable)", Row(app, "Ohio").SubItems[1].Text);
            Assert.Equal("Y", Row(app, "Ohio").SubItems[2].Text);
        }

        [Fact]
        public void Editor_RefusesAWrongNumber_AndNamesAMissingFile()
        {
            CCWDBEditor editor = new CCWDBEditor("CicCcwDb.xml");
            editor.Show();
            Ui.Get<ListBox>(editor, "lb_States").SelectedItem = "Texas";
            Ui.Get<TextBox>(editor, "tb_ResidentCost").Text = "99";
            // The resident cost of 99 is valid and the turnaround of -5 is not, so the message
            // names only the turnaround, yet nothing at all is stored.
            Ui.Get<TextBox>(editor, "tb_TurnaroundTime").Text = "-5";

            List<string> shown = Ui.Closing(() => Ui.Get<Button>(editor, "b_Apply").PerformClick(), Describe);
            Assert.Equal(new[] { "Invalid entry: Turnaround (Days): \"-5\" is not a whole number.\n" }, shown);
            StateCCWInfo texas = (StateCCWInfo) Ui.Get<CanICarryData>(editor, "myData").StateCcwInfos[US_STATES.TX];
            // Texas keeps its stored resident cost and update time, because Apply returns before
            // it reads the record.
            Assert.Equal(50, texas.ResidentCost);
            Assert.Equal(new DateTime(2006, 4, 1), texas.LastUpdated);
            editor.Close();

            // The constructor shows the load error with only the exception message, leaving an
            // editor with no rows and Save disabled.
            shown = Ui.Closing(() => editor = new CCWDBEditor("NoSuchDb.xml"), Describe);
            Assert.Equal(new[] { ": Error loading \"NoSuchDb.xml\":\nCCW database file \"NoSuchDb.xml\" not found." }, shown);
            Assert.Empty(Ui.Get<ListBox>(editor, "lb_States").Items);
            Assert.False(Ui.Get<MenuItem>(editor, "m_File_Save").Enabled);
        }

        [Fact]
        public void Walkthrough_PrintsEachStep()
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // Console output is redirected so the walkthrough's lines can be checked, and it is
            // restored in finally so later output still reaches the console.
            Console.SetOut(output);
            try
            {
                Test_CanICarryData.Test();
            }
            finally
            {
                Console.SetOut(console);
            }

            // Splitting on the dashed separator gives seven pieces, one more than the separators
            // printed; pieces 5 and 6 show the permits before and after Florida's non-resident
            // permit is removed.
            string[] steps = output.ToString().Split(new[] { "------------------------------------\n" }, StringSplitOptions.None);
            Assert.Equal(7, steps.Length);
            Assert.EndsWith("Removing Florida Non-Resident Permit...\n", steps[5]);
            Assert.StartsWith("My Resident Permits: [Ohio]\nMy Non-Resident Permits: [Florida, New Hampshire]\n", steps[5]);
            Assert.StartsWith("My Resident Permits: [Ohio]\nMy Non-Resident Permits: [New Hampshire]\n", steps[6]);
            Assert.Contains("Number of Permits: 2\n", steps[6]);
            Assert.Contains("Total Cost: $150", steps[6]);
        }
    }
}
