/*
 * Shows every state as a colored, bold label on a map and fills each label's tooltip from three
 * per-state tables: issuing status, the honored-permits map from the loaded data, and the list of
 * states whose permits held by the user cover it. Setting CCWData copies status and honors for
 * each state and refreshes each label. SetStateCoveredBy replaces one state's coverage list and
 * refreshes that label. RefreshState paints a label green with a covered-by list when the coverage
 * list is non-empty, otherwise red with the status and honors text.
 */
using System;
using System.Text;
using System.Collections;
using System.Drawing;

namespace Com.Sellato.Apps.CanICarry
{
	/// <summary>
	/// Summary description for UsaCcwControlLabels.
	/// </summary>
	public class UsaCcwControlLabels : DefaultUsaCcwControl
	{
		private CanICarryData myCCWData = null;
		
		private UsaMapControlLabels usaMapControlLabels1;
		// external		
		public override CanICarryData CCWData
		{
			get { return myCCWData; }
			set
			{
				myCCWData = value;

                #region set up state control
                // Assigning null keeps the labels as they were; the stored data becomes null but
                // nothing is refreshed.
                if (myCCWData == null)
                {
                    return;
                }

                StateCCWInfo sci = null;
				foreach(US_STATES s in Enum.GetValues(typeof(US_STATES)))
				{
					// Every enum value, _NONE included, must have an entry in StateCcwInfos, or
					// sci is null and the next line throws.
					sci = (myCCWData.StateCcwInfos[s] as StateCCWInfo);
					// Status must be stored before SetStateHonors, because that call refreshes the
					// label and the tooltip reads the status table.
					SetStateCCWStatus(s, sci.CCWStatus);
					IDictionary honors = myCCWData.StateHonorsPermits[s] as IDictionary;
					SetStateHonors(s, honors );
				}
                #endregion
			}
		}

		private IDictionary myStateCcwStatus = new Hashtable();
		//US_STATES state, CCW_STATUS ccwStatus as set from database file

		private IDictionary myStateCoverages = new Hashtable();
		//US_STATES state, IList list of states for which a currently held ccw applies

		private IDictionary myStateHonors = new Hashtable();
		//US_STATES state, a dictionary, where key is the state, and value is a CCW_RELATION

		private System.ComponentModel.Container components = null;

		public UsaCcwControlLabels() : base()
		{
			InitializeComponent();
			// InitGUI has to run after InitializeComponent, because it reads the map control that
			// InitializeComponent creates.
			InitGUI();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.usaMapControlLabels1 = new UsaMapControlLabels();
			this.SuspendLayout();
			// 
			// usaMapControlLabels1
			// 
			this.usaMapControlLabels1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.usaMapControlLabels1.Location = new System.Drawing.Point(0, 0);
			this.usaMapControlLabels1.Name = "usaMapControlLabels1";
			this.usaMapControlLabels1.Size = new System.Drawing.Size(296, 472);
			this.usaMapControlLabels1.TabIndex = 0;
			// 
			// UsaCcwControlLabels
			// 
			this.Controls.Add(this.usaMapControlLabels1);
			this.Name = "UsaCcwControlLabels";
			this.Size = new System.Drawing.Size(296, 472);
			this.ResumeLayout(false);

		}
		#endregion

		private void InitGUI()
		{
			foreach(US_STATES s in Enum.GetValues(typeof(US_STATES)))
			{
                // Seeding each table for every state means RefreshState never unboxes a null
                // status, and every state starts out red with no coverage.
                myStateCoverages[s] = new ArrayList();
                myStateHonors[s] = new Hashtable();
                myStateCcwStatus[s] = CCW_STATUS.NO_ISSUE;
                this.usaMapControlLabels1[s].Control.Font = new Font(usaMapControlLabels1[s].Control.Font, FontStyle.Bold);
			}
		}

		public void RefreshStates()
		{
			foreach(US_STATES s in Enum.GetValues(typeof(US_STATES)))
			{
				RefreshState(s);
			}
		}

		public void RefreshState(US_STATES state)
		{
            // it's an IList because in the future i may want to display permit type such as "states covered by non-resident permit"
            IList coveredBy = (myStateCoverages[state] as IList);
            // Null and empty lists both mean the state is not covered, so passing null to
            // SetStateCoveredBy turns the label red.
            if (coveredBy == null || coveredBy.Count == 0)
            {
                usaMapControlLabels1[state].BackColor = Color.Red;
                usaMapControlLabels1[state].ForeColor = Color.White;
                usaMapControlLabels1[state].Tooltip = string.Format("CCW Status: {0}\n\n{1}", CanICarryUtils.LookupCCWStatus((CCW_STATUS) myStateCcwStatus[state]), GetStateHonorsString(myStateHonors[state] as IDictionary));
            }
            else
            {
                usaMapControlLabels1[state].BackColor = Color.Green;
                usaMapControlLabels1[state].ForeColor = Color.White;
                usaMapControlLabels1[state].Tooltip = GetCoveragesString(coveredBy);
            }
		}

        private static string GetStateHonorsString(IDictionary honors)
        {
            // A null map can arrive here, since the CCWData setter passes each StateHonorsPermits
            // lookup through an "as" cast.
            if (honors == null || honors.Count==0)
            {
                return "Does not have CCW";
            }
            bool hasCcw = false;
            StringBuilder honorsText = new StringBuilder();
            honorsText.Append("Honors permits from: \n");
			foreach(DictionaryEntry d in honors)
			{
                US_STATES honoredState = (US_STATES) d.Key;
                CCW_RELATION relation = (CCW_RELATION) d.Value;
                // Example: TX→HONORS_ALL, FL→HONORS_RESIDENT, NY→NONE gives the header, then TX's
                // full name, then FL's full name followed by " (resident only)", with NY left out.
                // If every entry is NONE, the result is the same as for an empty map.
                if (relation != CCW_RELATION.NONE)
                {
                    hasCcw = true;
                    honorsText.Append(CanICarryUtils.LookupStateFullName(honoredState));
                    if (relation==CCW_RELATION.HONORS_RESIDENT)
                    {
                        honorsText.Append(" (resident only)");
                    }
                    honorsText.Append("\n");
                }
			}
            if (!hasCcw)
            {
                return "Does not have CCW";
            }
            return honorsText.ToString();
        }

        private static string GetCoveragesString(IList coverages)
        {
            StringBuilder coveredBy = new StringBuilder();
            coveredBy.Append("Covered by: \n");
            // Each element is cast to US_STATES, so the list must hold only enum values. An empty
            // list would give just the header, but RefreshState calls this only for non-empty
            // lists.
            foreach(US_STATES s in coverages)
            {
                coveredBy.Append(CanICarryUtils.LookupStateFullName(s) + "\n");
            }
            return coveredBy.ToString();
        }

		private void SetStateCCWStatus(US_STATES state, CCW_STATUS status)
		{
			myStateCcwStatus[state] = status;
		}

		private void SetStateHonors(US_STATES state, IDictionary honorsStatePermits)
		{
			myStateHonors[state] = honorsStatePermits;
			RefreshState(state);
		}

		public override void SetStateCoveredBy(US_STATES state, System.Collections.IList coveredByUserPermits)
		{
			myStateCoverages[state] = coveredByUserPermits;
			RefreshState(state);
		}
    }
}
