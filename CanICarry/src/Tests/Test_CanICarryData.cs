/*
 * Console check of CanICarryData: it builds a SortedList of StateCCWInfo objects from the
 * StateCCWInfos element of CicCcwDb.xml and assigns it to the data object. It then makes a series
 * of SetPermit calls and prints the object after each one. The series adds a resident permit,
 * repeats it, adds two non-resident permits and clears one with NONE.
 */
#define UNIT_TEST

using System;
using System.Collections;
using System.Xml;

namespace Com.Sellato.Apps.CanICarry.Tests
{
	/// <summary>
	/// Summary description for Test_CanICarryData.
	/// </summary>
	public class Test_CanICarryData
	{
		#region Constructor

		public Test_CanICarryData()
		{
		}

		#endregion

		#region Implementation

		public static void Test()
		{
			CanICarryData data = new CanICarryData();

			XmlDocument db = new XmlDocument();
			// The relative file name is resolved against the current directory, and a missing or
			// malformed file throws and ends the test.
			db.Load("CicCcwDb.xml");

			IDictionary dict = new SortedList();
			StateCCWInfo stateCcwInfo;

			// Only top-level nodes are scanned, and the first one named StateCCWInfos is used
			// before the loop breaks.
			foreach ( XmlNode mainNode in db.ChildNodes )
			{
				if ( mainNode.LocalName == "StateCCWInfos" )
				{
					foreach ( XmlNode node in mainNode.ChildNodes )
					{
						stateCcwInfo = new StateCCWInfo( node );
						// Entries are keyed by Name, so a later node with the same name replaces
						// an earlier one.
						dict[stateCcwInfo.Name] = stateCcwInfo;
					}

					break; // already finished processing this bitch.
				}
			}

			data.StateCcwInfos = dict;

			Console.WriteLine( "Startup Values" );
			Console.WriteLine( "------------------------------------" );
			Console.WriteLine( data );
			Console.WriteLine();

			Console.WriteLine( "Adding Ohio Resident Permit..." );
			Console.WriteLine( "------------------------------------" );
			data.SetPermit( US_STATES.OH, CCW_PERMIT_TYPE.RESIDENT );
			Console.WriteLine( data );
			Console.WriteLine();

			Console.WriteLine( "Adding Ohio Resident Permit AGAIN..." );
			Console.WriteLine( "------------------------------------" );
			// Repeats the identical call to show how a duplicate permit is handled.
			data.SetPermit( US_STATES.OH, CCW_PERMIT_TYPE.RESIDENT );
			Console.WriteLine( data );
			Console.WriteLine();

			Console.WriteLine( "Adding New Hampshire Non-Resident Permit..." );
			Console.WriteLine( "------------------------------------" );
			data.SetPermit( US_STATES.NH, CCW_PERMIT_TYPE.NON_RESIDENT );
			Console.WriteLine( data );
			Console.WriteLine();

			Console.WriteLine( "Adding Florida Non-Resident Permit..." );
			Console.WriteLine( "------------------------------------" );
			data.SetPermit( US_STATES.FL, CCW_PERMIT_TYPE.NON_RESIDENT );
			Console.WriteLine( data );
			Console.WriteLine();

			Console.WriteLine( "Removing Florida Non-Resident Permit..." );
			Console.WriteLine( "------------------------------------" );
			// Setting NONE removes the Florida permit added above.
			data.SetPermit( US_STATES.FL, CCW_PERMIT_TYPE.NONE );
			Console.WriteLine( data );
		}

		#endregion
	}
}
