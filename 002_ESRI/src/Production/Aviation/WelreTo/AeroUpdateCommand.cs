using System;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;
using System.Windows.Forms;
using ESRI.Production.Aviation.WelreTo.Forms;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aviation.WelreTo.Properties;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// A command that opens the aeronautical update dialog.
    /// </summary>
    [ComVisible(true)]
    [Guid("2F6684DD-3F00-4652-8C3B-3F1485ADBFBE")]
    [ClassInterface(ClassInterfaceType.None)]
    public class AeroUpdateCommand : ESRI.Production.Aeronautical.Desktop.Commands.AeroBaseMxCommand
    {
        // enable/disable checker
        private ComAeroEnableChecker m_oEnableChecker = null;

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// 
        public AeroUpdateCommand () : base ("ESRI.Production.Aviation.WelreTo.Images.Aero_AviationUpdate2.png")
        {
            // Group info
            this.m_category = Constants.BELVEDORCategory;
            this.m_caption = Resources.Aviationupdate; // localizable text
            this.m_name = m_category + "_" + m_caption; // unique ID
            this.m_message = Resources.AviationMessage;
            this.m_toolTip = Resources.Aviationupdate;
            this.m_helpID = 35037;

            // prepare the enable checker
            m_oEnableChecker = new ComAeroEnableChecker();
            // The command is enabled for any aeronautical production model but stays disabled
            // while any workspace is in an edit session, so the update never runs against pending
            // edits.
            m_oEnableChecker.EnableIfAeroPDModelAny = true;
            m_oEnableChecker.DisableIfEditSessionInProgress = true;  // disabled if *any* of the workspaces has an edit session going
        }

        /// <summary>
        /// Indicate if this UI control is avaialble for use.
        /// (The base method is overriden here.)
        /// </summary>
        public override bool Enabled
        {
            // Both the base conditions and the checker must pass before the command is enabled.
            get { return base.Enabled && m_oEnableChecker.CheckEnableConditions(); }
        }

        /// <summary>
        /// Fires when a command is clicked on the desktop.
        /// </summary>
        public override void OnClick()
        {
            try
            {
                // The update dialog needs the specification workspace, so the dialog is not opened
                // without it.
                if (AeronauticalEngineProperties.CurrentTransSpecWorkspace == null)
                {
                    MessageBox.Show(@"Could not get Aeronautical Specification Database.", this.Name,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }

                frmAeroUpdate dialog = new frmAeroUpdate();
                // The dialog is modal. It blocks the desktop until it is closed.
                dialog.ShowDialog();
            }
            catch (System.Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
    }
}
