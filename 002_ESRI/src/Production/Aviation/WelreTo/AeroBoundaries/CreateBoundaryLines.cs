/*
 * A toolbar command that, when its conditions allow, opens a modal chart selector dialog that
 * shows the command's own image as its window icon. The constructor fills in the display strings
 * and sets up an enable checker. Enabled combines the base state with that checker. Failures in
 * the constructor and in OnClick go to a shared exception handler, keyed by this namespace,
 * instead of propagating.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Desktop.Commands;
using stdole;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using System.Drawing;
using ESRI.Production.Aviation.WelreTo.Properties;
using System.Windows.Forms;

namespace ESRI.Production.Aviation.WelreTo.AeroBoundaries
{
    /// <summary>
    /// Command that opens the chart selector for creating boundary lines.
    /// </summary>
    [ProgIdAttribute("CreateBoundaryLines_NET.CreateBoundaryLines")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("2AC1B045-466D-42F3-BDDB-16BF2372D9D0")]
    public class CreateBoundaryLines : AeroBaseMxCommand
    {
        /// <summary>
        /// Created and configured in the constructor; Enabled consults it every time the command
        /// state is queried.
        /// </summary>
        private ComAeroEnableChecker m_pEnableChecker;

        /// <summary>
        /// The base receives the embedded image resource name; the resulting m_bitmap is what
        /// OnClick turns into the dialog icon.
        /// </summary>
        public CreateBoundaryLines()
            : base("ESRI.Production.Aviation.WelreTo.Images.Aero_CreateAirBoundaryLines.png")
        {
            try
            {
                m_caption = Properties.Resources.CreateABLinesCaption;
                m_toolTip = Properties.Resources.CreateABLinesCaption;
                m_message = Properties.Resources.CreateABLineMessage;
                m_category = Constants.BELVEDORCategory;
                m_name = Properties.Resources.CreateABLineName;
                m_helpID = 35046;
                m_pEnableChecker = new ComAeroEnableChecker();
                // Set right after creation, so the checker is configured before Enabled is first
                // read.
                m_pEnableChecker.EnableIfAeroPDModelZalteLio = true;
            }
            catch (Exception ex)
            {
                // Swallowing here lets the command object still be constructed if a resource
                // lookup or the checker setup throws.
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
        public override bool Enabled
        {
            get
            {
                // Requires both the base conditions and the data-model check; the checker is only
                // set to enable for the ZalteLio aeronautical model.
                return base.Enabled && m_pEnableChecker.CheckEnableConditions();
            }
        }
        /// <summary>
        /// Called when the button is clicked
        /// </summary>
        public override void OnClick()
        {
            try
            {
                frmChartSelector frmSelAreas = new frmChartSelector();
                // GetHicon creates a handle from the command bitmap; the form gets a cloned Icon
                // object rather than the one that wraps this raw handle.
                IntPtr pHicon = m_bitmap.GetHicon();
                Icon icon = Icon.FromHandle(pHicon) as Icon;
                frmSelAreas.Icon = icon.Clone() as System.Drawing.Icon;
                frmSelAreas.ShowIcon = true;
                // Modal, so OnClick returns only after the selector closes.
                frmSelAreas.ShowDialog();
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);                
            }
        }
    }
}
