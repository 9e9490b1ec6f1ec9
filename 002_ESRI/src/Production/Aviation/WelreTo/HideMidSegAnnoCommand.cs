/*
 * Adds a toolbar command that opens the mid-segment annotation hider dialog modally, with the
 * command's own bitmap as the dialog icon. The command is enabled only when the base command is
 * enabled and the enable checker's conditions hold.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;

using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Aviation.WelreTo.Forms;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Aviation.WelreTo.ATSMidSegAnnoHider;




namespace ESRI.Production.Aviation.WelreTo
{
    [ComVisible(true)]
    [Guid("525E8F74-CEA0-4C76-9594-7D8DEABE566B")]
    [ClassInterface(ClassInterfaceType.None)]
    public class HideMidSegAnnoCommand : AeroBaseMxCommand
    {
        #region Member variables

        private ComAeroEnableChecker m_oEnableChecker;

        #endregion Member variables

        // Constructor
        public HideMidSegAnnoCommand()
            : base("ESRI.Production.Aviation.WelreTo.Images.Aero_ATSMidSegHider.png")
        {
            m_category = Constants.BELVEDORCategory;

            m_caption = Resources.ATSMidSegAnnoHider_Caption;
            // The name joins category and caption, e.g. category C and caption T give C_T.
            m_name = m_category + "_" + m_caption;
            m_message = Resources.ATSMidSegAnnoHider_Message;
            m_toolTip = Resources.ATSMidSegAnnoHider_Caption;
            m_helpID = 35045;

            // The checker is set up with EnableIfAeroPDModelZalteLio and
            // DisableIfEditSessionInProgress; Enabled evaluates it each time the host asks.
            m_oEnableChecker = new ComAeroEnableChecker();
            m_oEnableChecker.EnableIfAeroPDModelZalteLio = true;
            m_oEnableChecker.DisableIfEditSessionInProgress = true;
            return;
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled && m_oEnableChecker.CheckEnableConditions();
            }
        }

        //The OnClick method is called when the user clicks on the button or menu item.
        public override void OnClick()
        {
            try
            {
                frmMidSegAnnoHider oFrmMidSegAnnoHider = new frmMidSegAnnoHider();

                // An icon is built from the bitmap handle and a clone of it goes to the form;
                // ShowDialog blocks until the dialog closes.
                IntPtr hIcon = m_bitmap.GetHicon();
                System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(hIcon);
                oFrmMidSegAnnoHider.Icon = icon.Clone() as System.Drawing.Icon;
                oFrmMidSegAnnoHider.ShowIcon = true;

                oFrmMidSegAnnoHider.ShowDialog();
            }
            catch (Exception exc)
            {
                // Errors are reported under the process class's namespace, not this command's.
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(apHideMideSegAnno).Namespace, exc);
            }
        }
    }
}
