using System;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
	/// <summary>
	/// Displays the properties for the general aviation
	/// </summary>
	public class AviationBELVEDORPropertiesForm : BasePropertyPageForm
	{
        private AviationBELVEDORProperties m_oAviationBELVEDORProperties;
        private PLTSPropertyGrid m_oPropertyGrid;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Specific Constructor: Sets the proeprty grid to display general
        /// </summary>
		public AviationBELVEDORPropertiesForm()
		{
			InitializeComponent();

            // The grid edits this instance directly. Nothing reaches the engine until Apply calls
            // Commit.
            m_oAviationBELVEDORProperties = new AviationBELVEDORProperties();
            m_oPropertyGrid.SelectedObject = m_oAviationBELVEDORProperties;
		}

        /// <summary>
        /// No initialization required
        /// </summary>
        /// <param name="ipUnknown"></param>
        public override void Initialize(Object ipUnknown)
        {
        }

        /// <summary>
        /// Applies the current properties to the input unknown. If dirty we will save. 
        /// </summary>
        /// <param name="ipUnknown">Unknown to apply properties to</param>
        public override void Apply(Object ipUnknown)
        {
            try
            {
                 // Commit runs only after an edit has marked the page dirty, so opening and
                 // closing the page does not rewrite the settings.
                 if (IsDirty()) 
                {
                    m_oAviationBELVEDORProperties.Commit();
                    // Commit handles its own errors, so the page is marked clean even when saving
                    // failed.
                    SetClean();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return;
        }

        /// <summary>
        /// Marks the page dirty when a property value changes
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void m_oPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            // Any grid edit marks the page dirty. This is the only place the page becomes dirty.
            SetDirty();
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AviationBELVEDORPropertiesForm));
            this.m_oPropertyGrid = new ESRI.Production.Desktop.PLTSPropertyGrid();
            this.SuspendLayout();
            // 
            // m_oPropertyGrid
            // 
            resources.ApplyResources(this.m_oPropertyGrid, "m_oPropertyGrid");
            this.m_oPropertyGrid.Name = "m_oPropertyGrid";
            this.m_oPropertyGrid.ToolbarVisible = false;
            this.m_oPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.m_oPropertyGrid_PropertyValueChanged);
            // 
            // AviationBELVEDORPropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_oPropertyGrid);
            this.Name = "AviationBELVEDORPropertiesForm";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
