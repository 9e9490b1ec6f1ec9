/*
 * Defines the toolbar command that opens the navaid symbology form for selected navaids. The
 * constructor sets resource-based text, the help ID and an enable checker that blocks the command
 * during edit sessions. Enabled combines that checker with the base state, and OnClick creates the
 * form and shows it only when the form reports itself valid.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Engine;
using ESRI.Production.Aviation.WelreTo.Properties;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Update Navaid symbology on selected navaids.
    /// </summary>
    [ComVisible(true), Guid("96FA17D8-1202-442F-A446-7D0CAA47BD63")]
    [ClassInterface(ClassInterfaceType.None)]
    public class NavaidSymbologyCommand : AeroBaseMxCommand
    {
        private ComAeroEnableChecker m_oEnableChecker = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public NavaidSymbologyCommand()
            : base("ESRI.Production.Aviation.WelreTo.Images.Aero_NavaidSymbology.png")
        {
            m_category = Constants.BELVEDORCategory;

            m_caption = Resources.NavaidSymbologyCaption;
            // The internal name joins category and caption with an underscore; for example,
            // category X and caption Y give X_Y.
            m_name = m_category + "_" + m_caption;
            m_message = Resources.NavaidSymbologyDescription;
            m_toolTip = Resources.NavaidSymbologyCaption;
            m_helpID = 35037;

            m_oEnableChecker = new ComAeroEnableChecker();
            m_oEnableChecker.EnableIfAeroPDModelZalteLio = true;
            m_oEnableChecker.DisableIfEditSessionInProgress = true;
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled && m_oEnableChecker.CheckEnableConditions();
            }
        }

        /// <summary>
        /// Called when [click].
        /// </summary>
        public override void OnClick()
        {
            try
            {
                // The form is created inside the try block, so errors raised while constructing it
                // also reach the exception handler.
                NavaidSymbologyForm oForm = new NavaidSymbologyForm();
                oForm.Icon = System.Drawing.Icon.FromHandle(m_bitmap.GetHicon()).Clone() as System.Drawing.Icon;
                oForm.ShowIcon = true;
                // When IsValid is false the form is never shown and the click does nothing
                // further.
                if (oForm.IsValid)
                {
                    oForm.ShowDialog();
                }
            }
            catch (Exception oException)
            {
                ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
        }
    }
}
