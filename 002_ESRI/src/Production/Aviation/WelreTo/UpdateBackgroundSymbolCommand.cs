/*
 * Toolbar command that opens the multi-user annotation form in update-symbol-colour mode for the
 * focus map. The constructor sets the captions and an enable checker that requires any
 * aeronautical product model and no edit session in progress; Enabled combines that checker with
 * the base checks. OnClick first requires a specification workspace. It then initializes the form
 * with the application, the focus map and the caption, gives the form the command bitmap as its
 * icon, and shows it modally.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;

// Production
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.Production.Engine;


namespace ESRI.Production.Aviation.WelreTo
{
	/// <summary>
	/// Summary description for UpdateBackgroundSymbolCommand.
	/// </summary>
	[ComVisible(true)]
	[Guid("6A12042C-AB31-418E-8B3F-7002BCC16937")]
    [ClassInterface(ClassInterfaceType.None)]
	public class UpdateBackgroundSymbolCommand : AeroBaseMxCommand
	{
		// Class private members
		private ComAeroEnableChecker m_oEnableChecker = null;

		#region Contructor
		/// <summary>
		/// Constructor
		/// </summary>
		public UpdateBackgroundSymbolCommand()
			:
            base("ESRI.Production.Aviation.WelreTo.Images.Aero_UpdateAnnotationBackgroundSymbolColor2.png")
		{
			// Set the command properties
			m_category = Constants.BELVEDORCategory;
			m_caption = Properties.Resources.UpdateBackgroundSymbolCommandCaption;
			// The name is built from the resource caption, so it changes when the caption text
			// changes.
			m_name = m_category + "_" + m_caption; // Must be unique
			m_message = Properties.Resources.UpdateBackgroundSymbolCommandMessage;
			m_toolTip = Properties.Resources.UpdateBackgroundSymbolCommandTooltip;

            m_helpID = 35037;

			// Create and initialize the enable checker
			m_oEnableChecker = new ComAeroEnableChecker();
			// Both conditions must hold for Enabled to return true.
			m_oEnableChecker.EnableIfAeroPDModelAny = true;
			m_oEnableChecker.DisableIfEditSessionInProgress = true;
		}
		#endregion

		#region Base class override methods and properties
        /// <summary>
        /// Override the Enabled property
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return base.Enabled && m_oEnableChecker.CheckEnableConditions();
            }
        }

		/// <summary>
		/// Execute the command
		/// </summary>
		public override void OnClick()
		{
			try
			{
                // Make sure we have Specification workspace
                if (AeronauticalEngineProperties.CurrentTransSpecWorkspace == null)
                {
                    // Without a specification workspace, the form is not created.
                    System.Windows.Forms.MessageBox.Show("Could not get Aeronautical Specification Database.", Name, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }

				// Get the associated form
				AeroAnnoMultiUserForm frmMultiUser = new AeroAnnoMultiUserForm();

				// Initialize with the caption and focus map
				frmMultiUser.Initialize(Application, DotNetArcApplicationProperties.FocusMap, Aeronautical.Desktop.AeronauticalDesktopConstants.UpdateSymColorCaption);

                // The command bitmap becomes the form icon; the form receives a clone rather than
                // the icon built on the handle.
                IntPtr intPtr = m_bitmap.GetHicon();
                System.Drawing.Icon newIcon = System.Drawing.Icon.FromHandle(intPtr);

                frmMultiUser.Icon = newIcon.Clone() as Icon;
                frmMultiUser.ShowIcon = true;

			    // Show the form
			    frmMultiUser.ShowDialog();
			}
			catch (Exception ex)
			{
				// Any failure while building or showing the form is reported here instead of
				// propagating to the application.
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
		}
		#endregion
	}
}
