using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Aviation.WelreTo.MultiNavaids
{
    /// <summary>
    /// This GUID is the COM class identity the application registers; changing it makes existing
    /// toolbar placements lose the command.
    /// </summary>
    [Guid("E501C8CB-D7C8-4641-989F-FB795A97F554")]
    [ProgId("clsCrteMultiNavaids_NET.clsCrteMultiNavaids")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class clsCreateMultiNavaids : AeroBaseMxCommand
    {
        #region Fields
        private ComAeroEnableChecker m_pEnableChecker = null;

        #endregion

        #region Constructor
        public clsCreateMultiNavaids()
            : base("ESRI.Production.Aviation.WelreTo.Images.CreateMultiNavaidsBitmap.bmp")
        {
            try
            {
                m_caption = Properties.Resources.CreateMultiNavCaption;
                m_toolTip = Properties.Resources.CreateMultiNavTooltip;
                m_message = Properties.Resources.CreateMultiNavMessage;
                m_category = Constants.BELVEDORCategory;
                // The name combines category and caption, for example "<category>_<caption>".
                m_name = m_category + "_" + m_caption;
                m_helpID = 35048;

                m_pEnableChecker = new ComAeroEnableChecker();
                m_pEnableChecker.EnableIfAeroPDModelZalteLio = true;
                // Prevents creating navaids while an edit session is open.
                m_pEnableChecker.DisableIfEditSessionInProgress = true;
            }
            catch (Exception exc)
            {
                // Construction errors are reported here instead of propagating, so the COM object
                // is still created.
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }

        #endregion

        #region Overriden Class ArcMap Events

        public override bool Enabled
        {
            get
            {
                // Both the base conditions and the checker must pass, so the command is enabled
                // only with the ZalteLio aeronautical model loaded and no edit session running.
                return base.Enabled && m_pEnableChecker.CheckEnableConditions();
            }
        }

        public override void OnClick()
        {
            try
            {
                // first launch the UI form
                frmMultiNavaids pfrm = new frmMultiNavaids(true);

                // Use the command bitmap as the form icon
                IntPtr ptr = m_bitmap.GetHicon();
                System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(ptr);
                // The form gets its own copy of the icon rather than the one wrapping the raw
                // bitmap handle.
                pfrm.Icon = icon.Clone() as System.Drawing.Icon;
                pfrm.ShowIcon = true; // Showing the Icon in the form Title bar if this property is set to false icon disappears

                pfrm.DialogText = m_caption;
                // Shown modally, so OnClick returns only after the dialog closes.
                pfrm.ShowDialog();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }

        #endregion
    }
}
