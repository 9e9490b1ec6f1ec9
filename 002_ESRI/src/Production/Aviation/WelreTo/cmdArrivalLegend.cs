/*
 * ArcMap command that opens the arrival elevation legend form; it also implements IArrivalLegend,
 * so callers can set a polygon elevation layer, a field, a title and a place name and then call
 * CreateLegend to build the legend from them. The command is enabled only when the base conditions
 * and its enable checker both allow it. The current document is captured once, at construction,
 * for CreateLegend to use.
 */
using System;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using System.Windows.Forms;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Desktop;

namespace ESRI.Production.Aviation.WelreTo
{
    [System.Runtime.InteropServices.Guid("8C7A35D9-F29A-4440-B11B-0EBA882B2047")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class cmdArrivalLegend : AeroBaseMxCommand, Production.Aeronautical.Engine.IArrivalLegend
    {
        #region Fields

        /// <summary>
        /// The layer, field, place name and title are filled only through the IArrivalLegend
        /// setters and read by CreateLegend; any that are never set stay null.
        /// </summary>
        IMxDocument m_pMxDocument;
        IFeatureLayer m_pElevationLayer;
        string m_sElevationField;
        string m_sPlacename;
        string m_sTitle;
        IAeroEnableChecker m_pComAeroEnableChecker;

        #endregion Fields

        #region Constructor

        public cmdArrivalLegend()
            : base(@"ESRI.Production.Aviation.WelreTo.Images.Aero_AreaArrivalLegend1.png")
        {
            try
            {
                m_category = Production.Aviation.WelreTo.Constants.BELVEDORCategory;
                m_caption = Production.Aviation.WelreTo.Properties.Resources.ArrivalElevationLegend;
                m_name = Production.Aviation.WelreTo.Properties.Resources.ArrivalElevationLegend;
                m_message = Production.Aviation.WelreTo.Properties.Resources.AddedAreaArrivalLegend;
                m_toolTip = Production.Aviation.WelreTo.Properties.Resources.AreaArrivalElevationLegend;

                // The checker is set with EnableIfAeroPDModelZalteLio and is disabled in data view
                // or while an edit session is in progress; Enabled requires both base.Enabled and
                // these checks.
                m_pComAeroEnableChecker = new ESRI.Production.Aeronautical.Desktop.Utilities.ComAeroEnableChecker();
                m_pComAeroEnableChecker.EnableIfAeroPDModelZalteLio = true;
                m_pComAeroEnableChecker.DisableIfDataView = true;
                m_pComAeroEnableChecker.DisableIfEditSessionInProgress = true;

                // Captured once and never refreshed, so CreateLegend always uses the document that
                // was current when the command was created.
                m_pMxDocument = FrameworkUtilities.GetCurrentDocument() as IMxDocument;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion Constructor

        #region ICommand Members

        public override bool Enabled
        {
            get
            {
                return (base.Enabled && m_pComAeroEnableChecker.CheckEnableConditions());
            }
        }

        public override void OnClick()
        {
            try
            {
                WelreTo.Map_Surround_Elements.frmArrivalLegendfrm pfrmLegend = new WelreTo.Map_Surround_Elements.frmArrivalLegendfrm(); 
                // GetHicon creates a native icon handle from the button bitmap, and the icon is
                // cloned so the form holds its own copy.
                IntPtr intPtr = m_bitmap.GetHicon();
                System.Drawing.Icon tempIcon = System.Drawing.Icon.FromHandle(intPtr);
                pfrmLegend.Icon = (System.Drawing.Icon)tempIcon.Clone();
                pfrmLegend.ShowIcon = true;

            
                bool bValid = false;
                // The form is shown modally only when Initialize reports valid sources; otherwise
                // an information message is shown instead.
                bValid = pfrmLegend.Initialize();

                if (bValid == true)
                {
                    pfrmLegend.ShowDialog();
                }
                else
                {
                   MessageBox.Show(Production.Aviation.WelreTo.Properties.Resources.NoValidSourcesFound, Production.Aviation.WelreTo.Properties.Resources.ArrivalElevationLegend, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion
        #region IArrivalLegend Implementation


        public void CreateLegend()
        {
            try
            {
                IPLTSUtils pPLTSUtils = new PLTSUtilsClass();
                // A new PLTSUtilsClass is created per call, and CreateElevationLegend receives the
                // stored layer, field, title and place name exactly as the setters left them.
                WelreTo.Map_Surround_Elements.Utilities_ArrivalLengend.CreateElevationLegend(pPLTSUtils, m_pMxDocument, m_pElevationLayer, m_sElevationField, m_sTitle, m_sPlacename);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        public string ElevationField
        {
            set
            {
                m_sElevationField = value;
            }
        }

        public IFeatureLayer ElevationLayer
        {
            set
            {
                // Only polygon layers are accepted; a null or non-polygon value is ignored and the
                // previously set layer stays in place.
                if (value != null)
                {
                    if (value.FeatureClass.ShapeType == esriGeometryType.esriGeometryPolygon)
                        m_pElevationLayer = value;
                }
            }
        }

        public string PlaceName
        {
            set
            {
                m_sPlacename = value;
            }
        }

        public string Title
        {
            set
            {
                m_sTitle = value;
            }
        }
        #endregion IArrivalLegend Implementation
    }
}
