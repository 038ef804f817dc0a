using System;

namespace Com.Sellato.Apps.CanICarry
{
    /// <summary>
    /// Numeric values are fixed, so an enum stored as a number keeps its meaning; Enum.Parse also
    /// accepts the name in any case.
    /// </summary>
    public enum CCW_PERMIT_TYPE
    {
        NONE = 0,
        NON_RESIDENT = 1,
        RESIDENT = 2
    }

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
        private CanICarryUtils()
        {
        }
        
        /// <summary>
        /// Case-insensitive parse by enum name, such as "resident" or "NON_RESIDENT". Throws on an
        /// unknown name, and ArgumentNullException on null.
        /// </summary>
        public static CCW_PERMIT_TYPE LookupCcwPermitStatus(string statusStr)
        {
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
                    return "Non-resident";
                case CCW_PERMIT_TYPE.NONE:
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Takes the enum name, such as "NEW_YORK", not the display name "New York". Throws on
        /// anything else.
        /// </summary>
        public static US_STATES LookupState(string stateStr)
        {
            return (US_STATES) Enum.Parse(typeof(US_STATES), stateStr, true);
        }

        public static string LookupState(US_STATES state)
        {
            return state.ToString();
        }
        
        /// <summary>
        /// Returns an empty string for a value with no case; LookupStateFullName(string) maps that
        /// back to NO_CCW.
        /// </summary>
        public static string LookupStateFullName(US_STATES state)
        {
            switch(state)
            {
                case US_STATES.NO_CCW: return "None";
                case US_STATES.ALASKA: return "Alaska";
                case US_STATES.ALABAMA: return "Alabama";
                case US_STATES.ARKANSAS: return "Arkansas";
                case US_STATES.ARIZONA: return "Arizona";
                case US_STATES.CALIFORNIA: return "California";
                case US_STATES.COLORADO: return "Colorado";
                case US_STATES.CONNECTICUT: return "Connecticut";
                case US_STATES.WASHINGTON_D_C: return "Washington D.C.";
                case US_STATES.DELAWARE: return "Delaware";
                case US_STATES.FLORIDA: return "Florida";
                case US_STATES.GEORGIA: return "Georgia";
                case US_STATES.HAWAII: return "Hawaii";
                case US_STATES.IOWA: return "Iowa";
                case US_STATES.IDAHO: return "Idaho";
                case US_STATES.ILLINOIS: return "Illinois";
                case US_STATES.INDIANA: return "Indiana";
                case US_STATES.KANSAS: return "Kansas";
                case US_STATES.KENTUCKY: return "Kentucky";
                case US_STATES.LOUISIANA: return "Louisiana";
                case US_STATES.MASSACHUSETTS: return "Massachusetts";
                case US_STATES.MARYLAND: return "Maryland";
                case US_STATES.MAINE: return "Maine";
                case US_STATES.MICHIGAN: return "Michigan";
                case US_STATES.MINNESOTA: return "Minnesota";
                case US_STATES.MISSOURI: return "Missouri";
                case US_STATES.MISSISSIPPI: return "Mississippi";
                case US_STATES.MONTANA: return "Montana";
                case US_STATES.NORTH_CAROLINA: return "North Carolina";
                case US_STATES.NORTH_DAKOTA: return "North Dakota";
                case US_STATES.NEBRASKA: return "Nebraska";
                case US_STATES.NEW_HAMPSHIRE: return "New Hampshire";
                case US_STATES.NEW_JERSEY: return "New Jersey";
                case US_STATES.NEW_MEXICO: return "New Mexico";
                case US_STATES.NEVADA: return "Nevada";
                case US_STATES.NEW_YORK: return "New York";
                case US_STATES.OHIO: return "Ohio";
                case US_STATES.OKLAHOMA: return "Oklahoma";
                case US_STATES.OREGON: return "Oregon";
                case US_STATES.PENNSYLVANIA: return "Pennsylvania";
                case US_STATES.PUERTO_RICO: return "Puerto Rico";
                case US_STATES.RHODE_ISLAND: return "Rhode Island";
                case US_STATES.SOUTH_CAROLINA: return "South Carolina";
                case US_STATES.SOUTH_DAKOTA: return "South Dakota";
                case US_STATES.TENNESSEE: return "Tennessee";
                case US_STATES.TEXAS: return "Texas";
                case US_STATES.UTAH: return "Utah";
                case US_STATES.VIRGINIA: return "Virginia";
                case US_STATES.VIRGIN_ISLANDS: return "Virgin Islands";
                case US_STATES.VERMONT: return "Vermont";
                case US_STATES.WASHINGTON: return "Washington";
                case US_STATES.WISCONSIN: return "Wisconsin";
                case US_STATES.WEST_VIRGINIA: return "West Virginia";
                case US_STATES.WYOMING: return "Wyoming";
                default: return "";
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Unknown text and null both give NO_CCW, the same
        /// as "None", so the two cannot be told apart.
        /// </summary>
        public static US_STATES LookupStateFullName(string state)
        {
            switch(state)
            {
                case "None": return US_STATES.NO_CCW;
                case "Alaska": return US_STATES.ALASKA;
                case "Alabama": return US_STATES.ALABAMA;
                case "Arkansas": return US_STATES.ARKANSAS;
                case "Arizona": return US_STATES.ARIZONA;
                case "California": return US_STATES.CALIFORNIA;
                case "Colorado": return US_STATES.COLORADO;
                case "Connecticut": return US_STATES.CONNECTICUT;
                case "Washington D.C.": return US_STATES.WASHINGTON_D_C;
                case "Delaware": return US_STATES.DELAWARE;
                case "Florida": return US_STATES.FLORIDA;
                case "Georgia": return US_STATES.GEORGIA;
                case "Hawaii": return US_STATES.HAWAII;
                case "Iowa": return US_STATES.IOWA;
                case "Idaho": return US_STATES.IDAHO;
                case "Illinois": return US_STATES.ILLINOIS;
                case "Indiana": return US_STATES.INDIANA;
                case "Kansas": return US_STATES.KANSAS;
                case "Kentucky": return US_STATES.KENTUCKY;
                case "Louisiana": return US_STATES.LOUISIANA;
                case "Massachusetts": return US_STATES.MASSACHUSETTS;
                case "Maryland": return US_STATES.MARYLAND;
                case "Maine": return US_STATES.MAINE;
                case "Michigan": return US_STATES.MICHIGAN;
                case "Minnesota": return US_STATES.MINNESOTA;
                case "Missouri": return US_STATES.MISSOURI;
                case "Mississippi": return US_STATES.MISSISSIPPI;
                case "Montana": return US_STATES.MONTANA;
                case "North Carolina": return US_STATES.NORTH_CAROLINA;
                case "North Dakota": return US_STATES.NORTH_DAKOTA;
                case "Nebraska": return US_STATES.NEBRASKA;
                case "New Hampshire": return US_STATES.NEW_HAMPSHIRE;
                case "New Jersey": return US_STATES.NEW_JERSEY;
                case "New Mexico": return US_STATES.NEW_MEXICO;
                case "Nevada": return US_STATES.NEVADA;
                case "New York": return US_STATES.NEW_YORK;
                case "Ohio": return US_STATES.OHIO;
                case "Oklahoma": return US_STATES.OKLAHOMA;
                case "Oregon": return US_STATES.OREGON;
                case "Pennsylvania": return US_STATES.PENNSYLVANIA;
                case "Puerto Rico": return US_STATES.PUERTO_RICO;
                case "Rhode Island": return US_STATES.RHODE_ISLAND;
                case "South Carolina": return US_STATES.SOUTH_CAROLINA;
                case "South Dakota": return US_STATES.SOUTH_DAKOTA;
                case "Tennessee": return US_STATES.TENNESSEE;
                case "Texas": return US_STATES.TEXAS;
                case "Utah": return US_STATES.UTAH;
                case "Virginia": return US_STATES.VIRGINIA;
                case "Virgin Islands": return US_STATES.VIRGIN_ISLANDS;
                case "Vermont": return US_STATES.VERMONT;
                case "Washington": return US_STATES.WASHINGTON;
                case "Wisconsin": return US_STATES.WISCONSIN;
                case "West Virginia": return US_STATES.WEST_VIRGINIA;
                case "Wyoming": return US_STATES.WYOMING;
                default: return US_STATES.NO_CCW;
            }
        }

        /// <summary>
        /// Unknown text, null included, maps to UNRESTRICTED, the least restrictive status, so a
        /// typo reads as no restriction.
        /// </summary>
        public static CCW_STATUS LookupCCWStatus(string ccwStatus)
        {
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
