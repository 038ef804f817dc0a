/*
 * A Windows Forms user control that lays out one right-aligned Label per state, D.C. and territory
 * inside a group box, and builds a UsaStateControlLabel wrapper around each label. The constructor
 * must run InitializeComponent before InitGUI, because InitGUI walks the US_STATES enum and
 * fetches the label for each value through getStateLabel. InitGUI stores the wrappers in
 * myStateControls, where the indexer looks them up, and subscribes to each wrapper's Click and
 * ToolTipModified events. Clicks are passed on to the host as StateClick with the wrapper as
 * sender. Tooltip changes are applied to the wrapper's control through the one shared toolTip1.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using System.Collections;
using System.ComponentModel;

namespace Com.Sellato.Apps.CanICarry {
	/// <summary>
	/// Shows every state, D.C. and territory as a labelled entry in a single group box. Each entry
	/// is wrapped in a UsaStateControlLabel, and this panel passes the wrappers' clicks on to the
	/// host through StateClick.
	/// </summary>
	public class UsaMapControlLabels : System.Windows.Forms.UserControl, IUsaMapControl {
		/// <summary>
		/// Parent of every state label. It is docked to the top and is sized 296 by 472, the same
		/// as the control, so the labels' locations are relative to this box and not to the
		/// control.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox2;
		/// <summary>
		/// Puerto Rico and the Virgin Islands sit on their own row at y = 448, in the second and
		/// third columns. Row 424 is left empty below the last state rows at y = 400.
		/// </summary>
		private System.Windows.Forms.Label l_State_VI;
		private System.Windows.Forms.Label l_State_PR;
		private System.Windows.Forms.Label l_State_KS;
		private System.Windows.Forms.Label l_State_NY;
		private System.Windows.Forms.Label l_State_KY;
		private System.Windows.Forms.Label l_State_WY;
		private System.Windows.Forms.Label l_State_WV;
		private System.Windows.Forms.Label l_State_WI;
		private System.Windows.Forms.Label l_State_WA;
		private System.Windows.Forms.Label l_State_VT;
		private System.Windows.Forms.Label l_State_VA;
		private System.Windows.Forms.Label l_State_UT;
		private System.Windows.Forms.Label l_State_TX;
		private System.Windows.Forms.Label l_State_TN;
		private System.Windows.Forms.Label l_State_SD;
		private System.Windows.Forms.Label l_State_SC;
		private System.Windows.Forms.Label l_State_RI;
		private System.Windows.Forms.Label l_State_PA;
		private System.Windows.Forms.Label l_State_OR;
		private System.Windows.Forms.Label l_State_OK;
		private System.Windows.Forms.Label l_State_OH;
		private System.Windows.Forms.Label l_State_NV;
		private System.Windows.Forms.Label l_State_NM;
		private System.Windows.Forms.Label l_State_NJ;
		private System.Windows.Forms.Label l_State_NH;
		private System.Windows.Forms.Label l_State_NE;
		private System.Windows.Forms.Label l_State_ND;
		private System.Windows.Forms.Label l_State_NC;
		private System.Windows.Forms.Label l_State_MT;
		private System.Windows.Forms.Label l_State_MS;
		private System.Windows.Forms.Label l_State_MO;
		private System.Windows.Forms.Label l_State_MN;
		private System.Windows.Forms.Label l_State_MI;
		private System.Windows.Forms.Label l_State_ME;
		private System.Windows.Forms.Label l_State_MD;
		private System.Windows.Forms.Label l_State_MA;
		private System.Windows.Forms.Label l_State_LA;
		private System.Windows.Forms.Label l_State_IN;
		private System.Windows.Forms.Label l_State_IL;
		private System.Windows.Forms.Label l_State_IA;
		private System.Windows.Forms.Label l_State_HI;
		private System.Windows.Forms.Label l_State_GA;
		private System.Windows.Forms.Label l_State_FL;
		private System.Windows.Forms.Label l_State_DE;
		private System.Windows.Forms.Label l_State_DC;
		private System.Windows.Forms.Label l_State_CT;
		private System.Windows.Forms.Label l_State_CO;
		private System.Windows.Forms.Label l_State_CA;
		private System.Windows.Forms.Label l_State_AZ;
		private System.Windows.Forms.Label l_State_AR;
		private System.Windows.Forms.Label l_State_AL;
		private System.Windows.Forms.Label l_State_AK;
		/// <summary>
		/// Declared last, but placed in the first column at y = 328, between Iowa (304) and
		/// Illinois (352). That keeps the first column in code order: as the 14th entry (index 13)
		/// it gets 16 + 13 × 24 = 328.
		/// </summary>
		private System.Windows.Forms.Label l_State_ID;
		/// <summary>
		/// Holds one UsaStateControlLabel per US_STATES value, keyed by the enum value. It is
		/// filled once in InitGUI and never changed afterwards.
		/// </summary>
		private IDictionary myStateControls = new Hashtable();
		/// <summary>
		/// Created with the components container, which disposes it. It waits 500 ms before showing
		/// a tip, hides it after 5000 ms, and waits 100 ms when moving between labels.
		/// </summary>
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Container that owns the non-control components, here only toolTip1. Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		public UsaMapControlLabels() {
			InitializeComponent();
			// Must run after InitializeComponent, because getStateLabel hands out the label
			// fields, which are still null before the designer code creates them.
			InitGUI();
		}
		
		protected override void Dispose( bool disposing ) {
			// components owns toolTip1, so disposing it here also releases the tooltip. The labels
			// are disposed through the control tree by base.Dispose.
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Creates and positions the labels inside layout suspension, so the group box and control
		/// lay out once at the end. Any label added or renamed here also needs a matching field and
		/// a case in getStateLabel before InitGUI can attach a wrapper to it.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.l_State_VI = new System.Windows.Forms.Label();
			this.l_State_PR = new System.Windows.Forms.Label();
			this.l_State_KS = new System.Windows.Forms.Label();
			this.l_State_NY = new System.Windows.Forms.Label();
			this.l_State_KY = new System.Windows.Forms.Label();
			this.l_State_WY = new System.Windows.Forms.Label();
			this.l_State_WV = new System.Windows.Forms.Label();
			this.l_State_WI = new System.Windows.Forms.Label();
			this.l_State_WA = new System.Windows.Forms.Label();
			this.l_State_VT = new System.Windows.Forms.Label();
			this.l_State_VA = new System.Windows.Forms.Label();
			this.l_State_UT = new System.Windows.Forms.Label();
			this.l_State_TX = new System.Windows.Forms.Label();
			this.l_State_TN = new System.Windows.Forms.Label();
			this.l_State_SD = new System.Windows.Forms.Label();
			this.l_State_SC = new System.Windows.Forms.Label();
			this.l_State_RI = new System.Windows.Forms.Label();
			this.l_State_PA = new System.Windows.Forms.Label();
			this.l_State_OR = new System.Windows.Forms.Label();
			this.l_State_OK = new System.Windows.Forms.Label();
			this.l_State_OH = new System.Windows.Forms.Label();
			this.l_State_NV = new System.Windows.Forms.Label();
			this.l_State_NM = new System.Windows.Forms.Label();
			this.l_State_NJ = new System.Windows.Forms.Label();
			this.l_State_NH = new System.Windows.Forms.Label();
			this.l_State_NE = new System.Windows.Forms.Label();
			this.l_State_ND = new System.Windows.Forms.Label();
			this.l_State_NC = new System.Windows.Forms.Label();
			this.l_State_MT = new System.Windows.Forms.Label();
			this.l_State_MS = new System.Windows.Forms.Label();
			this.l_State_MO = new System.Windows.Forms.Label();
			this.l_State_MN = new System.Windows.Forms.Label();
			this.l_State_MI = new System.Windows.Forms.Label();
			this.l_State_ME = new System.Windows.Forms.Label();
			this.l_State_MD = new System.Windows.Forms.Label();
			this.l_State_MA = new System.Windows.Forms.Label();
			this.l_State_LA = new System.Windows.Forms.Label();
			this.l_State_IN = new System.Windows.Forms.Label();
			this.l_State_IL = new System.Windows.Forms.Label();
			this.l_State_IA = new System.Windows.Forms.Label();
			this.l_State_HI = new System.Windows.Forms.Label();
			this.l_State_GA = new System.Windows.Forms.Label();
			this.l_State_FL = new System.Windows.Forms.Label();
			this.l_State_DE = new System.Windows.Forms.Label();
			this.l_State_DC = new System.Windows.Forms.Label();
			this.l_State_CT = new System.Windows.Forms.Label();
			this.l_State_CO = new System.Windows.Forms.Label();
			this.l_State_CA = new System.Windows.Forms.Label();
			this.l_State_AZ = new System.Windows.Forms.Label();
			this.l_State_AR = new System.Windows.Forms.Label();
			this.l_State_AL = new System.Windows.Forms.Label();
			this.l_State_AK = new System.Windows.Forms.Label();
			this.l_State_ID = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.l_State_VI);
			this.groupBox2.Controls.Add(this.l_State_PR);
			this.groupBox2.Controls.Add(this.l_State_KS);
			this.groupBox2.Controls.Add(this.l_State_NY);
			this.groupBox2.Controls.Add(this.l_State_KY);
			this.groupBox2.Controls.Add(this.l_State_WY);
			this.groupBox2.Controls.Add(this.l_State_WV);
			this.groupBox2.Controls.Add(this.l_State_WI);
			this.groupBox2.Controls.Add(this.l_State_WA);
			this.groupBox2.Controls.Add(this.l_State_VT);
			this.groupBox2.Controls.Add(this.l_State_VA);
			this.groupBox2.Controls.Add(this.l_State_UT);
			this.groupBox2.Controls.Add(this.l_State_TX);
			this.groupBox2.Controls.Add(this.l_State_TN);
			this.groupBox2.Controls.Add(this.l_State_SD);
			this.groupBox2.Controls.Add(this.l_State_SC);
			this.groupBox2.Controls.Add(this.l_State_RI);
			this.groupBox2.Controls.Add(this.l_State_PA);
			this.groupBox2.Controls.Add(this.l_State_OR);
			this.groupBox2.Controls.Add(this.l_State_OK);
			this.groupBox2.Controls.Add(this.l_State_OH);
			this.groupBox2.Controls.Add(this.l_State_NV);
			this.groupBox2.Controls.Add(this.l_State_NM);
			this.groupBox2.Controls.Add(this.l_State_NJ);
			this.groupBox2.Controls.Add(this.l_State_NH);
			this.groupBox2.Controls.Add(this.l_State_NE);
			this.groupBox2.Controls.Add(this.l_State_ND);
			this.groupBox2.Controls.Add(this.l_State_NC);
			this.groupBox2.Controls.Add(this.l_State_MT);
			this.groupBox2.Controls.Add(this.l_State_MS);
			this.groupBox2.Controls.Add(this.l_State_MO);
			this.groupBox2.Controls.Add(this.l_State_MN);
			this.groupBox2.Controls.Add(this.l_State_MI);
			this.groupBox2.Controls.Add(this.l_State_ME);
			this.groupBox2.Controls.Add(this.l_State_MD);
			this.groupBox2.Controls.Add(this.l_State_MA);
			this.groupBox2.Controls.Add(this.l_State_LA);
			this.groupBox2.Controls.Add(this.l_State_IN);
			this.groupBox2.Controls.Add(this.l_State_IL);
			this.groupBox2.Controls.Add(this.l_State_IA);
			this.groupBox2.Controls.Add(this.l_State_HI);
			this.groupBox2.Controls.Add(this.l_State_GA);
			this.groupBox2.Controls.Add(this.l_State_FL);
			this.groupBox2.Controls.Add(this.l_State_DE);
			this.groupBox2.Controls.Add(this.l_State_DC);
			this.groupBox2.Controls.Add(this.l_State_CT);
			this.groupBox2.Controls.Add(this.l_State_CO);
			this.groupBox2.Controls.Add(this.l_State_CA);
			this.groupBox2.Controls.Add(this.l_State_AZ);
			this.groupBox2.Controls.Add(this.l_State_AR);
			this.groupBox2.Controls.Add(this.l_State_AL);
			this.groupBox2.Controls.Add(this.l_State_AK);
			this.groupBox2.Controls.Add(this.l_State_ID);
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox2.Location = new System.Drawing.Point(0, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(296, 472);
			this.groupBox2.TabIndex = 6;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "United States";
			// 
			// l_State_VI
			// 
			this.l_State_VI.Location = new System.Drawing.Point(200, 448);
			this.l_State_VI.Name = "l_State_VI";
			this.l_State_VI.Size = new System.Drawing.Size(96, 23);
			this.l_State_VI.TabIndex = 105;
			this.l_State_VI.Text = "Virgin Islands";
			this.l_State_VI.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_PR
			// 
			this.l_State_PR.Location = new System.Drawing.Point(104, 448);
			this.l_State_PR.Name = "l_State_PR";
			this.l_State_PR.Size = new System.Drawing.Size(96, 23);
			this.l_State_PR.TabIndex = 103;
			this.l_State_PR.Text = "Puerto Rico";
			this.l_State_PR.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_KS
			// 
			this.l_State_KS.Location = new System.Drawing.Point(8, 400);
			this.l_State_KS.Name = "l_State_KS";
			this.l_State_KS.Size = new System.Drawing.Size(96, 23);
			this.l_State_KS.TabIndex = 101;
			this.l_State_KS.Text = "Kansas";
			this.l_State_KS.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_NY
			// 
			this.l_State_NY.Location = new System.Drawing.Point(200, 16);
			this.l_State_NY.Name = "l_State_NY";
			this.l_State_NY.Size = new System.Drawing.Size(96, 23);
			this.l_State_NY.TabIndex = 99;
			this.l_State_NY.Text = "New York";
			this.l_State_NY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_KY
			// 
			this.l_State_KY.Location = new System.Drawing.Point(104, 16);
			this.l_State_KY.Name = "l_State_KY";
			this.l_State_KY.Size = new System.Drawing.Size(96, 23);
			this.l_State_KY.TabIndex = 97;
			this.l_State_KY.Text = "Kentucky";
			this.l_State_KY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_WY
			// 
			this.l_State_WY.Location = new System.Drawing.Point(200, 400);
			this.l_State_WY.Name = "l_State_WY";
			this.l_State_WY.Size = new System.Drawing.Size(96, 23);
			this.l_State_WY.TabIndex = 95;
			this.l_State_WY.Text = "Wyoming";
			this.l_State_WY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_WV
			// 
			this.l_State_WV.Location = new System.Drawing.Point(200, 376);
			this.l_State_WV.Name = "l_State_WV";
			this.l_State_WV.Size = new System.Drawing.Size(96, 23);
			this.l_State_WV.TabIndex = 93;
			this.l_State_WV.Text = "West Virginia";
			this.l_State_WV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_WI
			// 
			this.l_State_WI.Location = new System.Drawing.Point(200, 352);
			this.l_State_WI.Name = "l_State_WI";
			this.l_State_WI.Size = new System.Drawing.Size(96, 23);
			this.l_State_WI.TabIndex = 91;
			this.l_State_WI.Text = "Wisconsin";
			this.l_State_WI.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_WA
			// 
			this.l_State_WA.Location = new System.Drawing.Point(200, 328);
			this.l_State_WA.Name = "l_State_WA";
			this.l_State_WA.Size = new System.Drawing.Size(96, 23);
			this.l_State_WA.TabIndex = 89;
			this.l_State_WA.Text = "Washington";
			this.l_State_WA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_VT
			// 
			this.l_State_VT.Location = new System.Drawing.Point(200, 304);
			this.l_State_VT.Name = "l_State_VT";
			this.l_State_VT.Size = new System.Drawing.Size(96, 23);
			this.l_State_VT.TabIndex = 87;
			this.l_State_VT.Text = "Vermont";
			this.l_State_VT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_VA
			// 
			this.l_State_VA.Location = new System.Drawing.Point(200, 280);
			this.l_State_VA.Name = "l_State_VA";
			this.l_State_VA.Size = new System.Drawing.Size(96, 23);
			this.l_State_VA.TabIndex = 85;
			this.l_State_VA.Text = "Virginia";
			this.l_State_VA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_UT
			// 
			this.l_State_UT.Location = new System.Drawing.Point(200, 256);
			this.l_State_UT.Name = "l_State_UT";
			this.l_State_UT.Size = new System.Drawing.Size(96, 23);
			this.l_State_UT.TabIndex = 83;
			this.l_State_UT.Text = "Utah";
			this.l_State_UT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_TX
			// 
			this.l_State_TX.Location = new System.Drawing.Point(200, 232);
			this.l_State_TX.Name = "l_State_TX";
			this.l_State_TX.Size = new System.Drawing.Size(96, 23);
			this.l_State_TX.TabIndex = 81;
			this.l_State_TX.Text = "Texas";
			this.l_State_TX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_TN
			// 
			this.l_State_TN.Location = new System.Drawing.Point(200, 208);
			this.l_State_TN.Name = "l_State_TN";
			this.l_State_TN.Size = new System.Drawing.Size(96, 23);
			this.l_State_TN.TabIndex = 79;
			this.l_State_TN.Text = "Tennessee";
			this.l_State_TN.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_SD
			// 
			this.l_State_SD.Location = new System.Drawing.Point(200, 184);
			this.l_State_SD.Name = "l_State_SD";
			this.l_State_SD.Size = new System.Drawing.Size(96, 23);
			this.l_State_SD.TabIndex = 77;
			this.l_State_SD.Text = "South Dakota";
			this.l_State_SD.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_SC
			// 
			this.l_State_SC.Location = new System.Drawing.Point(200, 160);
			this.l_State_SC.Name = "l_State_SC";
			this.l_State_SC.Size = new System.Drawing.Size(96, 23);
			this.l_State_SC.TabIndex = 75;
			this.l_State_SC.Text = "South Carolina";
			this.l_State_SC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_RI
			// 
			this.l_State_RI.Location = new System.Drawing.Point(200, 136);
			this.l_State_RI.Name = "l_State_RI";
			this.l_State_RI.Size = new System.Drawing.Size(96, 23);
			this.l_State_RI.TabIndex = 73;
			this.l_State_RI.Text = "Rhode Island";
			this.l_State_RI.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_PA
			// 
			this.l_State_PA.Location = new System.Drawing.Point(200, 112);
			this.l_State_PA.Name = "l_State_PA";
			this.l_State_PA.Size = new System.Drawing.Size(96, 23);
			this.l_State_PA.TabIndex = 71;
			this.l_State_PA.Text = "Pennsylvania";
			this.l_State_PA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_OR
			// 
			this.l_State_OR.Location = new System.Drawing.Point(200, 88);
			this.l_State_OR.Name = "l_State_OR";
			this.l_State_OR.Size = new System.Drawing.Size(96, 23);
			this.l_State_OR.TabIndex = 69;
			this.l_State_OR.Text = "Oregon";
			this.l_State_OR.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_OK
			// 
			this.l_State_OK.Location = new System.Drawing.Point(200, 64);
			this.l_State_OK.Name = "l_State_OK";
			this.l_State_OK.Size = new System.Drawing.Size(96, 23);
			this.l_State_OK.TabIndex = 67;
			this.l_State_OK.Text = "Oklahoma";
			this.l_State_OK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_OH
			// 
			this.l_State_OH.Location = new System.Drawing.Point(200, 40);
			this.l_State_OH.Name = "l_State_OH";
			this.l_State_OH.Size = new System.Drawing.Size(96, 23);
			this.l_State_OH.TabIndex = 65;
			this.l_State_OH.Text = "Ohio";
			this.l_State_OH.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_NV
			// 
			this.l_State_NV.Location = new System.Drawing.Point(104, 400);
			this.l_State_NV.Name = "l_State_NV";
			this.l_State_NV.Size = new System.Drawing.Size(96, 23);
			this.l_State_NV.TabIndex = 63;
			this.l_State_NV.Text = "Nevada";
			this.l_State_NV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_NM
			// 
			this.l_State_NM.Location = new System.Drawing.Point(104, 376);
			this.l_State_NM.Name = "l_State_NM";
			this.l_State_NM.Size = new System.Drawing.Size(96, 23);
			this.l_State_NM.TabIndex = 61;
			this.l_State_NM.Text = "New Mexico";
			this.l_State_NM.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_NJ
			// 
			this.l_State_NJ.Location = new System.Drawing.Point(104, 352);
			this.l_State_NJ.Name = "l_State_NJ";
			this.l_State_NJ.Size = new System.Drawing.Size(96, 23);
			this.l_State_NJ.TabIndex = 59;
			this.l_State_NJ.Text = "New Jersey";
			this.l_State_NJ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_NH
			// 
			this.l_State_NH.Location = new System.Drawing.Point(104, 328);
			this.l_State_NH.Name = "l_State_NH";
			this.l_State_NH.Size = new System.Drawing.Size(96, 23);
			this.l_State_NH.TabIndex = 57;
			this.l_State_NH.Text = "New Hampshire";
			this.l_State_NH.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_NE
			// 
			this.l_State_NE.Location = new System.Drawing.Point(104, 304);
			this.l_State_NE.Name = "l_State_NE";
			this.l_State_NE.Size = new System.Drawing.Size(96, 23);
			this.l_State_NE.TabIndex = 55;
			this.l_State_NE.Text = "Nebraska";
			this.l_State_NE.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_ND
			// 
			this.l_State_ND.Location = new System.Drawing.Point(104, 280);
			this.l_State_ND.Name = "l_State_ND";
			this.l_State_ND.Size = new System.Drawing.Size(96, 23);
			this.l_State_ND.TabIndex = 53;
			this.l_State_ND.Text = "North Dakota";
			this.l_State_ND.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_NC
			// 
			this.l_State_NC.Location = new System.Drawing.Point(104, 256);
			this.l_State_NC.Name = "l_State_NC";
			this.l_State_NC.Size = new System.Drawing.Size(96, 23);
			this.l_State_NC.TabIndex = 51;
			this.l_State_NC.Text = "North Carolina";
			this.l_State_NC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_MT
			// 
			this.l_State_MT.Location = new System.Drawing.Point(104, 232);
			this.l_State_MT.Name = "l_State_MT";
			this.l_State_MT.Size = new System.Drawing.Size(96, 23);
			this.l_State_MT.TabIndex = 49;
			this.l_State_MT.Text = "Montana";
			this.l_State_MT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_MS
			// 
			this.l_State_MS.Location = new System.Drawing.Point(104, 208);
			this.l_State_MS.Name = "l_State_MS";
			this.l_State_MS.Size = new System.Drawing.Size(96, 23);
			this.l_State_MS.TabIndex = 47;
			this.l_State_MS.Text = "Mississippi";
			this.l_State_MS.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_MO
			// 
			this.l_State_MO.Location = new System.Drawing.Point(104, 184);
			this.l_State_MO.Name = "l_State_MO";
			this.l_State_MO.Size = new System.Drawing.Size(96, 23);
			this.l_State_MO.TabIndex = 45;
			this.l_State_MO.Text = "Missouri";
			this.l_State_MO.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_MN
			// 
			this.l_State_MN.Location = new System.Drawing.Point(104, 160);
			this.l_State_MN.Name = "l_State_MN";
			this.l_State_MN.Size = new System.Drawing.Size(96, 23);
			this.l_State_MN.TabIndex = 43;
			this.l_State_MN.Text = "Minnesota";
			this.l_State_MN.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_MI
			// 
			this.l_State_MI.Location = new System.Drawing.Point(104, 136);
			this.l_State_MI.Name = "l_State_MI";
			this.l_State_MI.Size = new System.Drawing.Size(96, 23);
			this.l_State_MI.TabIndex = 41;
			this.l_State_MI.Text = "Michigan";
			this.l_State_MI.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_ME
			// 
			this.l_State_ME.Location = new System.Drawing.Point(104, 112);
			this.l_State_ME.Name = "l_State_ME";
			this.l_State_ME.Size = new System.Drawing.Size(96, 23);
			this.l_State_ME.TabIndex = 39;
			this.l_State_ME.Text = "Maine";
			this.l_State_ME.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_MD
			// 
			this.l_State_MD.Location = new System.Drawing.Point(104, 88);
			this.l_State_MD.Name = "l_State_MD";
			this.l_State_MD.Size = new System.Drawing.Size(96, 23);
			this.l_State_MD.TabIndex = 37;
			this.l_State_MD.Text = "Maryland";
			this.l_State_MD.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_MA
			// 
			this.l_State_MA.Location = new System.Drawing.Point(104, 64);
			this.l_State_MA.Name = "l_State_MA";
			this.l_State_MA.Size = new System.Drawing.Size(96, 23);
			this.l_State_MA.TabIndex = 35;
			this.l_State_MA.Text = "Massachusetts";
			this.l_State_MA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_LA
			// 
			this.l_State_LA.Location = new System.Drawing.Point(104, 40);
			this.l_State_LA.Name = "l_State_LA";
			this.l_State_LA.Size = new System.Drawing.Size(96, 23);
			this.l_State_LA.TabIndex = 33;
			this.l_State_LA.Text = "Louisiana";
			this.l_State_LA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_IN
			// 
			this.l_State_IN.Location = new System.Drawing.Point(8, 376);
			this.l_State_IN.Name = "l_State_IN";
			this.l_State_IN.Size = new System.Drawing.Size(96, 23);
			this.l_State_IN.TabIndex = 31;
			this.l_State_IN.Text = "Indiana";
			this.l_State_IN.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_IL
			// 
			this.l_State_IL.Location = new System.Drawing.Point(8, 352);
			this.l_State_IL.Name = "l_State_IL";
			this.l_State_IL.Size = new System.Drawing.Size(96, 23);
			this.l_State_IL.TabIndex = 29;
			this.l_State_IL.Text = "Illinois";
			this.l_State_IL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_IA
			// 
			this.l_State_IA.Location = new System.Drawing.Point(8, 304);
			this.l_State_IA.Name = "l_State_IA";
			this.l_State_IA.Size = new System.Drawing.Size(96, 23);
			this.l_State_IA.TabIndex = 27;
			this.l_State_IA.Text = "Iowa";
			this.l_State_IA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_HI
			// 
			this.l_State_HI.Location = new System.Drawing.Point(8, 280);
			this.l_State_HI.Name = "l_State_HI";
			this.l_State_HI.Size = new System.Drawing.Size(96, 23);
			this.l_State_HI.TabIndex = 23;
			this.l_State_HI.Text = "Hawaii";
			this.l_State_HI.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_GA
			// 
			this.l_State_GA.Location = new System.Drawing.Point(8, 256);
			this.l_State_GA.Name = "l_State_GA";
			this.l_State_GA.Size = new System.Drawing.Size(96, 23);
			this.l_State_GA.TabIndex = 21;
			this.l_State_GA.Text = "Georgia";
			this.l_State_GA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_FL
			// 
			this.l_State_FL.Location = new System.Drawing.Point(8, 232);
			this.l_State_FL.Name = "l_State_FL";
			this.l_State_FL.Size = new System.Drawing.Size(96, 23);
			this.l_State_FL.TabIndex = 19;
			this.l_State_FL.Text = "Florida";
			this.l_State_FL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_DE
			// 
			this.l_State_DE.Location = new System.Drawing.Point(8, 208);
			this.l_State_DE.Name = "l_State_DE";
			this.l_State_DE.Size = new System.Drawing.Size(96, 23);
			this.l_State_DE.TabIndex = 17;
			this.l_State_DE.Text = "Delaware";
			this.l_State_DE.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_DC
			// 
			this.l_State_DC.Location = new System.Drawing.Point(8, 184);
			this.l_State_DC.Name = "l_State_DC";
			this.l_State_DC.Size = new System.Drawing.Size(96, 23);
			this.l_State_DC.TabIndex = 15;
			this.l_State_DC.Text = "Washington D.C.";
			this.l_State_DC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_CT
			// 
			this.l_State_CT.Location = new System.Drawing.Point(8, 160);
			this.l_State_CT.Name = "l_State_CT";
			this.l_State_CT.Size = new System.Drawing.Size(96, 23);
			this.l_State_CT.TabIndex = 13;
			this.l_State_CT.Text = "Connecticut";
			this.l_State_CT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_CO
			// 
			this.l_State_CO.Location = new System.Drawing.Point(8, 136);
			this.l_State_CO.Name = "l_State_CO";
			this.l_State_CO.Size = new System.Drawing.Size(96, 23);
			this.l_State_CO.TabIndex = 11;
			this.l_State_CO.Text = "Colorado";
			this.l_State_CO.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_CA
			// 
			this.l_State_CA.Location = new System.Drawing.Point(8, 112);
			this.l_State_CA.Name = "l_State_CA";
			this.l_State_CA.Size = new System.Drawing.Size(96, 23);
			this.l_State_CA.TabIndex = 9;
			this.l_State_CA.Text = "California";
			this.l_State_CA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_AZ
			// 
			this.l_State_AZ.Location = new System.Drawing.Point(8, 88);
			this.l_State_AZ.Name = "l_State_AZ";
			this.l_State_AZ.Size = new System.Drawing.Size(96, 23);
			this.l_State_AZ.TabIndex = 7;
			this.l_State_AZ.Text = "Arizona";
			this.l_State_AZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_AR
			// 
			this.l_State_AR.Location = new System.Drawing.Point(8, 64);
			this.l_State_AR.Name = "l_State_AR";
			this.l_State_AR.Size = new System.Drawing.Size(96, 23);
			this.l_State_AR.TabIndex = 5;
			this.l_State_AR.Text = "Arkansas";
			this.l_State_AR.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_AL
			// 
			this.l_State_AL.Location = new System.Drawing.Point(8, 40);
			this.l_State_AL.Name = "l_State_AL";
			this.l_State_AL.Size = new System.Drawing.Size(96, 23);
			this.l_State_AL.TabIndex = 3;
			this.l_State_AL.Text = "Alabama";
			this.l_State_AL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_AK
			// 
			this.l_State_AK.Location = new System.Drawing.Point(8, 16);
			this.l_State_AK.Name = "l_State_AK";
			this.l_State_AK.Size = new System.Drawing.Size(96, 23);
			this.l_State_AK.TabIndex = 1;
			this.l_State_AK.Text = "Alaska";
			this.l_State_AK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// l_State_ID
			// 
			this.l_State_ID.Location = new System.Drawing.Point(8, 328);
			this.l_State_ID.Name = "l_State_ID";
			this.l_State_ID.Size = new System.Drawing.Size(96, 23);
			this.l_State_ID.TabIndex = 25;
			this.l_State_ID.Text = "Idaho";
			this.l_State_ID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// toolTip1
			// 
			this.toolTip1.AutoPopDelay = 5000;
			this.toolTip1.InitialDelay = 500;
			this.toolTip1.ReshowDelay = 100;
			// 
			// UsaMapControlLabels
			// 
			this.Controls.Add(this.groupBox2);
			this.Name = "UsaMapControlLabels";
			this.Size = new System.Drawing.Size(296, 472);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Labels
		
		/// <summary>
		/// Maps each state to its designer-created label. The designer lays them out in three
		/// columns of 96 pixels at x = 8, 104 and 200, with rows 24 pixels apart starting at y =
		/// 16.
		/// </summary>
		private System.Windows.Forms.Label getStateLabel(US_STATES state) {
			
			// For each listed value this returns the same designer field on every call. InitGUI
			// calls it once per enum value, so each wrapper keeps the label it was given at
			// construction.
			switch(state) {
				case US_STATES.AK : return l_State_AK;
				case US_STATES.AL : return l_State_AL;
				case US_STATES.AR : return l_State_AR;
				case US_STATES.AZ : return l_State_AZ;
				case US_STATES.CA : return l_State_CA;
				case US_STATES.CO : return l_State_CO;
				case US_STATES.CT : return l_State_CT;
				case US_STATES.DC : return l_State_DC;
				case US_STATES.DE : return l_State_DE;
				case US_STATES.FL : return l_State_FL;
				case US_STATES.GA : return l_State_GA;
				case US_STATES.HI : return l_State_HI;
				case US_STATES.IA : return l_State_IA;
				case US_STATES.ID : return l_State_ID;
				case US_STATES.IL : return l_State_IL;
				case US_STATES.IN : return l_State_IN;
				case US_STATES.KS : return l_State_KS;
				case US_STATES.KY : return l_State_KY;
				case US_STATES.LA : return l_State_LA;
				case US_STATES.MA : return l_State_MA;
				case US_STATES.MD : return l_State_MD;
				case US_STATES.ME : return l_State_ME;
				case US_STATES.MI : return l_State_MI;
				case US_STATES.MN : return l_State_MN;
				case US_STATES.MO : return l_State_MO;
				case US_STATES.MS : return l_State_MS;
				case US_STATES.MT : return l_State_MT;
				case US_STATES.NC : return l_State_NC;
				case US_STATES.ND : return l_State_ND;
				case US_STATES.NE : return l_State_NE;
				case US_STATES.NH : return l_State_NH;
				case US_STATES.NJ : return l_State_NJ;
				case US_STATES.NM : return l_State_NM;
				case US_STATES.NV : return l_State_NV;
				case US_STATES.NY : return l_State_NY; 
				case US_STATES.OH : return l_State_OH;
				case US_STATES.OK : return l_State_OK;
				case US_STATES.OR : return l_State_OR;
				case US_STATES.PA : return l_State_PA;
				case US_STATES.RI : return l_State_RI;
				case US_STATES.SC : return l_State_SC;
				case US_STATES.SD : return l_State_SD;
				case US_STATES.TN : return l_State_TN;
				case US_STATES.TX : return l_State_TX;
				case US_STATES.UT : return l_State_UT;
				case US_STATES.VA : return l_State_VA;
				case US_STATES.VT : return l_State_VT;
				case US_STATES.WA : return l_State_WA;
				case US_STATES.WI : return l_State_WI;
				case US_STATES.WV : return l_State_WV;
				case US_STATES.WY : return l_State_WY;
				case US_STATES.PR : return l_State_PR;
				case US_STATES.VI : return l_State_VI;
				// Enum values with no case here get a fresh Label that is never added to any
				// container, so their wrapper exists but cannot be seen or clicked, and any
				// tooltip set on it is never shown.
				default : return new System.Windows.Forms.Label();
			}
		}

		#endregion

		#region Custom GUI code
		
		// Gets the state identified by the parameter. This method will not retrieve the
		// Label instance for the state, but will instead retrieve the class UsaStateControlLabel
		// which is an abstraction layer around the Label.
		public IUsaStateControl this[US_STATES state] {
			// Read-only: the dictionary is filled in InitGUI and has no public setter, so the set
			// of wrappers stays fixed for the life of the control.
			get {
				// Hashtable returns null for a missing key, so callers get null rather than an
				// exception for a state with no wrapper.
				return myStateControls[state] as IUsaStateControl;
			}
		}
		
		// Init the GUI.
		private void InitGUI() {
		    
		    // One variable reused across loop iterations. Each new wrapper is kept alive by the
		    // dictionary and by its event subscriptions, not by this variable.
		    UsaStateControlLabel usaCtrl;

		    // Every value of US_STATES gets a wrapper, so a value added to the enum also needs a
		    // Label field, a designer entry and a case in getStateLabel to show up on the panel.
		    foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
		    	// The wrapper receives the state together with its label, so later events can
		    	// report the state without a reverse lookup from control to state.
		    	usaCtrl = new UsaStateControlLabel(state, getStateLabel(state));
		    	// Assigning through the Hashtable indexer rather than Add means a repeated enum
		    	// value replaces the earlier wrapper instead of throwing. The replaced wrapper
		    	// stays subscribed to the handlers below.
		    	myStateControls[state] = usaCtrl;
		    	
		    	// The wrappers' events are routed back through this panel, so the host only has to
		    	// subscribe to StateClick and never to the individual states.
		    	usaCtrl.Click += new StateClickEventHandler(UsaStateControlLabel_Click);
		    	// Tooltip text is set on the wrapper and reaches the screen only through this
		    	// subscription, because toolTip1 belongs to this panel and not to the wrappers.
		    	usaCtrl.ToolTipModified += new TooltipModifiedEventHandler(UsaStateControlLabel_OnToolTipModified);
		    }
		}

		// EventHandleres for sub components.
		private void UsaStateControlLabel_Click(IUsaStateControl sender) {
			// raise event
			if(StateClick != null) {
				// The sender is the state wrapper rather than the Label, so handlers can read the
				// state without mapping controls back to states.
				StateClick(sender);
			}
		}

		/// <summary>
		/// Works only if sender.Control is the label actually shown in groupBox2. For a value
		/// handled by the default case in getStateLabel, the control is an unparented Label, so the
		/// call succeeds but nothing becomes visible.
		/// </summary>
		private void UsaStateControlLabel_OnToolTipModified(IUsaStateControl sender, String newToolTip) {
			// The tooltip is attached to the wrapper's underlying control, so the one shared
			// ToolTip serves every state. Setting it again for the same control replaces the
			// earlier text.
			this.toolTip1.SetToolTip(sender.Control, newToolTip);
		}

		#endregion

		#region Public Events

		// StateClick event is raised when a user clicks on an instance of UsaStateControl contained WITHIN usaCtrl.
		public event StateClickEventHandler StateClick;
	    
	    #endregion
	}
	
	
}
