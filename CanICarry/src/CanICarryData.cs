/*
 * Holds per-state records keyed by US_STATES, the permit type the user holds from each state, and
 * tables built from them: for each state, the list of issuing states whose permits it honors, plus
 * counts, total cost and longest turnaround. Records arrive through LoadXmlFile, LoadXml,
 * LoadXmlDocument or the StateCcwInfos setter, and each of these ends in Reset, which rebuilds the
 * reciprocity and coverage tables and clears every permit. SetPermit then adds or removes one
 * permit, updating the covered lists and count step by step and recomputing statistics.
 * PreviewSetPermit uses SetPermit to measure a change without keeping it. ToXmlDocument writes the
 * records back in the shape LoadXmlDocument reads.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using Com.Sellato.Utils;

namespace Com.Sellato.Apps.CanICarry {
	public class CanICarryData {

		private IDictionary	myStateCcwInfos		= new SortedList();
		/// <summary>
		/// Assigning new records calls Reset, so every held permit is dropped and all derived
		/// tables are rebuilt. A state missing from the assigned dictionary has no record, so
		/// SetPermit refuses it.
		/// </summary>
		public IDictionary StateCcwInfos {
			get { return new ProtectedDictionary(myStateCcwInfos); }
			set { myStateCcwInfos = value; Reset(); }
		}
		
		// The modification date of the database.
		private DateTime myDBModificationDate	= DateTime.Now;
		public DateTime DBModificationDate {
			get { return myDBModificationDate; }
			set { myDBModificationDate = value; }
		}
	
		/// <summary>
		/// Permit type held per state. InitDictionaries gives every US_STATES value an entry
		/// starting at NONE, and only SetPermit and Reset change it.
		/// </summary>
		private IDictionary	myPermits		= new SortedList();
		public	IDictionary Permits			{ get { return new ProtectedDictionary(myPermits); } }
		
		/// <summary>
		/// Maps each state to the list of issuing states whose held permits it honors. A state
		/// counts as covered while its list is non-empty, and myStatesCovered counts those states.
		/// </summary>
		private IDictionary	myCoveredStates		= new SortedList();
		public	IDictionary CoveredStates		{ get { return new ProtectedDictionary(myCoveredStates); } }
		
		/// <summary>
		/// Maps an honoring state to a map from issuing state to the CCW_RELATION it grants. This
		/// is the reverse of each record's Reciprocity and is filled by RecalculateReciprocity.
		/// </summary>
		private IDictionary	myStateHonorsPermits	= new SortedList();
		public	IDictionary	StateHonorsPermits	{ get { return new ProtectedDictionary(myStateHonorsPermits); } }
		
		private int			myStatesCovered			= 0;
		public	int			StatesCovered			{ get { return myStatesCovered; } }
		
		private int			myNumCCWPermits			= 0;
		public	int			NumCCWPermits			{ get { return myNumCCWPermits; } }
		
		/// <summary>
		/// Counted from myPermits on every read, unlike NumCCWPermits, which SetPermit keeps up to
		/// date step by step.
		/// </summary>
		public	int			NumResidentCCWPermits	{
			get {
				int numResidentCCWpermits = 0;
				foreach(CCW_PERMIT_TYPE p in myPermits.Values) {
					if(p==CCW_PERMIT_TYPE.RESIDENT) {
						numResidentCCWpermits++;
					}
				} return numResidentCCWpermits;
			}
		}
		
		public	int			NumNonresidentCCWPermits	{
			get {
				int numNonresidentCCWpermits = 0;
				foreach(CCW_PERMIT_TYPE p in myPermits.Values) {
					if(p==CCW_PERMIT_TYPE.NON_RESIDENT) {
						numNonresidentCCWpermits++;
					}
				} return numNonresidentCCWpermits;
			}
		}

		private int		myTotalCost		= 0;
		public int TotalCost {
			get { return myTotalCost; }
		}
		
		private int		myLongestTurnaround		= 0;
		public int LongestTurnaround {
			get { return myLongestTurnaround; }
		}
		
////////////////////////////////////////////////////////////////////////
// Methods
////////////////////////////////////////////////////////////////////////
		public CanICarryData() {
			InitDictionaries();
		}

		/// <summary>
		/// Replaces every table with fresh ones holding an entry for every US_STATES value, so
		/// later lookups by state find a key. It also replaces the records with blank StateCCWInfo
		/// objects, so a caller that wants to keep the records must save and restore them.
		/// </summary>
		private void InitDictionaries() {
			myPermits = new SortedList();
			myStateCcwInfos	= new SortedList();
			myStateHonorsPermits = new SortedList();
			myCoveredStates = new SortedList();
			
			foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
				myPermits[state]			= CCW_PERMIT_TYPE.NONE;
				myStateCcwInfos[state]		= new StateCCWInfo();
				myStateHonorsPermits[state]	= new SortedList();
				myCoveredStates[state]		= new ArrayList();

				// Fills a full square table over all enum values, with every honoring/issuing pair
				// starting at NONE.
				foreach(US_STATES state2 in Enum.GetValues(typeof(US_STATES))) {
					((IDictionary)myStateHonorsPermits[state])[state2] = CCW_RELATION.NONE;
				}
			}
		}

		/// <summary>
		/// Returns how many states became covered (positive) or stopped being covered (negative).
		/// It returns 0 and changes nothing when the type is unchanged or the permit is refused.
		/// </summary>
		public int SetPermit(US_STATES statePermit, CCW_PERMIT_TYPE permitType) {
			StateCCWInfo myState = myStateCcwInfos[statePermit] as StateCCWInfo;
			int coveredStatesChange = 0;

			CCW_PERMIT_TYPE	oldPermitType	= CCW_PERMIT_TYPE.NONE;
			if(myPermits.Contains(statePermit)) {
				oldPermitType = (CCW_PERMIT_TYPE) myPermits[statePermit];
			}

			if(oldPermitType==permitType) {	// Nothing's changed, so do nothing!
				return coveredStatesChange;
			}

			// A non-resident permit is refused for a state that does not issue one. Any permit is
			// refused for a state that issues none, or that the loaded database omits.
			if(myState == null || myState.CCWStatus == CCW_STATUS.NO_ISSUE || 
			   (permitType == CCW_PERMIT_TYPE.NON_RESIDENT && !myState.NonResidentPermit)) {
				return coveredStatesChange;
			}

			// Uncover the states the permit previously covered
			if(oldPermitType != CCW_PERMIT_TYPE.NONE) {
				myPermits[statePermit] = CCW_PERMIT_TYPE.NONE;
					myNumCCWPermits--;
				
				// Each entry names a state and the relation it grants this issuer's permits.
				// RecalculateCoverage already lists an unrestricted issuing state as its own
				// honorer, so that state is skipped here and below to keep that entry in place.
				foreach(DictionaryEntry entry in myState.Reciprocity) {
					US_STATES state		= (US_STATES)		entry.Key;
					CCW_RELATION relation = (CCW_RELATION)	entry.Value;
	
					// Hack: permit holder's issuing state is a special case
					if(state==myState.Name && myState.CCWStatus==CCW_STATUS.UNRESTRICTED)
						continue;
	
					IList honorers = myCoveredStates[state] as IList;
	
					// The count falls only when the last honorer leaves. If two held permits are
					// honored in the same state, dropping one keeps that state covered and adds
					// nothing to the change.
					if(relation > CCW_RELATION.NONE && honorers.Contains(statePermit)) {
						honorers.Remove(statePermit);
						if(honorers.Count == 0) {
							coveredStatesChange--;
						}
					}
				}
			}
	
			// Cover the new states
			if(permitType != CCW_PERMIT_TYPE.NONE) {
				myPermits[statePermit] = permitType;
					myNumCCWPermits++;
					
				foreach(DictionaryEntry entry in myState.Reciprocity) {
					US_STATES state		= (US_STATES)		entry.Key;
					CCW_RELATION relation = (CCW_RELATION)	entry.Value;

					IList honorers = myCoveredStates[state] as IList;
	
					// Hack: permit holder's issuing state is a special case
					if(state==myState.Name && myState.CCWStatus==CCW_STATUS.UNRESTRICTED)
						continue;
	
					// A relation above NONE other than HONORS_ALL honors only resident permits, so
					// a non-resident permit adds nothing there. The count rises only when a list
					// goes from empty to one entry.
					if(relation > CCW_RELATION.NONE) {
						if(relation == CCW_RELATION.HONORS_ALL ||
						   permitType == CCW_PERMIT_TYPE.RESIDENT) {
							if(honorers.Count == 0) {
								coveredStatesChange++;
							}
							honorers.Add(statePermit);
						}
					}
				}
			}
			// myStatesCovered is a running total on top of the base that RecalculateCoverage set.
			myStatesCovered += coveredStatesChange;
			
			RecalculateStatistics();

			return coveredStatesChange;
		}
		
		/// <summary>
		/// Applies the change, reads the difference in myStatesCovered, then sets the saved type
		/// back, so tables and statistics end as before. A refused change previews as 0.
		/// </summary>
		public int PreviewSetPermit(US_STATES statePermit, CCW_PERMIT_TYPE permitType) {
			int savedStatesCovered = myStatesCovered;
			CCW_PERMIT_TYPE savedPermitType = (CCW_PERMIT_TYPE) myPermits[statePermit];

			SetPermit(statePermit, permitType);
			int newStatesCovered = myStatesCovered - savedStatesCovered;
			SetPermit(statePermit, savedPermitType);
			
			return newStatesCovered;
		}

		/// <summary>
		/// Order matters. RecalculateReciprocity calls InitDictionaries, which replaces the covered
		/// lists and permits, so coverage is rebuilt after it and statistics last. At the end every
		/// permit is NONE and the counter is zero.
		/// </summary>
		public void Reset() {
			foreach(IList honorers in myCoveredStates.Values) {
				honorers.Clear();
			}
			
			RecalculateReciprocity();
			RecalculateCoverage();
			RecalculateStatistics();
			
			myNumCCWPermits = 0;
			foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
				myPermits[state] = CCW_PERMIT_TYPE.NONE;
			}
		}
		
		public void RecalculateReciprocity() {
			// InitDictionaries replaces the records with blank ones, so the current records are
			// kept aside and put back before the reverse map is built.
			IDictionary originalStateCcwInfos = myStateCcwInfos;
			
			InitDictionaries();
			
			myStateCcwInfos = originalStateCcwInfos;
			
			foreach(US_STATES state in Enum.GetValues(typeof(US_STATES))) {
				StateCCWInfo stateCCWInfo = myStateCcwInfos[state] as StateCCWInfo;
				
				// A state with no record or no Reciprocity leaves NONE in the table for its
				// permits.
				if(stateCCWInfo!=null && stateCCWInfo.Reciprocity != null) {
					foreach(DictionaryEntry entry in stateCCWInfo.Reciprocity) {
						US_STATES honoringState = (US_STATES) entry.Key;
						CCW_RELATION ccwRelation = (CCW_RELATION) entry.Value;
						
						IDictionary map = myStateHonorsPermits[honoringState] as IDictionary;
						
						// The record's Reciprocity says which states honor its permits. This line
						// stores each relation under the honoring state, keyed by the record's own
						// Name.
						map[stateCCWInfo.Name] = ccwRelation;
					}
				}
			}
		}
		
		public void RecalculateCoverage() {
			// Sets a new base count. Every unrestricted state is listed as its own honorer, so it
			// counts as covered with no permits held.
			myStatesCovered = 0;
			foreach(IList honorers in myCoveredStates.Values) {
				honorers.Clear();
			}
			foreach(US_STATES stateName in Enum.GetValues(typeof(US_STATES))) {
				StateCCWInfo stateCCWInfo = myStateCcwInfos[stateName] as StateCCWInfo;

				if(stateCCWInfo!=null && stateCCWInfo.Name != US_STATES._NONE) {
					if(stateCCWInfo.CCWStatus == CCW_STATUS.UNRESTRICTED) {
						IList honorers = myCoveredStates[stateCCWInfo.Name] as IList;
						
						honorers.Add(stateCCWInfo.Name);	// hack
						// The state is counted only when this is the first entry in its list.
						if(honorers.Count == 1) {
							myStatesCovered++;
						}
					}
				}
			}
			foreach(US_STATES stateName in Enum.GetValues(typeof(US_STATES))) {
				CCW_PERMIT_TYPE permitType = (CCW_PERMIT_TYPE) myPermits[stateName];
				SetPermit(stateName, permitType);
			}
		}
		
		/// <summary>
		/// Only held permits count: each adds its resident or non-resident cost, and the longest
		/// turnaround is the maximum. Example: a resident permit costing 50 with turnaround 30,
		/// plus a non-resident one costing 100 with turnaround 60, gives TotalCost 150 and
		/// LongestTurnaround 60.
		/// </summary>
		public void RecalculateStatistics() {
			myLongestTurnaround = 0;
			myTotalCost = 0;
			
			foreach(DictionaryEntry entry in myPermits) {
				US_STATES			permitState = (US_STATES) entry.Key;
				CCW_PERMIT_TYPE	permitType = (CCW_PERMIT_TYPE) entry.Value;
				
				if(permitType > CCW_PERMIT_TYPE.NONE) {
					StateCCWInfo stateCCWInfo = myStateCcwInfos[permitState] as StateCCWInfo;
					
					if(stateCCWInfo.TurnaroundTime > myLongestTurnaround) {
						myLongestTurnaround = stateCCWInfo.TurnaroundTime;
					}
					myTotalCost += (permitType == CCW_PERMIT_TYPE.RESIDENT) ?
						stateCCWInfo.ResidentCost : stateCCWInfo.NonResidentCost;
				}
			}
		}
		
		public void LoadXmlFile(string xmlFilename) {
			FileInfo fi = new FileInfo(xmlFilename);

			// A missing file raises an Exception whose message is built from
			// TEXT.ERRORS.FILENOTFOUND_FORMAT.
			if(!fi.Exists) {
				throw new Exception(String.Format(TEXT.ERRORS.FILENOTFOUND_FORMAT, xmlFilename));

			} else {
				XmlDocument xmlDocument = new XmlDocument();
				// With no resolver, the document does not fetch external resources such as DTDs it
				// references.
				xmlDocument.XmlResolver = null;
				
				xmlDocument.Load(xmlFilename);

				LoadXmlDocument(xmlDocument);
			}
		}
		
		public void LoadXml(string xmlStr) {
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
				
			xmlDocument.LoadXml(xmlStr);

			LoadXmlDocument(xmlDocument);
		}
		
		/// <summary>
		/// Only top-level nodes are examined. Any of them with a modified attribute sets
		/// DBModificationDate. The first StateCCWInfos element supplies the records, one per child,
		/// keyed by Name, so a later child with the same Name replaces an earlier one. Assigning
		/// through StateCcwInfos then runs Reset.
		/// </summary>
		public void LoadXmlDocument(XmlDocument xd) {
			IDictionary stateCcwInfos = new Hashtable();

			foreach(XmlNode xmlNode in xd.ChildNodes) {
				if(StringUtils.NotNullOrEmpty(XmlUtils.GetXmlNodeAttribute(xmlNode, "modified"))) {
					// Parsed with the invariant culture, as ToXmlDocument writes it, so a file
					// loads the same under any culture.
					DBModificationDate = DateTime.Parse(XmlUtils.GetXmlNodeAttribute(xmlNode, "modified"), CultureInfo.InvariantCulture);
				}
				// The date check runs before this test, so the StateCCWInfos element's own
				// modified attribute is read before the loop stops at it.
				if(xmlNode.LocalName == "StateCCWInfos") {

					foreach(XmlNode stateCCWInfoXmlNode in xmlNode.ChildNodes) {
						StateCCWInfo ccwInfo = new StateCCWInfo(stateCCWInfoXmlNode);
						
						stateCcwInfos[ccwInfo.Name] = ccwInfo;
					}
					break;
				}
			}
			StateCcwInfos = stateCcwInfos;
		}
		
		public XmlDocument ToXmlDocument() {
			XmlDocument xd = new XmlDocument();
			
			// Add the StateCCWInfos element and its attributes

			XmlNode xn = xd.CreateElement("StateCCWInfos"); xd.AppendChild(xn);
			// Writes the date with the invariant culture to match the parse in LoadXmlDocument.
			XmlUtils.SetXmlNodeAttribute(xn, "modified", DBModificationDate.ToString(CultureInfo.InvariantCulture));

			// Add the StateCCWInfo elements in the StateCCWInfos element

			foreach(StateCCWInfo stateCCWInfo in myStateCcwInfos.Values) {
				// Children follow the enumeration order of the current record dictionary.
				xn.AppendChild(stateCCWInfo.ToXmlNode(xd));
			}

			return xd;
		}

		/// <summary>
		/// Produces three bracketed, comma-separated lists of full state names, then the counters,
		/// e.g. "My Resident Permits: [A, B]". firstTime suppresses the separator before the first
		/// name, and an empty set prints as "[]".
		/// </summary>
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			
			sb.Append("My Resident Permits: [");
				bool firstTime = true;
				foreach(DictionaryEntry entry in myPermits) {
					US_STATES			state		= (US_STATES)			entry.Key;
					CCW_PERMIT_TYPE	permitType	= (CCW_PERMIT_TYPE)	entry.Value;
					if(permitType == CCW_PERMIT_TYPE.RESIDENT) {
						if(!firstTime) {
							sb.Append(", ");
						}
						firstTime = false;
						sb.Append(CanICarryUtils.LookupStateFullName(state));
					}
				}
				sb.Append("]\n");

			sb.Append("My Non-Resident Permits: [");
				firstTime = true;
				foreach(DictionaryEntry entry in myPermits) {
					US_STATES			state		= (US_STATES)			entry.Key;
					CCW_PERMIT_TYPE	permitType	= (CCW_PERMIT_TYPE)	entry.Value;
					if(permitType == CCW_PERMIT_TYPE.NON_RESIDENT) {
						if(!firstTime) {
							sb.Append(", ");
						}
						firstTime = false;
						sb.Append(CanICarryUtils.LookupStateFullName(state));
					}
				} 
				sb.Append("]\n");

			sb.Append("My Covered States: [");
				firstTime = true;
				// A state is listed when its honorer list is non-empty, which includes
				// unrestricted states listed as their own honorer.
				foreach(DictionaryEntry entry in myCoveredStates) {
					US_STATES	coveredState	= (US_STATES)	entry.Key;
					IList		honorers		= entry.Value as IList;
						if(honorers!=null && honorers.Count>0) {
						if(!firstTime) {
							sb.Append(", ");
						}
						firstTime = false;
						sb.Append(CanICarryUtils.LookupStateFullName(coveredState));
					}
				}
				sb.Append("]\n");
			
			// These figures come from stored fields, so they reflect the last SetPermit or Reset.
			sb.AppendFormat("Number of Permits: {0}\n", myNumCCWPermits);
			sb.AppendFormat("Number of Covered States: {0}\n", myStatesCovered);
			sb.AppendFormat("Longest Turnaround Time: {0}\n", myLongestTurnaround);
			sb.AppendFormat("Total Cost: ${0}", myTotalCost);
			
			return sb.ToString();
		}
		
	}
}
