using System;
using System.Collections;

using Com.Sellato.Utils;

namespace Com.Sellato.Apps.CanICarry
{
    /// <summary>
    /// Summary description for StateCCWDatabase.
    /// </summary>
    public class StateCCWDatabase
    {
        /// <summary>
        /// Returns null for a state that was never set, since the cast uses as.
        /// </summary>
        public StateCCWInfo this[US_STATES state]
        {
            get
            {
                return myStateCCWInfos[state] as StateCCWInfo;
            }

            set
            {
                myStateCCWInfos[state] = value;
            }
        }

        /// <summary>
        /// Key is the enum name, case-insensitive, such as "tx". Throws for full names like "New
        /// York".
        /// </summary>
        public StateCCWInfo this[string stateStr]
        {
            get
            {
                US_STATES statekey = (US_STATES) Enum.Parse(typeof(US_STATES), stateStr, true);
                return myStateCCWInfos[statekey] as StateCCWInfo;
            }

            set
            {
                US_STATES statekey = (US_STATES) Enum.Parse(typeof(US_STATES), stateStr, true);
                myStateCCWInfos[statekey] = value;
            }
        }

        protected IDictionary myStateCCWInfos = new Hashtable();

		public StateCCWDatabase()
		{
		}
    }
}
