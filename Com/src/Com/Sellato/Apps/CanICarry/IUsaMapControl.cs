/*
 * Declares the contracts for a clickable map: the map control returns a state control for each
 * US_STATES value, and clicks reach handlers as the IUsaStateControl that was clicked.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Com.Sellato.Apps.CanICarry
{
	/// <summary>
	/// Required functions for a USA map control
	/// </summary>
	public interface IUsaMapControl
	{
		IUsaStateControl this[US_STATES state] {
			get;
		}

		event StateClickEventHandler StateClick;
	}

	/// <summary>
	/// Required functions for a US state control
	/// </summary>
	public interface IUsaStateControl
	{
		US_STATES State {
			get;
			set;
		}

		Color ForeColor {
			get;
			set;
		}

		Color BackColor {
			get;
			set;
		}

		string Tooltip {
			get;
			set;
		}

		Control Control {
			get;
			set;
		}

		event StateClickEventHandler Click;
	}

	public enum US_STATES {
		/// <summary>
		/// _NONE takes the value 0, so a default US_STATES is no state.
		/// </summary>
		_NONE,
		AK,
		AL,
		AR,
		AZ,
		CA,
		CO,
		CT,
		DC,
		DE,
		FL,
		GA,
		HI,
		IA,
		ID,
		IL,
		IN,
		KS,
		KY,
		LA,
		MA,
		MD,
		ME,
		MI,
		MN,
		MO,
		MS,
		MT,
		NC,
		ND,
		NE,
		NH,
		NJ,
		NM,
		NV,
		NY,
		OH,
		OK,
		OR,
		PA,
		RI,
		SC,
		SD,
		TN,
		TX,
		UT,
		VA,
		VT,
		WA,
		WI,
		WV,
		WY,
		PR,
		VI
	}

	/// <summary>
	/// Handlers receive the state control itself instead of EventArgs, and read State, colors or
	/// Control from it.
	/// </summary>
	public delegate void StateClickEventHandler(IUsaStateControl sender);
	public delegate void TooltipModifiedEventHandler(IUsaStateControl sender, string newToolTip);
}
