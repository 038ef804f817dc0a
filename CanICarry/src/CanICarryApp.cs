/*
 * Loads a concealed-carry permit database from XML into one CanICarryData instance, shows one list
 * row per state, and lets the user pick which permit they hold in each state. Loading runs
 * LoadFile, then LoadXmlDocument, which clears everything, fills myData, links it to the map
 * control, builds the rows and refreshes coverage and statistics. Every permit change, whether
 * from a click, the space bar or a Select/Deselect menu, goes through setPermit, which updates
 * myData and then redraws the permit cell, the map, every row's coverage preview and the
 * statistics, and re-sorts. The list's columns, the lv_Permits_Col enum and the comparer's sort
 * table all refer to columns by position, so they must stay in step.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Xml;
using System.Windows.Forms;

using Com.Sellato.Utils;

namespace Com.Sellato.Apps.CanICarry {
    public class CanICarryApp : System.Windows.Forms.Form {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem m_File_Exit;
        private System.Windows.Forms.MenuItem m_File_Open;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.MenuItem m_File;
        private System.Windows.Forms.MenuItem m_Disclaimer;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem m_StateList_Select_ShallIssue;
        private System.Windows.Forms.MenuItem m_StateList_Select_Reasonable;
        private System.Windows.Forms.MenuItem m_StateList_Select_Unreasonable;
        private System.Windows.Forms.MenuItem m_StateList_Deselect_Unreasonable;
        private System.Windows.Forms.MenuItem m_StateList_Deselect_Reasonable;
        private System.Windows.Forms.MenuItem m_StateList_Deselect_ShallIssue;
        private System.Windows.Forms.MenuItem m_Actions;
        private System.Windows.Forms.MenuItem m_Actions_Reset;
        private System.Windows.Forms.Panel p_States;
        private System.Windows.Forms.Panel p_Permits;
        private System.Windows.Forms.Panel p_NonResidentPermits;
        private System.Windows.Forms.GroupBox box_PermitSelection;
        private System.Windows.Forms.GroupBox p_Statistics;
        private System.Windows.Forms.Label l_LongestTurnaround;
        private System.Windows.Forms.Label l_NumberPermits;
        private System.Windows.Forms.Label l_StatesCovered;
        private System.Windows.Forms.Label l_TotalCost;
        private System.Windows.Forms.ListView lv_Permits;
        private System.Windows.Forms.ColumnHeader lv_Permits_Col_State;
        private System.Windows.Forms.ColumnHeader lv_Permits_Col_CCWStatus;
        private System.Windows.Forms.ColumnHeader lv_Permits_Col_NonResidentPermit;
        private System.Windows.Forms.ColumnHeader lv_Permits_Col_PermitType;
        private System.Windows.Forms.ColumnHeader lv_Permits_Col_CoverageChange;
        private System.Windows.Forms.ColumnHeader lv_Permits_Col_InfoUpdated;
        private UsaCcwControlLabels usaCcwControl;
        private System.Windows.Forms.ContextMenu contextMenu_PermitList;
        private System.Windows.Forms.Label l_DatabaseDate;

        /// <summary>
        /// The one data model behind the whole form: LoadXmlDocument fills it, the map control is
        /// handed this same reference, and every statistic and coverage value is read back from it.
        /// </summary>
        private CanICarryData myData = new CanICarryData();

        /// <summary>
        /// The list's columns, in the order ToListViewItem adds the subitems.
        /// </summary>
        private enum lv_Permits_Col { STATE, CCW_STATUS, NONRESIDENT_PERMIT, PERMIT_TYPE, COVERAGE_CHANGE, INFO_UPDATED }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Starts with no database; ClearAndReset runs here so the statistics labels show values
        /// from the empty model instead of the designer's placeholder text.
        /// </summary>
        public CanICarryApp() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            InitGUI();
            ClearAndReset();
        }

        /// <summary>
        /// Loads a file at startup; any failure is shown in a message box instead of being thrown,
        /// so the form still opens.
        /// </summary>
        public CanICarryApp(string xmlFilename) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            InitGUI();

            try {
                LoadFile(xmlFilename);
                // Set only after a successful load, so that Reset (and the Open dialog's starting
                // name) reuse this path.
                openFileDialog1.FileName = xmlFilename;
            } catch(Exception ex) {
                MessageBox.Show(string.Format("Error loading \"{0}\":\n{1}", xmlFilename, ex.ToString()));
            }

        }

        /// <summary>
        /// Sets the title and installs the list sorter; this must run after InitializeComponent,
        /// because lv_Permits does not exist before that.
        /// </summary>
        private void InitGUI() {
            // init GUI
            this.Text = "Can I Carry? v" + TEXT.APP_VERSION;

            // setup list view column comparers?
            ListViewItemComparer comparer = new Com.Sellato.Utils.ListViewItemComparer();
            // One entry per list column; each entry names the columns compared in turn when
            // sorting by that column. For example, sorting by the Permit column (3) uses {3, 0},
            // so rows with equal permit text are ordered by state name.
            comparer.ColumnSortOrder = new int[6][];
            comparer.ColumnSortOrder[0] = new int[] { 0 };
            comparer.ColumnSortOrder[1] = new int[] { 1, 0 };
            comparer.ColumnSortOrder[2] = new int[] { 2, 0 };
            comparer.ColumnSortOrder[3] = new int[] { 3, 0 };
            comparer.ColumnSortOrder[4] = new int[] { 4, 0 };
            comparer.ColumnSortOrder[5] = new int[] { 5, 0 };
            this.lv_Permits.ListViewItemSorter = comparer;            
        }

        /// <summary>
        /// Same as the filename constructor but takes an already parsed document;
        /// openFileDialog1.FileName is left unset here.
        /// </summary>
        public CanICarryApp(XmlDocument xd) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            InitGUI();

            try {
                LoadXmlDocument(xd);
            } catch(Exception ex) {
                MessageBox.Show(string.Format("Error loading XmlDocument:\n{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only managed components are released when called from Dispose(); the base class then
            // releases the window itself.
            if(disposing) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CanICarryApp));
            this.contextMenu_PermitList = new System.Windows.Forms.ContextMenu();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.m_StateList_Select_ShallIssue = new System.Windows.Forms.MenuItem();
            this.m_StateList_Select_Reasonable = new System.Windows.Forms.MenuItem();
            this.m_StateList_Select_Unreasonable = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.m_StateList_Deselect_Unreasonable = new System.Windows.Forms.MenuItem();
            this.m_StateList_Deselect_Reasonable = new System.Windows.Forms.MenuItem();
            this.m_StateList_Deselect_ShallIssue = new System.Windows.Forms.MenuItem();
            this.p_States = new System.Windows.Forms.Panel();
            this.usaCcwControl = new Com.Sellato.Apps.CanICarry.UsaCcwControlLabels();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.m_File = new System.Windows.Forms.MenuItem();
            this.m_File_Open = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.m_File_Exit = new System.Windows.Forms.MenuItem();
            this.m_Actions = new System.Windows.Forms.MenuItem();
            this.m_Actions_Reset = new System.Windows.Forms.MenuItem();
            this.m_Disclaimer = new System.Windows.Forms.MenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.p_Permits = new System.Windows.Forms.Panel();
            this.box_PermitSelection = new System.Windows.Forms.GroupBox();
            this.lv_Permits = new System.Windows.Forms.ListView();
            this.lv_Permits_Col_State = new System.Windows.Forms.ColumnHeader();
            this.lv_Permits_Col_CCWStatus = new System.Windows.Forms.ColumnHeader();
            this.lv_Permits_Col_NonResidentPermit = new System.Windows.Forms.ColumnHeader();
            this.lv_Permits_Col_PermitType = new System.Windows.Forms.ColumnHeader();
            this.lv_Permits_Col_CoverageChange = new System.Windows.Forms.ColumnHeader();
            this.lv_Permits_Col_InfoUpdated = new System.Windows.Forms.ColumnHeader();
            this.p_Statistics = new System.Windows.Forms.GroupBox();
            this.l_DatabaseDate = new System.Windows.Forms.Label();
            this.l_TotalCost = new System.Windows.Forms.Label();
            this.l_LongestTurnaround = new System.Windows.Forms.Label();
            this.l_StatesCovered = new System.Windows.Forms.Label();
            this.l_NumberPermits = new System.Windows.Forms.Label();
            this.p_NonResidentPermits = new System.Windows.Forms.Panel();
            this.p_States.SuspendLayout();
            this.p_Permits.SuspendLayout();
            this.box_PermitSelection.SuspendLayout();
            this.p_Statistics.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenu_PermitList
            // 
            this.contextMenu_PermitList.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem2,
            this.menuItem1});
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 0;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_StateList_Select_ShallIssue,
            this.m_StateList_Select_Reasonable,
            this.m_StateList_Select_Unreasonable});
            this.menuItem2.Text = "Select...";
            // 
            // m_StateList_Select_ShallIssue
            // 
            this.m_StateList_Select_ShallIssue.Index = 0;
            this.m_StateList_Select_ShallIssue.Text = "Non-resident Shall-Issue";
            this.m_StateList_Select_ShallIssue.Click += new System.EventHandler(this.m_StateList_Select_ShallIssue_Click);
            // 
            // m_StateList_Select_Reasonable
            // 
            this.m_StateList_Select_Reasonable.Index = 1;
            this.m_StateList_Select_Reasonable.Text = "...and Reasonable May-Issue";
            this.m_StateList_Select_Reasonable.Click += new System.EventHandler(this.m_StateList_Select_Reasonable_Click);
            // 
            // m_StateList_Select_Unreasonable
            // 
            this.m_StateList_Select_Unreasonable.Index = 2;
            this.m_StateList_Select_Unreasonable.Text = "...and Unreasonable May-Issue (all)";
            this.m_StateList_Select_Unreasonable.Click += new System.EventHandler(this.m_StateList_Select_Unreasonable_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_StateList_Deselect_Unreasonable,
            this.m_StateList_Deselect_Reasonable,
            this.m_StateList_Deselect_ShallIssue});
            this.menuItem1.Text = "Deselect...";
            // 
            // m_StateList_Deselect_Unreasonable
            // 
            this.m_StateList_Deselect_Unreasonable.Index = 0;
            this.m_StateList_Deselect_Unreasonable.Text = "Non-resident Unreasonable May-Issue";
            this.m_StateList_Deselect_Unreasonable.Click += new System.EventHandler(this.m_StateList_Deselect_Unreasonable_Click);
            // 
            // m_StateList_Deselect_Reasonable
            // 
            this.m_StateList_Deselect_Reasonable.Index = 1;
            this.m_StateList_Deselect_Reasonable.Text = "...and Reasonable May-Issue";
            this.m_StateList_Deselect_Reasonable.Click += new System.EventHandler(this.m_StateList_Deselect_Reasonable_Click);
            // 
            // m_StateList_Deselect_ShallIssue
            // 
            this.m_StateList_Deselect_ShallIssue.Index = 2;
            this.m_StateList_Deselect_ShallIssue.Text = "...and Shall-Issue (all)";
            this.m_StateList_Deselect_ShallIssue.Click += new System.EventHandler(this.m_StateList_Deselect_ShallIssue_Click);
            // 
            // p_States
            // 
            this.p_States.Controls.Add(this.usaCcwControl);
            this.p_States.Dock = System.Windows.Forms.DockStyle.Right;
            this.p_States.Location = new System.Drawing.Point(600, 0);
            this.p_States.Name = "p_States";
            this.p_States.Size = new System.Drawing.Size(296, 475);
            this.p_States.TabIndex = 7;
            // 
            // usaCcwControl
            // 
            this.usaCcwControl.CCWData = null;
            this.usaCcwControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.usaCcwControl.Location = new System.Drawing.Point(0, 0);
            this.usaCcwControl.Name = "usaCcwControl";
            this.usaCcwControl.Size = new System.Drawing.Size(296, 475);
            this.usaCcwControl.TabIndex = 0;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_File,
            this.m_Actions,
            this.m_Disclaimer});
            // 
            // m_File
            // 
            this.m_File.Index = 0;
            this.m_File.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_File_Open,
            this.menuItem3,
            this.m_File_Exit});
            this.m_File.Text = "&File";
            // 
            // m_File_Open
            // 
            this.m_File_Open.Index = 0;
            this.m_File_Open.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.m_File_Open.Text = "&Open CCW Database";
            this.m_File_Open.Click += new System.EventHandler(this.m_File_Open_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.Text = "-";
            // 
            // m_File_Exit
            // 
            this.m_File_Exit.Index = 2;
            this.m_File_Exit.ShowShortcut = false;
            this.m_File_Exit.Text = "E&xit";
            this.m_File_Exit.Click += new System.EventHandler(this.m_File_Exit_Click);
            // 
            // m_Actions
            // 
            this.m_Actions.Index = 1;
            this.m_Actions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_Actions_Reset});
            this.m_Actions.Text = "&Actions";
            // 
            // m_Actions_Reset
            // 
            this.m_Actions_Reset.Index = 0;
            this.m_Actions_Reset.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
            this.m_Actions_Reset.Text = "&Reset";
            this.m_Actions_Reset.Click += new System.EventHandler(this.m_Actions_Reset_Click);
            // 
            // m_Disclaimer
            // 
            this.m_Disclaimer.Index = 2;
            this.m_Disclaimer.Text = "&Disclaimer";
            this.m_Disclaimer.Click += new System.EventHandler(this.m_Disclaimer_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "XML Documents|*.xml";
            // 
            // p_Permits
            // 
            this.p_Permits.Controls.Add(this.box_PermitSelection);
            this.p_Permits.Controls.Add(this.p_Statistics);
            this.p_Permits.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_Permits.Location = new System.Drawing.Point(0, 0);
            this.p_Permits.Name = "p_Permits";
            this.p_Permits.Size = new System.Drawing.Size(600, 475);
            this.p_Permits.TabIndex = 8;
            // 
            // box_PermitSelection
            // 
            this.box_PermitSelection.Controls.Add(this.lv_Permits);
            this.box_PermitSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.box_PermitSelection.Location = new System.Drawing.Point(0, 0);
            this.box_PermitSelection.Name = "box_PermitSelection";
            this.box_PermitSelection.Size = new System.Drawing.Size(600, 339);
            this.box_PermitSelection.TabIndex = 4;
            this.box_PermitSelection.TabStop = false;
            this.box_PermitSelection.Text = "Permit Selection";
            // 
            // lv_Permits
            // 
            this.lv_Permits.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lv_Permits_Col_State,
            this.lv_Permits_Col_CCWStatus,
            this.lv_Permits_Col_NonResidentPermit,
            this.lv_Permits_Col_PermitType,
            this.lv_Permits_Col_CoverageChange,
            this.lv_Permits_Col_InfoUpdated});
            this.lv_Permits.ContextMenu = this.contextMenu_PermitList;
            this.lv_Permits.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_Permits.FullRowSelect = true;
            this.lv_Permits.GridLines = true;
            this.lv_Permits.Location = new System.Drawing.Point(3, 16);
            this.lv_Permits.MultiSelect = false;
            this.lv_Permits.Name = "lv_Permits";
            this.lv_Permits.Size = new System.Drawing.Size(594, 320);
            this.lv_Permits.TabIndex = 3;
            this.lv_Permits.View = System.Windows.Forms.View.Details;
            this.lv_Permits.Click += new System.EventHandler(this.lv_Permits_Click);
            this.lv_Permits.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lv_Permits_KeyPress);
            this.lv_Permits.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lv_Permits_ColumnClick);
            this.lv_Permits.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lv_Permits_MouseMove);
            // 
            // lv_Permits_Col_State
            // 
            this.lv_Permits_Col_State.Text = "State";
            this.lv_Permits_Col_State.Width = 97;
            // 
            // lv_Permits_Col_CCWStatus
            // 
            this.lv_Permits_Col_CCWStatus.Text = "CCW Status";
            this.lv_Permits_Col_CCWStatus.Width = 142;
            // 
            // lv_Permits_Col_NonResidentPermit
            // 
            this.lv_Permits_Col_NonResidentPermit.Text = "NR?";
            this.lv_Permits_Col_NonResidentPermit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.lv_Permits_Col_NonResidentPermit.Width = 38;
            // 
            // lv_Permits_Col_PermitType
            // 
            this.lv_Permits_Col_PermitType.Text = "Permit";
            this.lv_Permits_Col_PermitType.Width = 100;
            // 
            // lv_Permits_Col_CoverageChange
            // 
            this.lv_Permits_Col_CoverageChange.Text = "Coverage +/-";
            this.lv_Permits_Col_CoverageChange.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.lv_Permits_Col_CoverageChange.Width = 77;
            // 
            // lv_Permits_Col_InfoUpdated
            // 
            this.lv_Permits_Col_InfoUpdated.Text = "Info Updated";
            this.lv_Permits_Col_InfoUpdated.Width = 117;
            // 
            // p_Statistics
            // 
            this.p_Statistics.Controls.Add(this.l_DatabaseDate);
            this.p_Statistics.Controls.Add(this.l_TotalCost);
            this.p_Statistics.Controls.Add(this.l_LongestTurnaround);
            this.p_Statistics.Controls.Add(this.l_StatesCovered);
            this.p_Statistics.Controls.Add(this.l_NumberPermits);
            this.p_Statistics.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.p_Statistics.Location = new System.Drawing.Point(0, 339);
            this.p_Statistics.Name = "p_Statistics";
            this.p_Statistics.Size = new System.Drawing.Size(600, 136);
            this.p_Statistics.TabIndex = 5;
            this.p_Statistics.TabStop = false;
            this.p_Statistics.Text = "Statistics";
            // 
            // l_DatabaseDate
            // 
            this.l_DatabaseDate.Dock = System.Windows.Forms.DockStyle.Top;
            this.l_DatabaseDate.Location = new System.Drawing.Point(3, 108);
            this.l_DatabaseDate.Name = "l_DatabaseDate";
            this.l_DatabaseDate.Size = new System.Drawing.Size(594, 23);
            this.l_DatabaseDate.TabIndex = 9;
            this.l_DatabaseDate.Text = "Database Updated: {0}";
            this.l_DatabaseDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_TotalCost
            // 
            this.l_TotalCost.Dock = System.Windows.Forms.DockStyle.Top;
            this.l_TotalCost.Location = new System.Drawing.Point(3, 85);
            this.l_TotalCost.Name = "l_TotalCost";
            this.l_TotalCost.Size = new System.Drawing.Size(594, 23);
            this.l_TotalCost.TabIndex = 7;
            this.l_TotalCost.Text = "Total Cost: ${0}";
            this.l_TotalCost.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_LongestTurnaround
            // 
            this.l_LongestTurnaround.Dock = System.Windows.Forms.DockStyle.Top;
            this.l_LongestTurnaround.Location = new System.Drawing.Point(3, 62);
            this.l_LongestTurnaround.Name = "l_LongestTurnaround";
            this.l_LongestTurnaround.Size = new System.Drawing.Size(594, 23);
            this.l_LongestTurnaround.TabIndex = 4;
            this.l_LongestTurnaround.Text = "Longest Turnaround: {0}";
            this.l_LongestTurnaround.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_StatesCovered
            // 
            this.l_StatesCovered.Dock = System.Windows.Forms.DockStyle.Top;
            this.l_StatesCovered.Location = new System.Drawing.Point(3, 39);
            this.l_StatesCovered.Name = "l_StatesCovered";
            this.l_StatesCovered.Size = new System.Drawing.Size(594, 23);
            this.l_StatesCovered.TabIndex = 6;
            this.l_StatesCovered.Text = "States Covered: {0}";
            this.l_StatesCovered.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_NumberPermits
            // 
            this.l_NumberPermits.Dock = System.Windows.Forms.DockStyle.Top;
            this.l_NumberPermits.Location = new System.Drawing.Point(3, 16);
            this.l_NumberPermits.Name = "l_NumberPermits";
            this.l_NumberPermits.Size = new System.Drawing.Size(594, 23);
            this.l_NumberPermits.TabIndex = 5;
            this.l_NumberPermits.Text = "Number of Permits (Resident + Non-resident): {0} ({1} + {2})";
            this.l_NumberPermits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // p_NonResidentPermits
            // 
            this.p_NonResidentPermits.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_NonResidentPermits.Location = new System.Drawing.Point(3, 16);
            this.p_NonResidentPermits.Name = "p_NonResidentPermits";
            this.p_NonResidentPermits.Size = new System.Drawing.Size(450, 320);
            this.p_NonResidentPermits.TabIndex = 2;
            // 
            // CanICarryApp
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(896, 475);
            this.Controls.Add(this.p_Permits);
            this.Controls.Add(this.p_States);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.Name = "CanICarryApp";
            this.Text = "Can I Carry? v1.5";
            this.p_States.ResumeLayout(false);
            this.p_Permits.ResumeLayout(false);
            this.box_PermitSelection.ResumeLayout(false);
            this.p_Statistics.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Loads only when the dialog returns OK; the dialog keeps the chosen path in FileName,
        /// which Reset later reuses.
        /// </summary>
        private void m_File_Open_Click(object sender, System.EventArgs e) {
            DialogResult result = openFileDialog1.ShowDialog(this);
            if (result == DialogResult.OK) {
                try {
                    LoadFile(this.openFileDialog1.FileName);
                } catch(Exception ex) {
                    MessageBox.Show(string.Format("Error loading \"{0}\":\n{1}", this.openFileDialog1.FileName, ex.ToString()));
                }
            }
        }

        /// <summary>
        /// Checks that the file exists first, so a missing file gives the
        /// TEXT.ERRORS.FILENOTFOUND_FORMAT message; parse errors from XmlDocument.Load pass up to
        /// the callers, each of which catches and shows them.
        /// </summary>
        private void LoadFile(string filename) {
            System.IO.FileInfo fi = new System.IO.FileInfo(filename);

            if(!fi.Exists) {
                throw new Exception(string.Format(TEXT.ERRORS.FILENOTFOUND_FORMAT, filename));
            }

            XmlDocument xd = new XmlDocument();
            xd.Load(filename);
            LoadXmlDocument(xd);
        }

        private void m_File_Exit_Click(object sender, System.EventArgs e) {
            Close();
        }

        /// <summary>
        /// Reset discards every permit choice by rebuilding from the file on disk; clearing first
        /// leaves an emptied view even when the reload fails before LoadXmlDocument runs.
        /// </summary>
        private void m_Actions_Reset_Click(object sender, System.EventArgs e) {
            ClearAndReset();
            try {
                LoadFile(this.openFileDialog1.FileName);
            } catch(Exception ex) {
                MessageBox.Show(string.Format("Error loading \"{0}\":\n{1}", this.openFileDialog1.FileName, ex.ToString()));
            }
        }

        /// <summary>
        /// Order matters: clear, fill the model, link the map control, build rows (their coverage
        /// previews query myData), then refresh map coverage and statistics from the filled model.
        /// </summary>
        private void LoadXmlDocument(XmlDocument xd) {
            // this also effectively does a reset
            ClearAndReset();
            myData.LoadXmlDocument(xd);

            // link our convenience data
            usaCcwControl.CCWData = myData;

            // populate permit list
            StateCCWInfo sci;
            // Rows are added in enum order; ToListViewItem reads sci.Name, so each state other
            // than _NONE needs an entry in StateCcwInfos after loading.
            foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
                // _NONE is an enum member, not a real state, so it gets no row.
                if(state == US_STATES._NONE) continue;

                sci = (StateCCWInfo) myData.StateCcwInfos[state];
                this.lv_Permits.Items.Add(ToListViewItem(sci));
            }

            // recalculate coverages and statistics
            RefreshCoverages();
            RefreshStatistics();
        }

        /// <summary>
        /// Builds one row with subitems in lv_Permits_Col order; Tag keeps the StateCCWInfo so the
        /// click, key and menu handlers can map a row back to its state.
        /// </summary>
        private ListViewItem ToListViewItem(StateCCWInfo sci) {
            ListViewItem item = new ListViewItem(CanICarryUtils.LookupStateFullName(sci.Name));

            item.Tag = sci;

            // status
            item.SubItems.Add(CanICarryUtils.LookupCCWStatus(sci.CCWStatus));

            // resident only?
            item.SubItems.Add(sci.NonResidentPermit ? "Y" : "N");

            // what permit do you have?  (default to none)
            item.SubItems.Add(CanICarryUtils.LookupCcwPermitStatus((CCW_PERMIT_TYPE)myData.Permits[sci.Name]));


            // what's your preview coverage change?
            int[] cc = CalculateCoverageChanges(sci.Name);
            // The preview is shown as non-resident / resident / none; indexing by the enum cast to
            // int relies on CalculateCoverageChanges storing one slot per permit type in enum
            // value order.
            item.SubItems.Add(string.Format("{0} / {1} / {2}", cc[(int)CCW_PERMIT_TYPE.NON_RESIDENT], cc[(int)CCW_PERMIT_TYPE.RESIDENT], cc[(int)CCW_PERMIT_TYPE.NONE]));
            

            // info updated
            item.SubItems.Add(sci.LastUpdated.ToString("g"));

            return item;
        }

        /// <summary>
        /// Asks myData for the coverage change each permit type would cause in this state, without
        /// changing the permit. Enum.GetValues returns the values sorted, so slot i holds the i-th
        /// permit type; the (int) indexing used by callers matches this only when the values run 0,
        /// 1, 2 and so on.
        /// </summary>
        private int[] CalculateCoverageChanges(US_STATES state) {
            int[] results = new int[Enum.GetValues(typeof(CCW_PERMIT_TYPE)).Length];

            int i=0;
            foreach(CCW_PERMIT_TYPE ccwPermit in Enum.GetValues(typeof(CCW_PERMIT_TYPE))) {
                results[i++] = myData.PreviewSetPermit(state, ccwPermit);
            }

            return results;
        }

        /// <summary>
        /// Empties the model's per-state info, clears map coverage for every enum member, removes
        /// all rows and redraws the statistics from the emptied model.
        /// </summary>
        private void ClearAndReset() {
            myData.StateCcwInfos = new System.Collections.SortedList();

            foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
                usaCcwControl.SetStateCoveredBy(state, null);
            }

            lv_Permits.Items.Clear();

            RefreshStatistics();
        }

        /// <summary>
        /// Every label is rebuilt from myData; the turnaround label adds "(Days)" to the designer's
        /// placeholder text.
        /// </summary>
        private void RefreshStatistics() {
            this.l_NumberPermits.Text = string.Format("Number of Permits (Resident + Non-resident): {0} ({1} + {2})", this.myData.NumCCWPermits, this.myData.NumResidentCCWPermits, this.myData.NumNonresidentCCWPermits);
            this.l_StatesCovered.Text = string.Format("States Covered: {0}", this.myData.StatesCovered);
            this.l_LongestTurnaround.Text = string.Format("Longest Turnaround (Days): {0}", this.myData.LongestTurnaround);
            this.l_TotalCost.Text = string.Format("Total Cost: ${0}", this.myData.TotalCost);
            this.l_DatabaseDate.Text = string.Format("Database Updated: {0}", this.myData.DBModificationDate.ToString());
        }

        /// <summary>
        /// The cast with "as" yields null for a state whose CoveredStates value is missing or is
        /// not a list; null is the same value ClearAndReset passes to clear a state on the map.
        /// </summary>
        private void RefreshCoverages() {
            IList states;
            foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
                states = this.myData.CoveredStates[state] as IList;                    
                this.usaCcwControl.SetStateCoveredBy(state, states);
            }
        }

        
        /// <summary>
        /// A change to one permit can shift the preview for every other state, so all rows are
        /// recomputed, not just the one that changed.
        /// </summary>
        private void RefreshCoverageChangeCalculations() {
            StateCCWInfo sci;
            int[] cc;
            foreach(ListViewItem item in this.lv_Permits.Items) {
                sci = item.Tag as StateCCWInfo;
                cc = CalculateCoverageChanges(sci.Name);
                item.SubItems[(int)lv_Permits_Col.COVERAGE_CHANGE].Text = string.Format("{0} / {1} / {2}", cc[(int)CCW_PERMIT_TYPE.NON_RESIDENT], cc[(int)CCW_PERMIT_TYPE.RESIDENT], cc[(int)CCW_PERMIT_TYPE.NONE]);
            }
        }

        // toggles between res-only and reciprocity
        private void togglePermit(US_STATES state) {
            // don't do anything if our state doesn't have a CCW
            StateCCWInfo sci = this.myData.StateCcwInfos[state] as StateCCWInfo;
            // Unboxes the stored permit; this requires myData.Permits to hold an entry for the
            // state.
            CCW_PERMIT_TYPE currentType = (CCW_PERMIT_TYPE) this.myData.Permits[state];
            CCW_PERMIT_TYPE nextType = CCW_PERMIT_TYPE.NONE;

            // States with NO_ISSUE status never change permit, so clicks on them do nothing.
            if(sci.CCWStatus == CCW_STATUS.NO_ISSUE) return;

            // no permit? got res? get permit
            if(currentType == CCW_PERMIT_TYPE.NONE) {
                if(sci.NonResidentPermit) {
                    nextType = CCW_PERMIT_TYPE.NON_RESIDENT;
                } else {
                    nextType = CCW_PERMIT_TYPE.RESIDENT;
                }
            // reciprocity? go res
            } else if(currentType == CCW_PERMIT_TYPE.NON_RESIDENT) {
                nextType = CCW_PERMIT_TYPE.RESIDENT;
            } else {
                nextType = CCW_PERMIT_TYPE.NONE;
            }
            
            setPermit(state, nextType);
        }

        // does everything necessary to changing a permit
        private void setPermit(US_STATES state, CCW_PERMIT_TYPE permit) {
            
            // Returning early when nothing changes skips the full refresh and re-sort, which
            // matters when the menu handlers call this for many states.
            CCW_PERMIT_TYPE previousPermit = (CCW_PERMIT_TYPE) this.myData.Permits[state];

            // nothing to see here
            if(previousPermit == permit) {
                return;
            }

            this.myData.SetPermit(state, permit);

            // update list view
            ListViewItem row = getRowForState(state);
            // Only the permit cell is set here; the coverage column is rewritten by
            // RefreshCoverageChangeCalculations below.
            row.SubItems[(int)lv_Permits_Col.PERMIT_TYPE].Text = CanICarryUtils.LookupCcwPermitStatus(permit);

            // recalculate state coverages
            RefreshCoverages();
            
            // recalculate potential coverage changes
            RefreshCoverageChangeCalculations();

            RefreshStatistics();
            
            // resort the ListView to reflect the changes in the coverages
            ColumnClickEventArgs cce = new ColumnClickEventArgs(((ListViewItemComparer)lv_Permits.ListViewItemSorter).CurrentColumn);
            lv_Permits_ColumnClick(this, cce);
            lv_Permits_ColumnClick(this, cce);
        }

        // returns the listview row for a particular state
        private ListViewItem getRowForState(US_STATES state) {
            StateCCWInfo sci;
            foreach(ListViewItem row in lv_Permits.Items) {
                sci = row.Tag as StateCCWInfo;

                if(sci.Name == state) {
                    return row;
                }
            }

            return null;
        }

        #region ListView coordinate transform stuff
        // used for mapping mouse click to columns
        // takes point from MouseEventArgs and transforms it module ListView shifts
        private Point getLvPermitsPosition(Point p) {
            // Control.MousePosition is in screen coordinates; subtracting the Location of the list
            // and each parent up to the form (whose Location is on screen) makes it relative to
            // the list. Example: form at (100,100), mouse at (200,200), list at (3,16) inside
            // containers at (0,0) gives (97,84).
            Control c = lv_Permits;

            while(c != null) {
                p.Offset(-c.Location.X, -c.Location.Y);
                c = c.Parent;
            }

            // below hard-coded values are from pre-Windows Form Designer computations
            p.Offset(-5, -52);
            return p;
        }

        
        // used for mapping point to column index
        // returns -1 if not found in headers
        private int getLvPermitsColumnIndex(Point p) {
            // Adds up column widths left to right and returns the first column whose right edge
            // reaches x. With widths 97, 142, 38, 100, x = 300 passes edges 97, 239 and 277 and
            // stops at 377, giving column 3 (Permit); x = 97 still counts as column 0, and x past
            // all six columns (571) gives -1.
            int columnRightEdge = 0;
            for(int i=0; i<lv_Permits.Columns.Count; i++) {
                columnRightEdge += lv_Permits.Columns[i].Width;
                if(p.X <= columnRightEdge) {
                    return i;
                }
            }

            return -1;
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Stores the clicked column in the shared comparer and then sorts; setPermit calls this
        /// directly to re-sort after a change.
        /// </summary>
        private void lv_Permits_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e) {
            ((ListViewItemComparer)this.lv_Permits.ListViewItemSorter).CurrentColumn = e.Column;
            this.lv_Permits.Sort();
        }

        /// <summary>
        /// Reads the mouse position at handling time rather than from event arguments, so it goes
        /// through the same transform as the tooltip code.
        /// </summary>
        private void lv_Permits_Click(object sender, System.EventArgs e) {
            // figure out if they clicked on the column header we want (CCW_PERMIT_Type)
            // get position
            // adjust for toolbar and for lv_Permits location
            Point p = getLvPermitsPosition(Control.MousePosition);

            // then get box index from point
            int colIndex = getLvPermitsColumnIndex(p);

            // whatever is in this column will be toggled
            // we only consider it a "click" if it's in this part of the listview
            if(colIndex == (int)lv_Permits_Col.PERMIT_TYPE) {
                // ok, if we got this far, they clicked -on- permit type stuff
                // figure out list item index if click was on box item
                ListViewItem lvItem = this.lv_Permits.GetItemAt(p.X, p.Y);

                // A click in the Permit column below the last row hits no item.
                if(lvItem == null) {
                    return;
                }
            
                // nice.  get the data 
                StateCCWInfo sci = lvItem.Tag as StateCCWInfo;
                if(sci == null) {
                    return;
                }
                togglePermit(sci.Name);
            }
        }

        // toggles with space bar
        private void lv_Permits_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            // MultiSelect is off, so at most one row is selected and index 0 is that row.
            if(e.KeyChar == ' ') {
                if(this.lv_Permits.SelectedItems.Count == 0) {
                    return;
                }

                ListViewItem lvItem = this.lv_Permits.SelectedItems[0];

                if(lvItem == null) {
                    return;
                }

                StateCCWInfo sci = lvItem.Tag as StateCCWInfo;

                if(sci == null) {
                    return;
                }

                togglePermit(sci.Name);
            }
        }   

        /// <summary>
        /// Updates the tooltip on every move; outside the columns (index -1) no case matches and
        /// the tooltip text stays null.
        /// </summary>
        private void lv_Permits_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
            // create suitable tooltip when they mouse over certain columns
            Point p = getLvPermitsPosition(Control.MousePosition);
            int col = getLvPermitsColumnIndex(p);
            string tooltip = null;

            switch(col) {
                case (int)lv_Permits_Col.STATE:
                    tooltip = "State";
                    break;
                case (int)lv_Permits_Col.CCW_STATUS:
                    tooltip = "The state's CCW status";
                    break;
                case (int)lv_Permits_Col.NONRESIDENT_PERMIT:
                    tooltip = "Non-resident permit available?";
                    break;
                case (int)lv_Permits_Col.PERMIT_TYPE:
                    tooltip = "Your currently selected CCW permit type.\nClick to toggle.";
                    break;
                case (int)lv_Permits_Col.COVERAGE_CHANGE:
                    tooltip = "Coverage changes for different permits (non-resident / resident / none)";
                    break;
                case (int)lv_Permits_Col.INFO_UPDATED:
                    tooltip = "Last time the state information was updated in the CCW database.";
                    break;
            }

            toolTip1.SetToolTip(this.lv_Permits, tooltip);
        }


        private void m_StateList_Select_ShallIssue_Click(object sender, System.EventArgs e) {
            StateCCWInfo sci;
            foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
                sci = (StateCCWInfo)myData.StateCcwInfos[state];
                // Selecting relies on CCWStatus values being ordered. Each wider menu choice
                // lowers the threshold, so it covers the states of the narrower choices and more.
                // A state with no entry (before a database is loaded, or one the file omits) is
                // skipped.
                if(sci != null && sci.NonResidentPermit && sci.CCWStatus >= CCW_STATUS.SHALL_ISSUE) {
                    // Each call runs setPermit's full refresh and re-sort, so one menu choice
                    // repeats that work for each state whose permit changes.
                    setPermit(sci.Name, CCW_PERMIT_TYPE.NON_RESIDENT);
                }
            }        
        }

        /// <summary>
        /// A lower threshold than Shall-Issue, so this covers those states too.
        /// </summary>
        private void m_StateList_Select_Reasonable_Click(object sender, System.EventArgs e) {
            StateCCWInfo sci;
            foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
                sci = (StateCCWInfo)myData.StateCcwInfos[state];
                if(sci != null && sci.NonResidentPermit && sci.CCWStatus >= CCW_STATUS.MAY_ISSUE_REASONABLE) {
                    setPermit(sci.Name, CCW_PERMIT_TYPE.NON_RESIDENT);
                }
            }        
        }

        private void m_StateList_Select_Unreasonable_Click(object sender, System.EventArgs e) {
            StateCCWInfo sci;
            foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
                sci = (StateCCWInfo)myData.StateCcwInfos[state];
                if(sci != null && sci.NonResidentPermit && sci.CCWStatus >= CCW_STATUS.MAY_ISSUE_UNREASONABLE) {
                    setPermit(sci.Name, CCW_PERMIT_TYPE.NON_RESIDENT);
                }
            }        
        }

        /// <summary>
        /// Deselecting mirrors selecting with &lt;=: each wider choice raises the threshold. The
        /// test checks only whether a non-resident permit exists, not which permit is held, so a
        /// resident permit in a matching state is also set to NONE.
        /// </summary>
        private void m_StateList_Deselect_Unreasonable_Click(object sender, System.EventArgs e) {
            StateCCWInfo sci;
            foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
                sci = (StateCCWInfo)myData.StateCcwInfos[state];
                if(sci != null && sci.NonResidentPermit && sci.CCWStatus <= CCW_STATUS.MAY_ISSUE_UNREASONABLE) {
                    setPermit(sci.Name, CCW_PERMIT_TYPE.NONE);
                }
            }        
        }

        private void m_StateList_Deselect_Reasonable_Click(object sender, System.EventArgs e) {
            StateCCWInfo sci;
            foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
                sci = (StateCCWInfo)myData.StateCcwInfos[state];
                if(sci != null && sci.NonResidentPermit && sci.CCWStatus <= CCW_STATUS.MAY_ISSUE_REASONABLE) {
                    setPermit(sci.Name, CCW_PERMIT_TYPE.NONE);
                }
            }        
        }

        private void m_StateList_Deselect_ShallIssue_Click(object sender, System.EventArgs e) {
            StateCCWInfo sci;
            foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
                sci = (StateCCWInfo)myData.StateCcwInfos[state];
                if(sci != null && sci.NonResidentPermit && sci.CCWStatus <= CCW_STATUS.SHALL_ISSUE) {
                    setPermit(sci.Name, CCW_PERMIT_TYPE.NONE);
                }
            }        
        }

        /// <summary>
        /// Shows fixed text in a modal box owned by this form; it changes no state.
        /// </summary>
        private void m_Disclaimer_Click(object sender, EventArgs e) {
            MessageBox.Show(this, @"""Can I Carry?"" version 1.5, rel. 2006/04/14

""Can I Carry?"" is not affiliated in any way with http://packing.org, although that's where I got the data.
However, the [slightly modified] disclaimer from http://packing.org does apply:
--------------------
The information in [this application] should be considered ""as-is"" and is not guaranteed to be accurate in any way.
If you need accurate answers, hire an attorney who is licensed in the state in question.
Therefore, it is completely up to the reader to verify ALL information in [this application].
--------------------

Also, the application icon is a S&W 642, (tm) and (c) Smith & Wesson.

In short, the author is not responsible for anything, use at your own risk, etc.

For the latest version, please check http://author-blog.example",
                            "Disclaimer"
            );
        }
        #endregion


 

    }
}
