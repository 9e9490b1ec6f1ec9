/*
 * Defines a toolbar command that opens the total distance annotation hiding dialog. The
 * constructor fills the caption, tooltip, message, category and help values and sets up an enable
 * checker. Enabled consults that checker on each query, and OnClick builds the dialog's icon from
 * the embedded image and shows the form modally.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using System.Windows.Forms;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Aviation.WelreTo.Forms;

namespace ESRI.Production.Aviation.WelreTo
{
    [ComVisible(true), Guid("02CEA3B1-3358-414B-89A4-0B1C83EA645E")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ATSDistAnnoHider : AeroBaseMxCommand
    {
        private ComAeroEnableChecker m_pEnableChecker;

        public ATSDistAnnoHider()
            : base("ESRI.Production.Aviation.WelreTo.Images.Aero_ATSTotalDistanceAnnoHider.png")
        {
            m_toolTip = ESRI.Production.Aviation.WelreTo.Properties.Resources.ATSTotalDist;
            m_caption = ESRI.Production.Aviation.WelreTo.Properties.Resources.ATSTotalDist;
            m_category = Constants.BELVEDORCategory;
            m_checked = false;
            m_helpID = 35044;
            m_name = ESRI.Production.Aviation.WelreTo.Properties.Resources.ATSTotalDist;
            m_message = ESRI.Production.Aviation.WelreTo.Properties.Resources.ATSTotalDistOnChart;
            m_helpFile = "csPLTSAeronauticalSolution.hlp";

            m_pEnableChecker = new ComAeroEnableChecker();
            // Turns the command off while an edit session is open, in addition to whatever
            // base.Enabled decides.
            m_pEnableChecker.DisableIfEditSessionInProgress = true;
            m_pEnableChecker.EnableIfAeroPDModelZalteLio = true;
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
            Forms.frmATSDistAnnoHider frmATSDistAnnoHider = new Forms.frmATSDistAnnoHider();

            try
            {
                // The image is loaded from the assembly's manifest resources under the same name
                // passed to the base constructor; a missing resource, or any failure in the
                // dialog, ends in the catch block below.
                Bitmap bmp = new Bitmap(GetType().Assembly.GetManifestResourceStream("ESRI.Production.Aviation.WelreTo.Images.Aero_ATSTotalDistanceAnnoHider.png"));
                IntPtr hIcon = bmp.GetHicon();
                frmATSDistAnnoHider.Icon = System.Drawing.Icon.FromHandle(hIcon);

                frmATSDistAnnoHider.ShowDialog();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(ATSDistAnnoHider).Namespace, ex);
            }
        }
    }
}
