/*
 * Defines a COM-registered toolbar command that opens the cartographic feature migration wizard.
 * The constructor loads its text, category and help ID from resources and builds an enable
 * checker. Enabled consults that checker, and OnClick shows the wizard modally, using the button's
 * own image as the wizard's icon.
 */
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Engine;
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo.CartoMigration
{
    /// <summary>
    /// COM clients locate and create this command through this fixed GUID and ProgId, so changing
    /// them breaks existing registrations.
    /// </summary>
    [Guid("9930FF7C-D40E-4816-AFE3-C450F123ED0F")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("CartoFeatMigrationBtn_NET.CartoFeatMigrationBtn")]
    public class CartoFeatMigrationBtn : ESRI.Production.Aeronautical.Desktop.Commands.AeroBaseMxCommand
    {
        private ComAeroEnableChecker m_pEnableChecker;

        public CartoFeatMigrationBtn(): base("ESRI.Production.Aviation.WelreTo.Images.Aero_CartoFeatureMigration1.png")
        {
            try
            {
                m_caption = ESRI.Production.Aviation.WelreTo.Properties.Resources.CartoFeatMigration;
                m_toolTip = ESRI.Production.Aviation.WelreTo.Properties.Resources.CartoFeatMigration;
                m_message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CartoFeatMigMessage;
                m_category = Constants.BELVEDORCategory;
                // The name joins the category and the caption with an underscore, so it follows
                // the localized caption resource.
                m_name = m_category + "_" + m_caption;
                m_helpID = 35062;
                m_pEnableChecker = new ComAeroEnableChecker();
                m_pEnableChecker.EnableIfAeroPDModelZalteLio = true;

            }
            catch (Exception ex)
            {
                // Setup errors are reported rather than thrown, which leaves only the fields
                // assigned before the failure set.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        public override bool Enabled
        {
            // Because && short-circuits, the checker runs only when the base command already
            // reports enabled.
            get { return  base.Enabled && m_pEnableChecker.CheckEnableConditions(); }
        }

        public override void OnClick()
        {
            try
            {
                frmWizard f = new frmWizard();

                //Set the Icon for the form to match what is in the button bar
                IntPtr iconHandle = m_bitmap.GetHicon();
                Icon icon = Icon.FromHandle(iconHandle);
                f.Icon = (Icon)icon.Clone();
                f.ShowIcon = true;
                
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
    }
}
