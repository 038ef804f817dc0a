/*
 * Abstract Windows Forms user control base: subclasses hold a CanICarryData through CCWData and
 * are given a state plus the permits that cover it.
 */
namespace Com.Sellato.Apps.CanICarry
{
	using System.Collections;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for AbstractUsaCcwControl.
	/// </summary>
	public abstract class AbstractUsaCcwControl : System.Windows.Forms.UserControl
	{
		protected AbstractUsaCcwControl()
		{
		}

		public abstract CanICarryData CCWData { get; set; }

		public abstract void SetStateCoveredBy( US_STATES state, IList coveredByUserPermits );
	}
}
