/*
 * Exercises the permit-coverage model. State and SmallDb build a small XML database in memory,
 * LoadXml reads it, and the tests check SetPermit, PreviewSetPermit, Reset and the statistics
 * properties against counts traced by hand from the relations in SmallDb. Covered reads the
 * per-state list in CoveredStates, which names the permit states covering that state. Other tests
 * round-trip the full database file and a single StateCCWInfo through XML, index a
 * StateCCWDatabase by enum and by abbreviation, and run every CanICarryUtils lookup both ways. The
 * first test needs CicCcwDb.xml in the working directory.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using Com.Sellato.Apps.CanICarry;
using Xunit;

namespace Com.Sellato.Tests
{
    public class CanICarryDataTests
    {
        /// <summary>
        /// A database entry; relations are "STATE:RELATION", each a state that honours this
        /// state's permits.
        /// </summary>
        internal static string State(string name, string status, bool nonResident, int residentCost, int nonResidentCost, int days, params string[] relations)
        {
            // The format indexes differ from the parameter order. The bool goes into
            // NonResidentPermit as "True" or "False", and every entry gets the same fixed modified
            // attribute, so callers choose only the status, costs, turnaround and relations.
            string xml = string.Format("<State name=\"{0}\" modified=\"2006-04-01\"><CCWStatus>{1}</CCWStatus><ResidentCost>{2}</ResidentCost><NonResidentPermit>{3}</NonResidentPermit><NonResidentCost>{4}</NonResidentCost><TurnaroundTime>{5}</TurnaroundTime><Relations>", name, status, residentCost, nonResident, nonResidentCost, days);
            foreach (string relation in relations)
            {
                // Each relation must contain a colon; one without it leaves parts with a single
                // element, and parts[1] then throws.
                string[] parts = relation.Split(':');
                xml += string.Format("<State name=\"{0}\" relation=\"{1}\" />", parts[0], parts[1]);
            }
            return xml + "</Relations></State>";
        }

        /// <summary>
        /// OH honours its own permit and KY's in full, but MI only for residents. FL issues
        /// non-resident permits and also covers GA. IL issues none and VT needs none, so VT counts
        /// as covered before any permit is set.
        /// </summary>
        static CanICarryData SmallDb()
        {
            CanICarryData data = new CanICarryData();
            data.LoadXml("<StateCCWInfos modified=\"2006-04-14\">"
                + State("OH", "SHALL_ISSUE", false, 50, 0, 45, "OH:HONORS_ALL", "KY:HONORS_ALL", "MI:HONORS_RESIDENT")
                + State("FL", "SHALL_ISSUE", true, 75, 100, 90, "FL:HONORS_ALL", "KY:HONORS_ALL", "MI:HONORS_RESIDENT", "GA:HONORS_ALL")
                + State("IL", "NO_ISSUE", false, 0, 0, 0)
                + State("VT", "UNRESTRICTED", false, 0, 0, 0)
                + "</StateCCWInfos>");
            return data;
        }

        /// <summary>
        /// A state is covered when its list names at least one permit state. The tests rely on an
        /// entry existing for every state they check, since a missing one would make Count throw.
        /// </summary>
        static bool Covered(CanICarryData data, US_STATES state)
        {
            return ((IList) data.CoveredStates[state]).Count > 0;
        }

        [Fact]
        public void DataModel_LoadsTheDatabase_AndWritesItBack()
        {
            CanICarryData data = new CanICarryData();
            data.LoadXmlFile("CicCcwDb.xml");
            data.SetPermit(US_STATES.OH, CCW_PERMIT_TYPE.RESIDENT);

            // Written under one culture, read under another.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            CanICarryData copy = new CanICarryData();
            try
            {
                // Writing under en-US and reading under de-DE, whose number and date formats
                // differ, shows that the XML does not depend on the current culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                string xml = data.ToXmlDocument().OuterXml;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                copy.LoadXml(xml);
            }
            finally
            {
                // Restoring the culture keeps later tests on the same thread unaffected, even when
                // the round trip throws.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // The database-wide date must survive the round trip as well as each state's fields.
            Assert.Equal(new DateTime(2006, 4, 14), copy.DBModificationDate);
            foreach (US_STATES state in Enum.GetValues(typeof(US_STATES)))
            {
                StateCCWInfo before = (StateCCWInfo) data.StateCcwInfos[state];
                StateCCWInfo after = (StateCCWInfo) copy.StateCcwInfos[state];
                Assert.Equal(state, after.Name);
                Assert.Equal(before.CCWStatus, after.CCWStatus);
                Assert.Equal(before.NonResidentPermit, after.NonResidentPermit);
                Assert.Equal(before.ResidentCost, after.ResidentCost);
                Assert.Equal(before.TurnaroundTime, after.TurnaroundTime);
                // Per state, only the number of reciprocity entries is compared; the FL to MI
                // check below spot-checks one value.
                Assert.Equal(before.Reciprocity.Count, after.Reciprocity.Count);
            }
            Assert.Equal(CCW_STATUS.NO_ISSUE, ((StateCCWInfo) copy.StateCcwInfos[US_STATES.IL]).CCWStatus);
            Assert.Equal(CCW_RELATION.HONORS_RESIDENT, ((StateCCWInfo) copy.StateCcwInfos[US_STATES.FL]).Reciprocity[US_STATES.MI]);
            // ToString ends each line with \n and shows the permit set before the round trip under
            // the state's full name.
            Assert.Contains("My Resident Permits: [Ohio]\n", data.ToString());
            Assert.Contains("Number of Permits: 1\n", data.ToString());

            // A missing file raises an exception whose message quotes the file name as given.
            Exception missing = Assert.ThrowsAny<Exception>(() => data.LoadXmlFile("NoSuchDb.xml"));
            Assert.Equal("CCW database file \"NoSuchDb.xml\" not found.", missing.Message);
        }

        [Fact]
        public void SetPermit_CoversHonouringStatesOnce_AndReleasesThemWithTheLastPermit()
        {
            CanICarryData data = SmallDb();
            Assert.Equal(1, data.StatesCovered);    // Vermont, unrestricted

            // Setting OH as resident newly covers OH, KY and MI, so SetPermit returns the change,
            // 3, and coverage rises from 1 to 4.
            Assert.Equal(3, data.SetPermit(US_STATES.OH, CCW_PERMIT_TYPE.RESIDENT));
            Assert.True(Covered(data, US_STATES.MI));
            // A non-resident permit counts only where it is honoured in full: Michigan is not
            // covered by it, Kentucky is but was already.
            Assert.Equal(2, data.SetPermit(US_STATES.FL, CCW_PERMIT_TYPE.NON_RESIDENT));
            // CoveredStates keeps permit states in the order they were set, so KY lists OH then
            // FL. StatesCovered counts VT, OH, KY, MI, FL and GA, giving 6.
            Assert.Equal(new object[] { US_STATES.OH, US_STATES.FL }, new ArrayList((IList) data.CoveredStates[US_STATES.KY]).ToArray());
            Assert.Equal(6, data.StatesCovered);

            // Dropping OH loses OH and MI, giving -2; KY stays because FL still covers it.
            // Dropping FL then loses FL, KY and GA, giving -3, which leaves VT alone.
            Assert.Equal(-2, data.SetPermit(US_STATES.OH, CCW_PERMIT_TYPE.NONE));
            Assert.True(Covered(data, US_STATES.KY));
            Assert.False(Covered(data, US_STATES.MI));
            Assert.Equal(-3, data.SetPermit(US_STATES.FL, CCW_PERMIT_TYPE.NONE));
            Assert.False(Covered(data, US_STATES.KY));
            Assert.Equal(1, data.StatesCovered);
            Assert.Equal(0, data.NumCCWPermits);
        }

        [Fact]
        public void SetPermit_RefusesNoIssueStates_AndNonResidentPermitsWhereNoneIsIssued()
        {
            CanICarryData data = SmallDb();

            // Each refused request returns 0 and leaves Permits at NONE: IL is NO_ISSUE, and OH's
            // entry has NonResidentPermit false.
            Assert.Equal(0, data.SetPermit(US_STATES.IL, CCW_PERMIT_TYPE.RESIDENT));
            Assert.Equal(0, data.SetPermit(US_STATES.OH, CCW_PERMIT_TYPE.NON_RESIDENT));
            // Texas is not in the database.
            Assert.Equal(0, data.SetPermit(US_STATES.TX, CCW_PERMIT_TYPE.RESIDENT));
            // PreviewSetPermit also returns 0 for a state absent from the database.
            Assert.Equal(0, data.PreviewSetPermit(US_STATES.TX, CCW_PERMIT_TYPE.RESIDENT));

            Assert.Equal(CCW_PERMIT_TYPE.NONE, data.Permits[US_STATES.IL]);
            Assert.Equal(CCW_PERMIT_TYPE.NONE, data.Permits[US_STATES.OH]);
            Assert.Equal(0, data.NumCCWPermits);
            Assert.Equal(1, data.StatesCovered);
        }

        [Fact]
        public void PreviewSetPermit_GivesTheChange_AndLeavesTheDataAsItWas()
        {
            CanICarryData data = SmallDb();
            data.SetPermit(US_STATES.OH, CCW_PERMIT_TYPE.RESIDENT);

            // Starting from OH resident (VT, OH, KY and MI covered), adding FL non-resident would
            // gain FL and GA, giving 2. Dropping OH would lose OH, KY and MI, giving -3, because
            // FL is not actually set.
            Assert.Equal(2, data.PreviewSetPermit(US_STATES.FL, CCW_PERMIT_TYPE.NON_RESIDENT));
            Assert.Equal(-3, data.PreviewSetPermit(US_STATES.OH, CCW_PERMIT_TYPE.NONE));

            // Neither preview changes the permits, coverage, counts or cost.
            Assert.Equal(CCW_PERMIT_TYPE.NONE, data.Permits[US_STATES.FL]);
            Assert.Equal(CCW_PERMIT_TYPE.RESIDENT, data.Permits[US_STATES.OH]);
            Assert.False(Covered(data, US_STATES.GA));
            Assert.Equal(4, data.StatesCovered);
            Assert.Equal(1, data.NumCCWPermits);
            Assert.Equal(50, data.TotalCost);
        }

        [Fact]
        public void Statistics_CountCostByPermitType_AndTheLongestTurnaround()
        {
            CanICarryData data = SmallDb();
            data.SetPermit(US_STATES.OH, CCW_PERMIT_TYPE.RESIDENT);
            data.SetPermit(US_STATES.FL, CCW_PERMIT_TYPE.NON_RESIDENT);

            // Cost takes each state's fee for the permit type held: OH resident 50 plus FL
            // non-resident 100 is 150. The turnaround is the larger of 45 and 90.
            Assert.Equal(150, data.TotalCost);
            Assert.Equal(90, data.LongestTurnaround);
            Assert.Equal(2, data.NumCCWPermits);
            Assert.Equal(1, data.NumResidentCCWPermits);
            Assert.Equal(1, data.NumNonresidentCCWPermits);

            // Switching FL to resident replaces its fee rather than adding a second permit: 50 +
            // 75 = 125.
            data.SetPermit(US_STATES.FL, CCW_PERMIT_TYPE.RESIDENT);
            Assert.Equal(125, data.TotalCost);

            // Reset clears every permit, which leaves only the unrestricted VT covered.
            data.Reset();
            Assert.Equal(0, data.NumCCWPermits);
            Assert.Equal(CCW_PERMIT_TYPE.NONE, data.Permits[US_STATES.FL]);
            Assert.Equal(1, data.StatesCovered);
        }

        [Fact]
        public void StateCCWInfo_WritesAndReadsItsXml_AndThrowsOnAMissingField()
        {
            StateCCWInfo info = new StateCCWInfo(US_STATES.TX);
            info.CCWStatus = CCW_STATUS.SHALL_ISSUE;
            info.NonResidentPermit = true;
            info.ResidentCost = 140;
            info.NonResidentCost = 240;
            info.TurnaroundTime = 60;
            info.LastUpdated = new DateTime(2006, 4, 1, 12, 30, 0);
            info.Reciprocity[US_STATES.OK] = CCW_RELATION.HONORS_ALL;

            // ToXmlNode builds the element in the given document and the node constructor reads it
            // back, including LastUpdated with its time of day.
            StateCCWInfo read = new StateCCWInfo(info.ToXmlNode(new XmlDocument()));

            Assert.Equal(US_STATES.TX, read.Name);
            Assert.Equal(CCW_STATUS.SHALL_ISSUE, read.CCWStatus);
            Assert.True(read.NonResidentPermit);
            Assert.Equal(140, read.ResidentCost);
            Assert.Equal(240, read.NonResidentCost);
            Assert.Equal(60, read.TurnaroundTime);
            Assert.Equal(info.LastUpdated, read.LastUpdated);
            Assert.Equal(CCW_RELATION.HONORS_ALL, read.Reciprocity[US_STATES.OK]);

            XmlDocument broken = new XmlDocument();
            // Removing the ResidentCost element makes the node constructor throw instead of
            // defaulting the field.
            broken.LoadXml(State("TX", "SHALL_ISSUE", true, 1, 1, 1).Replace("<ResidentCost>1</ResidentCost>", ""));
            Assert.ThrowsAny<Exception>(() => new StateCCWInfo(broken.DocumentElement));
        }

        [Fact]
        public void StateCCWDatabase_IndexesByStateAndByName()
        {
            StateCCWDatabase db = new StateCCWDatabase();
            StateCCWInfo texas = new StateCCWInfo(US_STATES.TX);
            db[US_STATES.TX] = texas;

            // String keys are the abbreviation in either case. A state that was never set reads as
            // null, and a full name is rejected with ArgumentException.
            Assert.Same(texas, db["tx"]);
            Assert.Null(db[US_STATES.OK]);
            db["ok"] = texas;
            Assert.Same(texas, db[US_STATES.OK]);
            Assert.ThrowsAny<ArgumentException>(() => db["Texas"]);
        }

        [Fact]
        public void Lookups_GoBothWays_AndFallBackOnUnknownText()
        {
            foreach (US_STATES state in Enum.GetValues(typeof(US_STATES)))
            {
                // Every enum value, _NONE included, must survive the trip to text and back, for
                // both the full name and the abbreviation.
                Assert.Equal(state, CanICarryUtils.LookupStateFullName(CanICarryUtils.LookupStateFullName(state)));
                Assert.Equal(state, CanICarryUtils.LookupState(CanICarryUtils.LookupState(state)));
            }
            Assert.Equal("New York", CanICarryUtils.LookupStateFullName(US_STATES.NY));
            Assert.Equal(US_STATES.NY, CanICarryUtils.LookupState("ny"));
            // An unknown full name gives _NONE, while a full name passed where an abbreviation is
            // expected throws instead.
            Assert.Equal(US_STATES._NONE, CanICarryUtils.LookupStateFullName("Atlantis"));
            Assert.ThrowsAny<ArgumentException>(() => CanICarryUtils.LookupState("New York"));

            foreach (CCW_STATUS status in Enum.GetValues(typeof(CCW_STATUS)))
            {
                Assert.Equal(status, CanICarryUtils.LookupCCWStatus(CanICarryUtils.LookupCCWStatus(status)));
            }
            Assert.Equal("May Issue (Reasonable)", CanICarryUtils.LookupCCWStatus(CCW_STATUS.MAY_ISSUE_REASONABLE));
            Assert.Equal(CCW_STATUS.UNRESTRICTED, CanICarryUtils.LookupCCWStatus("no issue"));

            foreach (CCW_RELATION relation in Enum.GetValues(typeof(CCW_RELATION)))
            {
                Assert.Equal(relation, CanICarryUtils.LookupCCWRelation(CanICarryUtils.LookupCCWRelation(relation)));
            }
            Assert.Equal("Honors Resident", CanICarryUtils.LookupCCWRelation(CCW_RELATION.HONORS_RESIDENT));
            // Relation text must be spelled the way the lookup spells it; "Honours All" falls back
            // to NONE.
            Assert.Equal(CCW_RELATION.NONE, CanICarryUtils.LookupCCWRelation("Honours All"));

            // Permit types parse from lower-case names, and a value outside the enum is shown as
            // None.
            Assert.Equal(CCW_PERMIT_TYPE.NON_RESIDENT, CanICarryUtils.LookupCcwPermitStatus("non_resident"));
            Assert.Equal("Non-resident", CanICarryUtils.LookupCcwPermitStatus(CCW_PERMIT_TYPE.NON_RESIDENT));
            Assert.Equal("None", CanICarryUtils.LookupCcwPermitStatus((CCW_PERMIT_TYPE) 9));
        }
    }
}
