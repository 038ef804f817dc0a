using System;
using System.Drawing;
using Com.Sellato.Utils;
using System.Windows.Forms;

namespace Com.Sellato.Apps.CanICarry
{
	#region UsaStateControlLabel

	/// <summary>
	/// This is a simple Label extension that represents a single US state.
	/// </summary>
	public class UsaStateControlLabel : IUsaStateControl
	{
		// ***********************************************
		// ****************** Member Vars ****************
		// ***********************************************
		private	string		myTooltip		= null;
		private	Label		myLabel			= null;
		private	US_STATES	myState			= US_STATES._NONE;

		// ***********************************************
		// ****************** Events *********************
		// ***********************************************
		#region Events

		public	event	StateClickEventHandler	Click;
		public	event	TooltipModifiedEventHandler	ToolTipModified;

		#endregion


		// ***********************************************
		// ****************** Properties *****************
		// ***********************************************
		#region Properties

		#region State
		public US_STATES State
		{ 
			get { 
				return myState;	} 
			set { 
				myState = value; 
			} 
		}
		#endregion

		#region ForeColor

		public Color ForeColor
		{
			get
			{ 
				if( myLabel == null ) return Color.Black;

				return myLabel.ForeColor; 
			}

			set
			{ 
				if( myLabel != null )
					myLabel.ForeColor = value; 
			}
		}
		#endregion

		#region BackColor

		public Color BackColor
		{
			get
			{ 
				if( myLabel == null ) return Color.Transparent;

				return myLabel.BackColor; 
			}

			set
			{ 
				if( myLabel != null )
					myLabel.BackColor = value; 
			}
		}
		#endregion

		#region Tooltip

		public string Tooltip
		{
			get 
			{ 
				return myTooltip;	
			} 
			set 
			{ 
				myTooltip = value;
				if( ToolTipModified != null )
					ToolTipModified( this, myTooltip );
			} 
		}
		#endregion

		#region Control

		public System.Windows.Forms.Control Control
		{
			get 
			{ 
				return myLabel;	
			} 

			set 
			{ 
				// The label's clicks raise this state's Click, and a replaced label's no longer do.
				if( value is Label )
				{
					if( myLabel != null )
						myLabel.Click -= new System.EventHandler( myLabel_Click );
					myLabel = (Label) value;
					myLabel.Click += new System.EventHandler( myLabel_Click );
				}
			} 
		}
		#endregion

		#endregion







		// ***********************************************
		// ****************** Constructors ***************
		// ***********************************************
		#region UsaStateControlLabel() - default constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public UsaStateControlLabel()
		{
						
		}

		/// <summary>
		/// Constructor specifying a state and a label over the state.
		/// </summary>
		/// <param name="state">state</param>
		/// <param name="label">label over the state</param>
		public UsaStateControlLabel( US_STATES state, Label label )
		{
			myState		= state;
			myLabel		= label;
			myLabel.Click += new System.EventHandler( myLabel_Click );
		}
		#endregion

		#region myLabel_Click
		/// <summary>
		/// Responds to Click events on the label.
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">event args</param>
		public void myLabel_Click(object sender, System.EventArgs e)
		{
			if( Click != null )
				Click( this );
		}
		#endregion
	}

	#endregion



}
