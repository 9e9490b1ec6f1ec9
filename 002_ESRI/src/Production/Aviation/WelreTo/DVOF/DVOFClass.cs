/*
 * Defines a COM-visible map command that opens the DVOF load dialog. The constructor fills in the
 * caption, tooltip, category and help settings, and sets up an enable checker. Enabled combines
 * the base class's own state with that checker. OnClick builds a DVOFLoad form, gives it an icon
 * from the embedded image, and shows it modally only when the form's Initialize returns true.
 */
using System;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Editor;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Aeronautical.Desktop.Commands;

namespace ESRI.Production.Aviation.WelreTo.DVOF
{
    /// <summary>
    /// Command that opens the DVOF load dialog.
    /// </summary>
    [Guid("DED56C77-46F4-4C31-81F8-1D35551B9B3F"), ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class DVOFClass : ESRI.Production.Aeronautical.Desktop.Commands.AeroBaseMxCommand
    {
        #region class varialbes
        /// <summary>
        /// Created once in the constructor and asked again each time Enabled is read.
        /// </summary>
        private ComAeroEnableChecker m_pEnableChecker;
        #endregion

        //
        // Constructor
        //
        public DVOFClass() : base("ESRI.Production.Aviation.WelreTo.Images.Aero_DVOFLoad1.png")
        {
            m_toolTip = Properties.Resources.DVOF_Load;
            m_caption = Properties.Resources.DVOF_Load;
            m_category = Constants.BELVEDORCategory;
            m_checked = false;
            // This help topic ID goes with the help file set a few lines below.
            m_helpID = 35050;
            m_name = Properties.Resources.DVOF_Load;// localizable text
            m_message = Properties.Resources.DVOF_FC_Populate;//localizable text
            m_helpFile = "csPLTSAeronauticalSolution.hlp";

            #region Enable Checker Properties
            m_pEnableChecker = new ComAeroEnableChecker();

            // Do not allow this to run while an edit session is in progress.
            m_pEnableChecker.EnableIfAeroPDModelZalteLio = true;
            m_pEnableChecker.DisableIfEditSessionInProgress = true;
            #endregion

        }

        /// <summary>
        /// Enable/Disable the command.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Short-circuit evaluation means the checker is consulted only when the base
                // command is already enabled.
                return base.Enabled && m_pEnableChecker.CheckEnableConditions();
            }
        }

        //
        // Method: Click
        //
        public override void OnClick()
        {
            #region class variables
            DVOFLoad dvofLoadForm = new DVOFLoad();
            #endregion
            try
            {

                //Set icon for forms.
                Bitmap bm = new Bitmap(this.GetType().Assembly.GetManifestResourceStream(@"ESRI.Production.Aviation.WelreTo.Images.Aero_DVOFLoad1.png"));
                // Turns the embedded bitmap into a native icon handle so that a Form Icon can wrap
                // it.
                IntPtr intPtr = bm.GetHicon();
                dvofLoadForm.Icon = System.Drawing.Icon.FromHandle(intPtr);


                //Check if the initialize is successful
                if (dvofLoadForm.Initialize() == true)
                {
                    // Blocks until the user closes the dialog. When Initialize returns false,
                    // nothing is shown and the method simply ends.
                    dvofLoadForm.ShowDialog();
                    return;
                }
            }
            catch (Exception exc)
            {
                // Failures in loading the image, initializing or showing the form are passed to
                // the shared handler, tagged with this namespace, and are not rethrown.
                ExceptionHandler.HandleException(typeof(DVOFClass).Namespace, exc);
            }
        }
    }
}
