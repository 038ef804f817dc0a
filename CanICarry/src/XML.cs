/*
 * Holds the fixed strings of the application: the element and attribute names of the XML data
 * file, and the display text for the disclaimer, status and relation labels and error messages.
 * StateCCWInfo reads and writes the data file through the TAG and ATTR names, so renaming any of
 * them makes existing files unreadable.
 */
namespace Com.Sellato.Apps.CanICarry
{
    /// <summary>
    /// Summary description for XML.
    /// </summary>
    public class XML
    {
        public XML()
        {
        }

        public class TAG
        {
            public const string CCW_DATABASE = "StateCCWInfos";
            public const string CCW_STATUS = "CCWStatus";
            public const string RESIDENT_COST = "ResidentCost";
            public const string NON_RESIDENT_PERMIT = "NonResidentPermit";
            public const string NON_RESIDENT_COST = "NonResidentCost";
            public const string TURNAROUND_TIME = "TurnaroundTime";
            public const string RELATIONS = "Relations";
            /// <summary>
            /// One name serves both the per-state root element and each entry under Relations;
            /// LoadXmlNode tells them apart only by position.
            /// </summary>
            public const string STATE = "State";
        }

        public class ATTR
        {
            /// <summary>
            /// XML names are case-sensitive, so these attribute names must keep their exact case to
            /// match existing files.
            /// </summary>
            public const string NAME = "name";
            public const string MODIFIED = "modified";
            public const string RELATION = "relation";
        }
    }

    /// <summary>
    /// Summary description for TEXT.
    /// </summary>
    public class TEXT
    {
        public const string APP_VERSION = "1.5";
        public const string APP_DATE = "2006/04/14";

        /// <summary>
        /// Built by constant concatenation, so it picks up APP_VERSION and APP_DATE at compile
        /// time.
        /// </summary>
        public const string APP_DISCLAIMER = 
"\"Can I Carry?\" version " + APP_VERSION + ", rel. " + APP_DATE + "\n" +
"\n" +
"\"Can I Carry?\" is not affiliated in any way with http://packing.org, although that's where I got the data.\n" +
"However, the [slightly modified] disclaimer from http://packing.org does apply:\n" +
"--------------------\n" +
"The information in [this application] should be considered \"as-is\" and is not guaranteed to be accurate in any way.\n" +
"If you need accurate answers, hire an attorney who is licensed in the state in question.\n" +
"Therefore, it is completely up to the reader to verify ALL information in [this application].\n" +
"--------------------\n" +
"\n" +
"Also, the application icon is a S&W 642, (tm) and (c) Smith & Wesson.\n" +
"\n" +
"In short, the author is not responsible for anything, use at your own risk, etc.\n" +
"\n" +
"For the latest version, please check http://cic-updates.example";

        /// <summary>
        /// Inside TEXT the name CCW_STATUS resolves to this nested class, not the enum, so code
        /// placed here must qualify the enum to use it.
        /// </summary>
        public class CCW_STATUS
        {
            public const string NO_ISSUE = "No Issue";
            public const string MAY_ISSUE_UNREASONABLE = "May Issue (Unreasonable)";
            public const string MAY_ISSUE_REASONABLE = "May Issue (Reasonable)";
            public const string SHALL_ISSUE = "Shall Issue";
            public const string UNRESTRICTED = "Unrestricted";
        }

        public class CCW_RELATION
        {
            public const string NONE = "None";
            public const string HONORS_RESIDENT = "Honors Resident";
            public const string HONORS_ALL = "Honors All";
        }

        public class ERRORS
        {
            /// <summary>
            /// Takes one format argument, the file name, in place of {0}.
            /// </summary>
            public const string FILENOTFOUND_FORMAT = "CCW database file \"{0}\" not found.";
        }
    }
}
