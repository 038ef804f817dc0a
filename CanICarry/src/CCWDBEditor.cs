/*
 * Loads a CCW database file into a CanICarryData, lets the user edit one state's record at a time,
 * and writes the whole database back to the same file. OpenFile fills the state list. Selecting a
 * state copies its record into the state box. Set Selected States only relabels rows of the
 * relations list, and Apply validates the three numbers and copies every control back into the
 * in-memory record. Save stamps the database date and writes the XML. myData and myFilename are
 * shared by every handler and set only by a successful load, which is also what enables Save.
 */
using System;
using System.Windows.Forms;

using Com.Sellato.Utils;

namespace Com.Sellato.Apps.CanICarry {
    /// <summary>
    /// The CCW Database Editor: edits each state's rules in a CCW database file and writes the
    /// file back in the form CanICarryData reads.
    /// </summary>
    public class CCWDBEditor : System.Windows.Forms.Form {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem m_File;
        private System.Windows.Forms.MenuItem m_File_Open;
        private System.Windows.Forms.MenuItem m_File_Save;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem m_File_Exit;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ListBox lb_States;
        private System.Windows.Forms.GroupBox box_State;
        private System.Windows.Forms.Label l_CCWStatus;
        private System.Windows.Forms.ComboBox cb_CCWStatus;
        private System.Windows.Forms.Label l_ResidentCost;
        private System.Windows.Forms.TextBox tb_ResidentCost;
        private System.Windows.Forms.CheckBox cb_NonResidentPermit;
        private System.Windows.Forms.Label l_NonResidentCost;
        private System.Windows.Forms.TextBox tb_NonResidentCost;
        private System.Windows.Forms.Label l_TurnaroundTime;
        private System.Windows.Forms.TextBox tb_TurnaroundTime;
        private System.Windows.Forms.Label l_Relations;
        /// <summary>
        /// Each row carries its US_STATES value in Tag, and Apply uses that as the reciprocity key,
        /// so the shown state name is never parsed back.
        /// </summary>
        private System.Windows.Forms.ListView lv_Relations;
        private System.Windows.Forms.ColumnHeader lv_Relations_Col_State;
        private System.Windows.Forms.ColumnHeader lv_Relations_Col_Relation;
        private System.Windows.Forms.ComboBox cb_Relation;
        private System.Windows.Forms.Button b_SetRelation;
        private System.Windows.Forms.Button b_Apply;

        /// <summary>
        /// Both stay null until OpenFile succeeds and are always replaced together, so Save writes
        /// the data to the file it was read from.
        /// </summary>
        private CanICarryData myData = null;
        private string myFilename = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public CCWDBEditor() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Opens the file at once; if loading fails, the message is shown and the editor stays
        /// empty with Save disabled.
        /// </summary>
        public CCWDBEditor(string xmlFilename) : this() {
            OpenFile(xmlFilename);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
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
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.m_File = new System.Windows.Forms.MenuItem();
            this.m_File_Open = new System.Windows.Forms.MenuItem();
            this.m_File_Save = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.m_File_Exit = new System.Windows.Forms.MenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.lb_States = new System.Windows.Forms.ListBox();
            this.box_State = new System.Windows.Forms.GroupBox();
            this.l_CCWStatus = new System.Windows.Forms.Label();
            this.cb_CCWStatus = new System.Windows.Forms.ComboBox();
            this.l_ResidentCost = new System.Windows.Forms.Label();
            this.tb_ResidentCost = new System.Windows.Forms.TextBox();
            this.cb_NonResidentPermit = new System.Windows.Forms.CheckBox();
            this.l_NonResidentCost = new System.Windows.Forms.Label();
            this.tb_NonResidentCost = new System.Windows.Forms.TextBox();
            this.l_TurnaroundTime = new System.Windows.Forms.Label();
            this.tb_TurnaroundTime = new System.Windows.Forms.TextBox();
            this.l_Relations = new System.Windows.Forms.Label();
            this.lv_Relations = new System.Windows.Forms.ListView();
            this.lv_Relations_Col_State = new System.Windows.Forms.ColumnHeader();
            this.lv_Relations_Col_Relation = new System.Windows.Forms.ColumnHeader();
            this.cb_Relation = new System.Windows.Forms.ComboBox();
            this.b_SetRelation = new System.Windows.Forms.Button();
            this.b_Apply = new System.Windows.Forms.Button();
            this.box_State.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_File});
            // 
            // m_File
            // 
            this.m_File.Index = 0;
            this.m_File.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_File_Open,
            this.m_File_Save,
            this.menuItem1,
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
            // m_File_Save
            // 
            this.m_File_Save.Enabled = false;
            this.m_File_Save.Index = 1;
            this.m_File_Save.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.m_File_Save.Text = "&Save CCW Database";
            this.m_File_Save.Click += new System.EventHandler(this.m_File_Save_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 2;
            this.menuItem1.Text = "-";
            // 
            // m_File_Exit
            // 
            this.m_File_Exit.Index = 3;
            this.m_File_Exit.Text = "E&xit";
            this.m_File_Exit.Click += new System.EventHandler(this.m_File_Exit_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "XML Documents|*.xml";
            // 
            // lb_States
            // 
            this.lb_States.Dock = System.Windows.Forms.DockStyle.Left;
            this.lb_States.Location = new System.Drawing.Point(0, 0);
            this.lb_States.Name = "lb_States";
            this.lb_States.Size = new System.Drawing.Size(150, 450);
            this.lb_States.TabIndex = 0;
            this.lb_States.SelectedIndexChanged += new System.EventHandler(this.lb_States_SelectedIndexChanged);
            // 
            // box_State
            // 
            this.box_State.Controls.Add(this.l_CCWStatus);
            this.box_State.Controls.Add(this.cb_CCWStatus);
            this.box_State.Controls.Add(this.l_ResidentCost);
            this.box_State.Controls.Add(this.tb_ResidentCost);
            this.box_State.Controls.Add(this.cb_NonResidentPermit);
            this.box_State.Controls.Add(this.l_NonResidentCost);
            this.box_State.Controls.Add(this.tb_NonResidentCost);
            this.box_State.Controls.Add(this.l_TurnaroundTime);
            this.box_State.Controls.Add(this.tb_TurnaroundTime);
            this.box_State.Controls.Add(this.l_Relations);
            this.box_State.Controls.Add(this.lv_Relations);
            this.box_State.Controls.Add(this.cb_Relation);
            this.box_State.Controls.Add(this.b_SetRelation);
            this.box_State.Controls.Add(this.b_Apply);
            this.box_State.Dock = System.Windows.Forms.DockStyle.Fill;
            this.box_State.Enabled = false;
            this.box_State.Location = new System.Drawing.Point(150, 0);
            this.box_State.Name = "box_State";
            this.box_State.Size = new System.Drawing.Size(470, 450);
            this.box_State.TabIndex = 1;
            this.box_State.TabStop = false;
            this.box_State.Text = "State";
            // 
            // l_CCWStatus
            // 
            this.l_CCWStatus.Location = new System.Drawing.Point(8, 20);
            this.l_CCWStatus.Name = "l_CCWStatus";
            this.l_CCWStatus.Size = new System.Drawing.Size(140, 21);
            this.l_CCWStatus.Text = "CCW Status:";
            // 
            // cb_CCWStatus
            // 
            this.cb_CCWStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_CCWStatus.Items.AddRange(new object[] {
            TEXT.CCW_STATUS.NO_ISSUE,
            TEXT.CCW_STATUS.MAY_ISSUE_UNREASONABLE,
            TEXT.CCW_STATUS.MAY_ISSUE_REASONABLE,
            TEXT.CCW_STATUS.SHALL_ISSUE,
            TEXT.CCW_STATUS.UNRESTRICTED});
            this.cb_CCWStatus.Location = new System.Drawing.Point(150, 18);
            this.cb_CCWStatus.Name = "cb_CCWStatus";
            this.cb_CCWStatus.Size = new System.Drawing.Size(180, 21);
            this.cb_CCWStatus.TabIndex = 0;
            // 
            // l_ResidentCost
            // 
            this.l_ResidentCost.Location = new System.Drawing.Point(8, 48);
            this.l_ResidentCost.Name = "l_ResidentCost";
            this.l_ResidentCost.Size = new System.Drawing.Size(140, 21);
            this.l_ResidentCost.Text = "Resident Cost ($):";
            // 
            // tb_ResidentCost
            // 
            this.tb_ResidentCost.Location = new System.Drawing.Point(150, 46);
            this.tb_ResidentCost.Name = "tb_ResidentCost";
            this.tb_ResidentCost.Size = new System.Drawing.Size(80, 20);
            this.tb_ResidentCost.TabIndex = 1;
            // 
            // cb_NonResidentPermit
            // 
            this.cb_NonResidentPermit.Location = new System.Drawing.Point(8, 74);
            this.cb_NonResidentPermit.Name = "cb_NonResidentPermit";
            this.cb_NonResidentPermit.Size = new System.Drawing.Size(200, 21);
            this.cb_NonResidentPermit.TabIndex = 2;
            this.cb_NonResidentPermit.Text = "Issues Non-resident Permits";
            // 
            // l_NonResidentCost
            // 
            this.l_NonResidentCost.Location = new System.Drawing.Point(8, 102);
            this.l_NonResidentCost.Name = "l_NonResidentCost";
            this.l_NonResidentCost.Size = new System.Drawing.Size(140, 21);
            this.l_NonResidentCost.Text = "Non-resident Cost ($):";
            // 
            // tb_NonResidentCost
            // 
            this.tb_NonResidentCost.Location = new System.Drawing.Point(150, 100);
            this.tb_NonResidentCost.Name = "tb_NonResidentCost";
            this.tb_NonResidentCost.Size = new System.Drawing.Size(80, 20);
            this.tb_NonResidentCost.TabIndex = 3;
            // 
            // l_TurnaroundTime
            // 
            this.l_TurnaroundTime.Location = new System.Drawing.Point(8, 130);
            this.l_TurnaroundTime.Name = "l_TurnaroundTime";
            this.l_TurnaroundTime.Size = new System.Drawing.Size(140, 21);
            this.l_TurnaroundTime.Text = "Turnaround (Days):";
            // 
            // tb_TurnaroundTime
            // 
            this.tb_TurnaroundTime.Location = new System.Drawing.Point(150, 128);
            this.tb_TurnaroundTime.Name = "tb_TurnaroundTime";
            this.tb_TurnaroundTime.Size = new System.Drawing.Size(80, 20);
            this.tb_TurnaroundTime.TabIndex = 4;
            // 
            // l_Relations
            // 
            this.l_Relations.Location = new System.Drawing.Point(8, 158);
            this.l_Relations.Name = "l_Relations";
            this.l_Relations.Size = new System.Drawing.Size(450, 18);
            this.l_Relations.Text = "How each state honors permits issued by this state:";
            // 
            // lv_Relations
            // 
            this.lv_Relations.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lv_Relations_Col_State,
            this.lv_Relations_Col_Relation});
            this.lv_Relations.FullRowSelect = true;
            this.lv_Relations.GridLines = true;
            this.lv_Relations.HideSelection = false;
            this.lv_Relations.Location = new System.Drawing.Point(8, 178);
            this.lv_Relations.Name = "lv_Relations";
            this.lv_Relations.Size = new System.Drawing.Size(300, 262);
            this.lv_Relations.TabIndex = 5;
            this.lv_Relations.View = System.Windows.Forms.View.Details;
            // 
            // lv_Relations_Col_State
            // 
            this.lv_Relations_Col_State.Text = "State";
            this.lv_Relations_Col_State.Width = 150;
            // 
            // lv_Relations_Col_Relation
            // 
            this.lv_Relations_Col_Relation.Text = "Relation";
            this.lv_Relations_Col_Relation.Width = 125;
            // 
            // cb_Relation
            // 
            this.cb_Relation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Relation.Items.AddRange(new object[] {
            TEXT.CCW_RELATION.NONE,
            TEXT.CCW_RELATION.HONORS_RESIDENT,
            TEXT.CCW_RELATION.HONORS_ALL});
            this.cb_Relation.Location = new System.Drawing.Point(316, 178);
            this.cb_Relation.Name = "cb_Relation";
            this.cb_Relation.Size = new System.Drawing.Size(140, 21);
            this.cb_Relation.TabIndex = 6;
            // 
            // b_SetRelation
            // 
            this.b_SetRelation.Location = new System.Drawing.Point(316, 206);
            this.b_SetRelation.Name = "b_SetRelation";
            this.b_SetRelation.Size = new System.Drawing.Size(140, 23);
            this.b_SetRelation.TabIndex = 7;
            this.b_SetRelation.Text = "Set Selected States";
            this.b_SetRelation.Click += new System.EventHandler(this.b_SetRelation_Click);
            // 
            // b_Apply
            // 
            this.b_Apply.Location = new System.Drawing.Point(316, 417);
            this.b_Apply.Name = "b_Apply";
            this.b_Apply.Size = new System.Drawing.Size(140, 23);
            this.b_Apply.TabIndex = 8;
            this.b_Apply.Text = "Apply";
            this.b_Apply.Click += new System.EventHandler(this.b_Apply_Click);
            // 
            // CCWDBEditor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(620, 450);
            this.Controls.Add(this.box_State);
            this.Controls.Add(this.lb_States);
            this.Menu = this.mainMenu1;
            this.Name = "CCWDBEditor";
            this.Text = "Can I Carry? CCW Database Editor";
            this.box_State.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Loads into a local object first, so myData and myFilename change only after LoadXmlFile
        /// returns without throwing.
        /// </summary>
        private void OpenFile(string xmlFilename) {
            try {
                CanICarryData data = new CanICarryData();
                data.LoadXmlFile(xmlFilename);
                myData = data;
                myFilename = xmlFilename;
            } catch(Exception ex) {
                // The editor stays open with whatever it held before.
                MessageBox.Show(string.Format("Error loading \"{0}\":\n{1}", xmlFilename, ex.Message));
                return;
            }

            this.Text = "Can I Carry? CCW Database Editor - " + xmlFilename;
            this.m_File_Save.Enabled = true;
            // The state box stays off until a state is picked in the refilled list, because Apply
            // reads SelectedState and that needs a selection in the newly loaded data.
            this.box_State.Enabled = false;
            this.lb_States.Items.Clear();
            foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
                // _NONE is an enum member, not a real state, so it gets no row.
                if(state == US_STATES._NONE) continue;

                this.lb_States.Items.Add(CanICarryUtils.LookupStateFullName(state));
            }
        }

        /// <summary>
        /// Turns the selected display name back through LookupStateFullName and uses the result as
        /// the key into StateCcwInfos. It needs myData loaded and a state selected, and `as` gives
        /// null when the stored value is not a StateCCWInfo.
        /// </summary>
        private StateCCWInfo SelectedState {
            get { return myData.StateCcwInfos[CanICarryUtils.LookupStateFullName((string) lb_States.SelectedItem)] as StateCCWInfo; }
        }

        /// <summary>
        /// Gives an empty string for a whole number of zero or more, else a line naming the field.
        /// </summary>
        private static string CheckNumber(Label label, TextBox textBox) {
            // Trims before validating, so surrounding spaces are accepted, but the message quotes
            // the text as typed. For the turnaround field holding -5, it yields Turnaround (Days):
            // "-5" is not a whole number. followed by a newline; the colon comes from the label
            // text.
            StringUtils.STRING_VALIDATION[] failed = StringUtils.ValidateString(textBox.Text.Trim(), StringUtils.STRING_VALIDATION.NOT_EMPTY, StringUtils.STRING_VALIDATION.POSITIVE_INTEGER);
            return failed.Length == 0 ? "" : string.Format("{0} \"{1}\" is not a whole number.\n", label.Text, textBox.Text);
        }

        #region Event handlers
        private void m_File_Open_Click(object sender, System.EventArgs e) {
            if(openFileDialog1.ShowDialog(this) == DialogResult.OK) {
                OpenFile(openFileDialog1.FileName);
            }
        }

        private void m_File_Save_Click(object sender, System.EventArgs e) {
            // Only values already stored by Apply are written, and edits still sitting in the
            // state box are lost. The stamp is set before ToXmlDocument so the written file
            // carries it.
            myData.DBModificationDate = DateTime.Now;
            XmlUtils.WriteXml(myData.ToXmlDocument(), myFilename);
        }

        private void m_File_Exit_Click(object sender, System.EventArgs e) {
            Close();
        }

        private void lb_States_SelectedIndexChanged(object sender, System.EventArgs e) {
            this.box_State.Enabled = lb_States.SelectedItem != null;
            if(lb_States.SelectedItem == null) return;

            // Every control is overwritten from the stored record, so switching states drops any
            // edits that were not applied.
            StateCCWInfo sci = SelectedState;
            this.box_State.Text = (string) lb_States.SelectedItem;
            // LookupCCWStatus turns the enum into display text so that SelectedItem can match one
            // of the items the drop-down list was filled with.
            this.cb_CCWStatus.SelectedItem = CanICarryUtils.LookupCCWStatus(sci.CCWStatus);
            this.tb_ResidentCost.Text = sci.ResidentCost.ToString();
            this.cb_NonResidentPermit.Checked = sci.NonResidentPermit;
            this.tb_NonResidentCost.Text = sci.NonResidentCost.ToString();
            this.tb_TurnaroundTime.Text = sci.TurnaroundTime.ToString();

            // An entry Y under this state says how Y honours permits issued by this state.
            this.lv_Relations.Items.Clear();
            foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
                if(state == US_STATES._NONE) continue;

                // A state with no reciprocity entry shows as none; Apply keeps that rule by
                // removing the entry rather than storing NONE.
                CCW_RELATION relation = sci.Reciprocity.Contains(state) ? (CCW_RELATION) sci.Reciprocity[state] : CCW_RELATION.NONE;
                ListViewItem item = new ListViewItem(CanICarryUtils.LookupStateFullName(state));
                item.SubItems.Add(CanICarryUtils.LookupCCWRelation(relation));
                item.Tag = state;
                this.lv_Relations.Items.Add(item);
            }
        }

        private void b_SetRelation_Click(object sender, System.EventArgs e) {
            // Changes only the text of the selected rows; nothing reaches the data until Apply
            // reads these texts back.
            if(cb_Relation.SelectedItem == null) return;

            foreach(ListViewItem item in lv_Relations.SelectedItems) {
                item.SubItems[1].Text = (string) cb_Relation.SelectedItem;
            }
        }

        private void b_Apply_Click(object sender, System.EventArgs e) {
            // All three fields are checked before any is reported, so one message lists every bad
            // field. For example, 99 for resident cost and -5 for turnaround give only the
            // turnaround line.
            string errors = CheckNumber(l_ResidentCost, tb_ResidentCost) + CheckNumber(l_NonResidentCost, tb_NonResidentCost) + CheckNumber(l_TurnaroundTime, tb_TurnaroundTime);
            if(errors.Length > 0) {
                // Nothing is stored while any number is wrong.
                MessageBox.Show(this, errors, "Invalid entry");
                return;
            }

            StateCCWInfo sci = SelectedState;
            sci.CCWStatus = CanICarryUtils.LookupCCWStatus((string) cb_CCWStatus.SelectedItem);
            sci.ResidentCost = int.Parse(tb_ResidentCost.Text.Trim());
            sci.NonResidentPermit = cb_NonResidentPermit.Checked;
            sci.NonResidentCost = int.Parse(tb_NonResidentCost.Text.Trim());
            sci.TurnaroundTime = int.Parse(tb_TurnaroundTime.Text.Trim());
            foreach(ListViewItem item in lv_Relations.Items) {
                CCW_RELATION relation = CanICarryUtils.LookupCCWRelation(item.SubItems[1].Text);
                if(relation == CCW_RELATION.NONE) {
                    sci.Reciprocity.Remove(item.Tag);
                } else {
                    sci.Reciprocity[item.Tag] = relation;
                }
            }
            // The record is stamped only when the apply goes through, and a rejected apply leaves
            // it untouched. Changes stay in memory until Save.
            sci.LastUpdated = DateTime.Now;
        }
        #endregion
    }
}
