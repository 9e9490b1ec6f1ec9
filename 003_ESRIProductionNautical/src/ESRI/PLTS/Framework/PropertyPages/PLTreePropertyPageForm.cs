/*
 * Supplies a COM-visible property page that shows the nautical environment settings of a product
 * catalog entry in a property grid. Initialize takes the first IPCatEntry from the objects passed
 * in and decides whether it is a valid selection. If it is valid, a NauticalEnvironmentProperties
 * wrapper is bound to the grid; otherwise a message label is shown instead. Editing a grid value
 * marks the page dirty, Apply saves the wrapper and marks the page clean, and loading the form
 * refreshes the wrapper's values.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.PropertyPages;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.PLTS.Framework.PropertyPages
{
	/// <summary>
	/// Summary description for PLTreePropertyPageForm.
	/// </summary>
	[Guid("A8101BE9-4A57-4152-A591-8B9FCD1767EC")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class PLTreePropertyPageForm : BasePNPropertyPageForm
	{
		private System.Windows.Forms.GroupBox m_oGroupBox;
		private System.Windows.Forms.Label lblNewClassMessage;
		private System.Windows.Forms.PropertyGrid propertyGrid1;

        /// <summary>
        /// Created only for a valid selection and null otherwise, which is why Load checks it.
        /// </summary>
        private NauticalEnvironmentProperties m_oNauticalEnvironmentProperties = null;

        private IPCatEntry m_ipPCatEntry = null;

        private INauticalPLPropertyManager m_ipNauticalPLPropertyManager = null;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Designer failures are reported through the shared handler instead of escaping the
        /// constructor.
        /// </summary>
        public PLTreePropertyPageForm(  )
		{
			// This call is required by the Windows Form Designer.
			try
			{
				InitializeComponent( );
			}
			catch( Exception exc )
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, exc);
			}
		}

		#region Property Page Interface implementation.

		/// <summary>
		/// Initializes the property page.
		/// </summary>
		/// <param name="ipObjects"></param>
		public override void Initialize(ISet ipObjects)
		{
			try
			{
                m_ipNauticalPLPropertyManager = new NauticalPLPropertyManagerClass( );

                if ( ipObjects != null )
                {
                    ipObjects.Reset( );

                    // Only the first catalog entry in the set is kept; later objects are ignored.
                    for( object o = ipObjects.Next( ); o != null; o = ipObjects.Next( ) )
                    {
                        if ( o is IPCatEntry )
                        {
                            m_ipPCatEntry = o as IPCatEntry;
                            break;
                        }
                    }
                }

                bool bValidSelection = true;

                if ( m_ipPCatEntry != null )
                {
                    // Entries that are not catalog classes are accepted as they are; a catalog
                    // class is valid only when its solution type can be determined.
                    if ( m_ipPCatEntry is IPCatClass )
                    {
                        pltsSolution eSolutionType = pltsSolution.pltsUnknown;

                        try
                        {
                            // Any failure in the lookup is swallowed and leaves the type unknown,
                            // so it counts as an invalid selection rather than an error.
                            eSolutionType = new NauticalEngineUtilsClass( ).GetSolutionTypeFromPCatEntry( m_ipPCatEntry );
                        }
                        catch { }

                        if ( eSolutionType == pltsSolution.pltsUnknown )
                        {
                            bValidSelection = false;
                        }
                    }
                }
                else
                {
                    bValidSelection = false;
                }

                // A valid entry gets the property grid; otherwise the grid is hidden and the
                // explanatory label is shown, so exactly one of the two is visible.
                if ( bValidSelection )
                {
                    m_oNauticalEnvironmentProperties = new NauticalEnvironmentProperties( m_ipPCatEntry );
                    propertyGrid1.SelectedObject = m_oNauticalEnvironmentProperties;

                    lblNewClassMessage.Visible = false;
                    propertyGrid1.Visible = true;                    
                }
                else
                {
                    propertyGrid1.Visible = false;
                    lblNewClassMessage.Visible = true;                    
                }

				// Marks the page clean after setup so that binding the values does not count as a
				// user change.
				SetClean();
			}
			catch (Exception exc)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, exc);
			}
		}

		/// <summary>
		/// Applies the changes to the selected items.
		/// </summary>
		/// <param name="ipObjects"></param>
		public override void Apply(ISet ipObjects)
		{
			try
			{
                if ( m_ipPCatEntry != null )
                {
                    // Writes the grid's edited values back through the wrapper.
                    m_oNauticalEnvironmentProperties.Save();
                }

				SetClean();
			}
			catch (Exception exc)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, exc);
			}
		}

		#endregion

        private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Any grid edit marks the page dirty so the host can offer Apply.
            SetDirty( );
        }

        private void PLTreePropertyPageForm_Load( object sender, EventArgs e )
        {
            if ( m_oNauticalEnvironmentProperties != null )
            {
                // Re-reads the wrapper's values when the form loads so the grid shows current
                // settings.
                m_oNauticalEnvironmentProperties.RefreshPropertyValues( );
            }
        }

		#region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PLTreePropertyPageForm));
            this.m_oGroupBox = new System.Windows.Forms.GroupBox();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.lblNewClassMessage = new System.Windows.Forms.Label();
            this.m_oGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_oGroupBox
            // 
            this.m_oGroupBox.Controls.Add(this.propertyGrid1);
            this.m_oGroupBox.Controls.Add(this.lblNewClassMessage);
            resources.ApplyResources(this.m_oGroupBox, "m_oGroupBox");
            this.m_oGroupBox.Name = "m_oGroupBox";
            this.m_oGroupBox.TabStop = false;
            // 
            // propertyGrid1
            // 
            resources.ApplyResources(this.propertyGrid1, "propertyGrid1");
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
            // 
            // lblNewClassMessage
            // 
            resources.ApplyResources(this.lblNewClassMessage, "lblNewClassMessage");
            this.lblNewClassMessage.Name = "lblNewClassMessage";
            // 
            // PLTreePropertyPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_oGroupBox);
            this.Name = "PLTreePropertyPageForm";
            this.Load += new System.EventHandler(this.PLTreePropertyPageForm_Load);
            this.m_oGroupBox.ResumeLayout(false);
            this.m_oGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
