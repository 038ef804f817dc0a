/*
 * Defines the permit-type, reciprocity-relation and issuance-status enums, plus a static helper
 * class that converts those values and US_STATES to and from text. Enum-name text goes through
 * case-insensitive Enum.Parse, which throws on bad input. Display text is matched by exact switch
 * cases that fall back to a default value instead of throwing. The full-name, status and relation
 * string parsers accept exactly the texts their enum overloads return, so those values round-trip
 * through display text. Enum-name text and display text are not interchangeable. No state is held,
 * and the class cannot be instantiated.
 */
using System;

namespace Com.Sellato.Apps.CanICarry
{
    /// <summary>
    /// Numeric values are fixed, so an enum stored as a number keeps its meaning; Enum.Parse also
    /// accepts the name in any case.
    /// </summary>
    public enum CCW_PERMIT_TYPE
    {
        /// <summary>
        /// Zero is the default for any unassigned CCW_PERMIT_TYPE field or array slot, so data that
        /// was never set reads as NONE.
        /// </summary>
        NONE = 0,
        NON_RESIDENT = 1,
        RESIDENT = 2
    }

    /// <summary>
    /// The LookupCCWRelation overloads show these values as "None", "Honors Resident" and "Honors
    /// All" and parse them back from those texts. NONE is 0, so a default-initialised value and any
    /// unrecognised text both mean NONE.
    /// </summary>
    public enum CCW_RELATION
    {
        NONE = 0,
        HONORS_RESIDENT = 1,
        HONORS_ALL = 2
    }

    /// <summary>
    /// Ordered from most to least restrictive, from NO_ISSUE at 0 to UNRESTRICTED at 4.
    /// </summary>
    public enum CCW_STATUS
    {
        /// <summary>
        /// Zero, the default for an unassigned CCW_STATUS, is the most restrictive value, while
        /// LookupCCWStatus(string) falls back to UNRESTRICTED. The two defaults sit at opposite
        /// ends of the scale.
        /// </summary>
        NO_ISSUE = 0,
        MAY_ISSUE_UNREASONABLE = 1,
        MAY_ISSUE_REASONABLE = 2,
        SHALL_ISSUE = 3,
        UNRESTRICTED = 4
    }
    
    /// <summary>
    /// Summary description for CanICarryUtils.
    /// </summary>
    public class CanICarryUtils
    {
        /// <summary>
        /// Every member is static, and this private constructor stops instances being created from
        /// outside the class.
        /// </summary>
        private CanICarryUtils()
        {
        }
        
        /// <summary>
        /// Case-insensitive parse by enum name, such as "resident" or "NON_RESIDENT". Throws on an
        /// unknown name, and ArgumentNullException on null.
        /// </summary>
        public static CCW_PERMIT_TYPE LookupCcwPermitStatus(string statusStr)
        {
            // Enum.Parse also accepts numeric text, so "2" returns RESIDENT and "9" returns an
            // undefined value 9 without throwing. Empty or whitespace-only text throws
            // ArgumentException.
            return (CCW_PERMIT_TYPE) Enum.Parse(typeof(CCW_PERMIT_TYPE), statusStr, true);
        }

        /// <summary>
        /// Unknown values fall back to "None" rather than throwing.
        /// </summary>
        public static string LookupCcwPermitStatus(CCW_PERMIT_TYPE status)
        {
            switch(status)
            {
                case CCW_PERMIT_TYPE.RESIDENT:
                    return "Resident";
                case CCW_PERMIT_TYPE.NON_RESIDENT:
                    // The display text is not the enum name: passing "Non-resident" back into the
                    // string overload throws, because that overload expects NON_RESIDENT.
                    return "Non-resident";
                case CCW_PERMIT_TYPE.NONE:
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Takes the enum name, such as "NY", not the display name "New York". Throws on
        /// anything else.
        /// </summary>
        public static US_STATES LookupState(string stateStr)
        {
            return (US_STATES) Enum.Parse(typeof(US_STATES), stateStr, true);
        }

        public static string LookupState(US_STATES state)
        {
            // ToString yields the enum name, such as "NY", which LookupState(string) parses back.
            // A value with no name comes out as its number, which also parses back to the same
            // value.
            return state.ToString();
        }
        
        /// <summary>
        /// Returns an empty string for a value with no case; LookupStateFullName(string) maps that
        /// back to _NONE.
        /// </summary>
        public static string LookupStateFullName(US_STATES state)
        {
            switch(state)
            {
                case US_STATES._NONE: return "None";
                case US_STATES.AK: return "Alaska";
                case US_STATES.AL: return "Alabama";
                case US_STATES.AR: return "Arkansas";
                case US_STATES.AZ: return "Arizona";
                case US_STATES.CA: return "California";
                case US_STATES.CO: return "Colorado";
                case US_STATES.CT: return "Connecticut";
                // LookupStateFullName(string) needs "Washington D.C." with exactly this
                // punctuation; "Washington" alone maps to WA instead.
                case US_STATES.DC: return "Washington D.C.";
                case US_STATES.DE: return "Delaware";
                case US_STATES.FL: return "Florida";
                case US_STATES.GA: return "Georgia";
                case US_STATES.HI: return "Hawaii";
                case US_STATES.IA: return "Iowa";
                case US_STATES.ID: return "Idaho";
                case US_STATES.IL: return "Illinois";
                case US_STATES.IN: return "Indiana";
                case US_STATES.KS: return "Kansas";
                case US_STATES.KY: return "Kentucky";
                case US_STATES.LA: return "Louisiana";
                case US_STATES.MA: return "Massachusetts";
                case US_STATES.MD: return "Maryland";
                case US_STATES.ME: return "Maine";
                case US_STATES.MI: return "Michigan";
                case US_STATES.MN: return "Minnesota";
                case US_STATES.MO: return "Missouri";
                case US_STATES.MS: return "Mississippi";
                case US_STATES.MT: return "Montana";
                case US_STATES.NC: return "North Carolina";
                case US_STATES.ND: return "North Dakota";
                case US_STATES.NE: return "Nebraska";
                case US_STATES.NH: return "New Hampshire";
                case US_STATES.NJ: return "New Jersey";
                case US_STATES.NM: return "New Mexico";
                case US_STATES.NV: return "Nevada";
                case US_STATES.NY: return "New York";
                case US_STATES.OH: return "Ohio";
                case US_STATES.OK: return "Oklahoma";
                case US_STATES.OR: return "Oregon";
                case US_STATES.PA: return "Pennsylvania";
                case US_STATES.PR: return "Puerto Rico";
                case US_STATES.RI: return "Rhode Island";
                case US_STATES.SC: return "South Carolina";
                case US_STATES.SD: return "South Dakota";
                case US_STATES.TN: return "Tennessee";
                case US_STATES.TX: return "Texas";
                case US_STATES.UT: return "Utah";
                case US_STATES.VA: return "Virginia";
                case US_STATES.VI: return "Virgin Islands";
                case US_STATES.VT: return "Vermont";
                case US_STATES.WA: return "Washington";
                case US_STATES.WI: return "Wisconsin";
                case US_STATES.WV: return "West Virginia";
                case US_STATES.WY: return "Wyoming";
                default: return "";
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Unknown text and null both give _NONE, the same
        /// as "None", so the two cannot be told apart.
        /// </summary>
        public static US_STATES LookupStateFullName(string state)
        {
            // A C# string switch compares with ordinal equality, so "new york" and "New York "
            // with a trailing space both fall to default and give _NONE.
            switch(state)
            {
                case "None": return US_STATES._NONE;
                case "Alaska": return US_STATES.AK;
                case "Alabama": return US_STATES.AL;
                case "Arkansas": return US_STATES.AR;
                case "Arizona": return US_STATES.AZ;
                case "California": return US_STATES.CA;
                case "Colorado": return US_STATES.CO;
                case "Connecticut": return US_STATES.CT;
                case "Washington D.C.": return US_STATES.DC;
                case "Delaware": return US_STATES.DE;
                case "Florida": return US_STATES.FL;
                case "Georgia": return US_STATES.GA;
                case "Hawaii": return US_STATES.HI;
                case "Iowa": return US_STATES.IA;
                case "Idaho": return US_STATES.ID;
                case "Illinois": return US_STATES.IL;
                case "Indiana": return US_STATES.IN;
                case "Kansas": return US_STATES.KS;
                case "Kentucky": return US_STATES.KY;
                case "Louisiana": return US_STATES.LA;
                case "Massachusetts": return US_STATES.MA;
                case "Maryland": return US_STATES.MD;
                case "Maine": return US_STATES.ME;
                case "Michigan": return US_STATES.MI;
                case "Minnesota": return US_STATES.MN;
                case "Missouri": return US_STATES.MO;
                case "Mississippi": return US_STATES.MS;
                case "Montana": return US_STATES.MT;
                case "North Carolina": return US_STATES.NC;
                case "North Dakota": return US_STATES.ND;
                case "Nebraska": return US_STATES.NE;
                case "New Hampshire": return US_STATES.NH;
                case "New Jersey": return US_STATES.NJ;
                case "New Mexico": return US_STATES.NM;
                case "Nevada": return US_STATES.NV;
                case "New York": return US_STATES.NY;
                case "Ohio": return US_STATES.OH;
                case "Oklahoma": return US_STATES.OK;
                case "Oregon": return US_STATES.OR;
                case "Pennsylvania": return US_STATES.PA;
                case "Puerto Rico": return US_STATES.PR;
                case "Rhode Island": return US_STATES.RI;
                case "South Carolina": return US_STATES.SC;
                case "South Dakota": return US_STATES.SD;
                case "Tennessee": return US_STATES.TN;
                case "Texas": return US_STATES.TX;
                case "Utah": return US_STATES.UT;
                case "Virginia": return US_STATES.VA;
                case "Virgin Islands": return US_STATES.VI;
                case "Vermont": return US_STATES.VT;
                case "Washington": return US_STATES.WA;
                case "Wisconsin": return US_STATES.WI;
                case "West Virginia": return US_STATES.WV;
                case "Wyoming": return US_STATES.WY;
                default: return US_STATES._NONE;
            }
        }

        /// <summary>
        /// Unknown text, null included, maps to UNRESTRICTED, the least restrictive status, so a
        /// typo reads as no restriction.
        /// </summary>
        public static CCW_STATUS LookupCCWStatus(string ccwStatus)
        {
            // Accepts exactly the texts returned by LookupCCWStatus(CCW_STATUS). For example,
            // "shall issue" in lower case misses the "Shall Issue" case and yields UNRESTRICTED.
            switch(ccwStatus)
            {
                case "No Issue":
                    return CCW_STATUS.NO_ISSUE;
                case "May Issue (Unreasonable)":
                    return CCW_STATUS.MAY_ISSUE_UNREASONABLE;
                case "May Issue (Reasonable)":
                    return CCW_STATUS.MAY_ISSUE_REASONABLE;
                case "Shall Issue":
                    return CCW_STATUS.SHALL_ISSUE;
                case "Unrestricted":
                    return CCW_STATUS.UNRESTRICTED;
                default:
                    return CCW_STATUS.UNRESTRICTED;
            }
        }

        /// <summary>
        /// Values without a case are shown as "Unrestricted", mirroring the string overload.
        /// </summary>
        public static string LookupCCWStatus(CCW_STATUS ccwStatus)
        {
            // An out-of-range value such as (CCW_STATUS)9 reaches default and is shown as
            // "Unrestricted". The string overload turns that text into UNRESTRICTED (4), so such a
            // value does not survive a round trip.
            switch(ccwStatus)
            {
                case CCW_STATUS.NO_ISSUE:
                    return "No Issue";
                case CCW_STATUS.MAY_ISSUE_UNREASONABLE:
                    return "May Issue (Unreasonable)";
                case CCW_STATUS.MAY_ISSUE_REASONABLE:
                    return "May Issue (Reasonable)";
                case CCW_STATUS.SHALL_ISSUE:
                    return "Shall Issue";
                case CCW_STATUS.UNRESTRICTED:
                    return "Unrestricted";
                default:
                    return "Unrestricted";
            }
        }

        /// <summary>
        /// Unknown text maps to NONE, so a misspelt relation reads as no reciprocity.
        /// </summary>
        public static CCW_RELATION LookupCCWRelation(string ccwRelation)
        {
            // Matching is ordinal, so "honors all" or "Honours All" gives NONE. Only the exact
            // texts returned by the enum overload map to HONORS_RESIDENT or HONORS_ALL.
            switch(ccwRelation)
            {
                case "None":
                    return CCW_RELATION.NONE;
                case "Honors Resident":
                    return CCW_RELATION.HONORS_RESIDENT;
                case "Honors All":
                    return CCW_RELATION.HONORS_ALL;
                default:
                    return CCW_RELATION.NONE;
            }
        }

        /// <summary>
        /// Inverse of LookupCCWRelation(string). An undefined value such as (CCW_RELATION)5 is
        /// shown as "None" and reads back as NONE.
        /// </summary>
        public static string LookupCCWRelation(CCW_RELATION ccwRelation)
        {
            switch(ccwRelation)
            {
                case CCW_RELATION.NONE:
                    return "None";
                case CCW_RELATION.HONORS_RESIDENT:
                    return "Honors Resident";
                case CCW_RELATION.HONORS_ALL:
                    return "Honors All";
                default:
                    return "None";
            }
        }
    }
}
