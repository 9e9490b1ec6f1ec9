/*
 * Provides a COM-visible toolbar command that opens the overlapping ATS route hider dialog. The
 * constructor fills the inherited caption, tooltip, help and resource fields and builds an enable
 * checker. Enabled combines the base state with that checker, and OnClick shows the dialog
 * modally, sending any exception to the shared handler.
 */
using System;
using System.Drawing;

using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.ATSRouteHider
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("CC5307CF-01A1-4C9B-BE29-99BCE89CD5AB")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class clsAeroATSRouteHider : AeroBaseMxCommand
    {
        
        /// <summary>
        /// Built once in the constructor and consulted on every Enabled query; its two flags decide
        /// when the command may run.
        /// </summary>
        private ComAeroEnableChecker m_pEnableChecker;

        public clsAeroATSRouteHider():base("ESRI.Production.Aviation.WelreTo.Images.Aero_OverlappingATSRouteHider.png")
        {
            //Sets the properties of the commnads
            m_toolTip = Properties.Resources.OverLapATSRouteHider;
            m_caption = Properties.Resources.OverLapATSRouteHider;
            m_category = Constants.BELVEDORCategory;
            m_checked = false;
            m_helpID = 35042;
            m_name = Properties.Resources.PLTSOverLapATSRHider;
            m_message = Properties.Resources.HideOLapATSRoute;
            m_helpFile = Properties.Resources.csPLTSAeronauticalSolution;
            m_pEnableChecker = new ComAeroEnableChecker();
            // The checker enables the command under the named model condition and disables it
            // while an edit session is in progress.
            m_pEnableChecker.EnableIfAeroPDModelZalteLio = true;
            m_pEnableChecker.DisableIfEditSessionInProgress = true;
        }

        public override bool Enabled
        {
            get
            {
                // Short-circuits, so the checker's conditions are evaluated only when the base
                // command is already enabled.
                return base.Enabled && m_pEnableChecker.CheckEnableConditions();
            }
        }
        /// <summary>
        /// This function opens the ATS route hider dialog box 
        /// </summary>
        public override void OnClick()
        {
            try
            {
                // declaring the variable
                frmATSRouteHider oFormFRNManager = new frmATSRouteHider();

                // Converts the command's button bitmap into an icon handle and gives the dialog a
                // clone of that icon, so its title bar shows the same image as the button.
                IntPtr hIcon = m_bitmap.GetHicon();
                Icon icon = Icon.FromHandle(hIcon);
                oFormFRNManager.Icon = icon.Clone() as Icon;
                oFormFRNManager.ShowIcon = true;

                // open the dialog
                oFormFRNManager.ShowDialog();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(ATSDistAnnoHider).Namespace, ex);
            }
        }
    }
}
