/*
 * Provides a toolbar command that opens the waypoint bearing annotation hiding dialog. It is set
 * up like the total distance command. The constructor fills resource-based captions and help
 * values and creates an enable checker that disables the command during edit sessions. Enabled
 * combines the base state with that checker, and OnClick shows the form modally.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using System.Windows.Forms;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Aviation.WelreTo.Forms;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Summary description for ATS Anno Hider.
    /// </summary>
    [ComVisible(true), Guid("1EA86A52-09BC-4DDE-BCA0-08E819AAD8C1")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ATSWPTAnnoHider : AeroBaseMxCommand
    {
        private ComAeroEnableChecker m_pEnableChecker;
        public ATSWPTAnnoHider()
            : base("ESRI.Production.Aviation.WelreTo.Images.Aero_ATSBearingHider.png")
        {
            m_toolTip = ESRI.Production.Aviation.WelreTo.Properties.Resources.ATSBearHiding;
            m_caption = ESRI.Production.Aviation.WelreTo.Properties.Resources.ATSBearHiding;
            m_category = Constants.BELVEDORCategory;
            m_checked = false;
            m_helpID = 35043;
            m_name = ESRI.Production.Aviation.WelreTo.Properties.Resources.ATSBearHiding;
            m_message = ESRI.Production.Aviation.WelreTo.Properties.Resources.ATSTotalDistOnChart;
            m_helpFile = "csPLTSAeronauticalSolution.hlp";
            m_pEnableChecker = new ComAeroEnableChecker();
            m_pEnableChecker.EnableIfAeroPDModelZalteLio = true;
            m_pEnableChecker.DisableIfEditSessionInProgress = true;
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled && m_pEnableChecker.CheckEnableConditions();
            }
        }

        /// <summary>
        /// Called when [click].
        /// </summary>
        public override void OnClick()
        {
            Forms.frmATSWPTAnnoHider frmATSWPTAnnoHider = new Forms.frmATSWPTAnnoHider();

            try
            {
                // Builds the form icon from the base class's m_bitmap and keeps a clone of it;
                // ShowIcon is then set so the icon appears in the title bar.
                frmATSWPTAnnoHider.Icon = System.Drawing.Icon.FromHandle(m_bitmap.GetHicon()).Clone() as System.Drawing.Icon;
                frmATSWPTAnnoHider.ShowIcon = true;
                frmATSWPTAnnoHider.ShowDialog();
            }
            catch (System.Exception ex)
            {
                // Any exception from building the icon or from the dialog is passed to the shared
                // handler under this command's namespace instead of propagating to the host.
                ExceptionHandler.HandleException(typeof(ATSWPTAnnoHider).Namespace, ex);
            }
        }
    }
}
