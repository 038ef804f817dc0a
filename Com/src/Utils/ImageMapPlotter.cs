/*
 * Declares a plain 300 by 300 form titled ImageMapPlotter with no controls. The constructor runs
 * InitializeComponent, which creates the components container that Dispose releases.
 */
namespace Utils
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;
	using Com.Sellato.Utils;

	/// <summary>
	/// Summary description for ImageMapPlotter.
	/// </summary>
	public class ImageMapPlotter : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		public ImageMapPlotter()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are disposed only on an explicit dispose, not on a finalizer pass;
			// after that the base form releases its own resources.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "ImageMapPlotter";
		}
	}
}
