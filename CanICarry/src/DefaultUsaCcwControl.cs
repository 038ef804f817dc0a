namespace Com.Sellato.Apps.CanICarry
{
    /// <summary>
    /// Summary description for DefaultUsaCcwControl.
    /// </summary>
    public class DefaultUsaCcwControl : AbstractUsaCcwControl
    {
        private System.ComponentModel.Container components = null;

        public DefaultUsaCcwControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        
        /// <summary>
        /// Always reads back null; values assigned to it are discarded.
        /// </summary>
        public override CanICarryData CCWData
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // DefaultUsaCcwControl
            // 
            this.Name = "DefaultUsaCcwControl";
            this.Size = new System.Drawing.Size(296, 472);
            this.ResumeLayout(false);

        }
        #endregion

        public override void SetStateCoveredBy(US_STATES state, System.Collections.IList coveredByUserPermits)
        {
            // nothing
        }
    }
}
