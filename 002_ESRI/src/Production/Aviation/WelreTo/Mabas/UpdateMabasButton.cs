#pragma warning disable 1591

using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo.Mabas
{
    /// <summary>
    /// Button that launches the MABAS window.
    /// </summary>
	[Guid("2C8A80F3-DD06-438F-B11D-852D9EB1C1A5")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("UpdateMabasButton_NET.UpdateMabasButton")]
	[ComVisible(true)]
	public class UpdateMabasButton : Aeronautical.Desktop.Commands.AeroBaseMxCommand
	{
		private ComAeroEnableChecker m_pEnableChecker;

        /// <summary>
        /// Class constructor
        /// </summary>
        public UpdateMabasButton() 
		: 
			base("ESRI.Production.Aviation.WelreTo.Images.Aero_UpdateMabas2.png")
        {

			try
			{
				base.m_caption = Resources.MabasUpdateCaption;
				// localizable text
				base.m_toolTip = Resources.MabasUpdateCaption; // localizable text 
                base.m_message = Resources.MabasMessage;
                //This will be the name of the category that these comands will be displayed in
				base.m_category = Constants.BELVEDORCategory;

				// The command name is built from category and caption, so changing the localized
				// caption also changes the name.
				base.m_name = m_category + "_" + m_caption;
				base.m_helpID = 35047;

				m_pEnableChecker = new ComAeroEnableChecker();
				// The enable checker adds its own conditions on top of the base Enabled test; both
				// must hold for the button to be active.
				m_pEnableChecker.EnableIfAeroPDModelZalteLio = true;
				// The window writes to the database itself, so the command stays off while an edit
				// session is open.
				m_pEnableChecker.DisableIfEditSessionInProgress = true;
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(
					base.GetType().Namespace,
					ex);
			}
        }

        /// <summary>
        /// Return the Enabled status of the munu item depending on the overall
        /// status of any required conditions. Call base (HardCodedEnabledChecker) for IsProductionDatabse() testing
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public override bool Enabled
        {
            get
            {
                // The base check runs first and the extra conditions are only checked when it
                // passes.
                return base.Enabled && (m_pEnableChecker.CheckEnableConditions());
            }
        }



        /// <summary>
        /// Occurs when the menu item is clicked.
        /// </summary>
        public override void OnClick()
        {
            try
            {

                frmUpdateMabas pfrmUpdateMabas = new frmUpdateMabas();

                // GetHicon allocates an icon handle; FromHandle does not take ownership, so the
                // clone is what the form keeps.
                var hIcon = m_bitmap.GetHicon();
                var icon = System.Drawing.Icon.FromHandle(hIcon);
                pfrmUpdateMabas.Icon = icon.Clone() as System.Drawing.Icon;
                pfrmUpdateMabas.ShowIcon = true;
                // Modal: the click returns only after the window is closed.
                pfrmUpdateMabas.ShowDialog();

            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(
                    this.GetType().Namespace,
                    ex);
            }
        }
    }
}
#pragma warning restore 1591
