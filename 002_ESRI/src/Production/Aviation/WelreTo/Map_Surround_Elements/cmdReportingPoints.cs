/*
 * Adds a reporting points element for the focus map to the page layout, centers it on the visible
 * area and leaves it selected. The command is disabled in data view and during an edit session.
 * OnClick first requires a product instance for the focus map and shows a message if there is
 * none. It then checks the document's maps for a published Waypoints point layer, which decides
 * whether the element gets a source class name. After that it positions and inserts the element,
 * then redraws only the graphics and the selection area.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.Map_Surround_Elements
{
    [Guid("8C96A1A8-4A24-4849-BAED-83BD3EBCF312")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("cmdReportingPoints_NET.cmdReportingPoints")]
    [ComVisible(true)]
    public class cmdReportingPoints : ESRI.Production.Aeronautical.Desktop.Commands.AeroBaseMxCommand
    {
        private ComAeroEnableChecker m_pEnableChecker;
        /// <summary>
        /// Read on each click to check that the focus map has a product instance.
        /// </summary>
        private IPCatEnvironment m_pPCatEnvironment;
        private IMxDocument m_pMxDoc;

        public cmdReportingPoints() :
            base("ESRI.Production.Aviation.WelreTo.Images.Aero_ReportingPoints1.png")
        {
            try
            {
                m_caption = Properties.Resources.ReportingPoints;
                m_toolTip = Properties.Resources.ReportingPoints;
                m_message = Properties.Resources.RepPointsCmdMessage;
                m_category = Constants.BELVEDORCategory;
                // Builds the name from the category and caption joined by an underscore, so a
                // category "Cat" and caption "Points" give "Cat_Points".
                m_name = m_category + "_" + m_caption;//localizable text
                m_helpID = 35030;
                m_pEnableChecker = new ComAeroEnableChecker();
                m_pEnableChecker.EnableIfAeroPDModelZalteLio = true;
                m_pEnableChecker.DisableIfDataView = true;
                // Besides the data view and product model checks, this also keeps the command
                // disabled while an edit session is open.
                m_pEnableChecker.DisableIfEditSessionInProgress = true;

                m_pPCatEnvironment = AeroReferenceUtilities.PCatEnvironment;

                m_pMxDoc = FrameworkUtilities.GetCurrentDocument() as IMxDocument; // Dynamic Cast
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        public override bool Enabled
        {
            get { return (base.Enabled && m_pEnableChecker.CheckEnableConditions()); }
        }

        #region OnClick
        public override void OnClick()
        {
            try
            {

                // Without a product instance for the focus map, the user is told to select a
                // product and nothing is added.
                if (m_pPCatEnvironment.FocusMapPCatInstance == null)
                {
                    MessageBox.Show(Properties.Resources.RepPointsCmdSelProdMessage, Properties.Resources.ReportingPoints,
                        MessageBoxButtons.OK);
                    return;
                }

                m_pMxDoc.ActiveView.IsMapActivated = false;
                IGraphicsContainer pGraphicContainer = m_pMxDoc.ActiveView.GraphicsContainer;
                if (pGraphicContainer == null) return;
                // Create the element
                IReportingPoints pElement = new ReportingPoints();

                //check if waypoints is published if not, do not set the source class name
                IFeatureLayer pWPFeatLayer;
                // Maps are checked in order from index 0. The first one holding a point layer for
                // the Waypoints class sets SourceClassName and stops the loop. If no map has one,
                // SourceClassName is left unset.
                for (int i = 0; i <= m_pMxDoc.Maps.Count - 1; i++)
                {
                    pWPFeatLayer = CartoUtilities.Map_GetFeatureLayerFromFeatureClassName(m_pMxDoc.Maps.get_Item(i), "Waypoints", esriGeometryType.esriGeometryPoint, false);
                    if (pWPFeatLayer != null)
                    {
                        pElement.SourceClassName = "Waypoints";
                        break;
                    }
                }

                // The element is always bound to the focus map, even when Waypoints was found in a
                // different map.
                pElement.Map = m_pMxDoc.FocusMap;
                IElement pTemp = (IElement)pElement;
                pTemp.Activate(((IActiveView)DotNetArcApplicationProperties.PageLayout).ScreenDisplay);
                IArea pArea = pTemp.Geometry as IArea;
                IArea pMapArea = m_pMxDoc.ActiveView.Extent as IArea;
                ITransform2D pXform = (ITransform2D)pTemp;
                // The move shifts the element's centroid onto the extent's centroid. For example,
                // an extent centered at (20, 15) and an element at (5, 5) give a move of (15, 10).
                pXform.Move(pMapArea.Centroid.X - pArea.Centroid.X, pMapArea.Centroid.Y - pArea.Centroid.Y);
                IGraphicsContainerSelect pContainerSelect = pGraphicContainer as IGraphicsContainerSelect;
                // Clearing the selection before insertion keeps earlier selected elements from
                // staying highlighted alongside the new one.
                pContainerSelect.UnselectAllElements();
                pGraphicContainer.AddElement(pElement as IElement, 0);
                //Only the graphics of the container are refreshed; redrawing the entire layout view
                //could cause an access violation when custom chart grids are added around the reporting points.
                IActiveView pAV = pGraphicContainer as IActiveView;
                pAV.PartialRefresh(esriViewDrawPhase.esriViewGraphics, null, null);
                IGraphicsContainerSelect pContSel = pGraphicContainer as IGraphicsContainerSelect;
                pContSel.UnselectAllElements();
                pContSel.SelectElement(pElement as IElement);
                IEnvelope pEnvelope = new EnvelopeClass();
                // The element's screen bounds limit the selection redraw below to the area the new
                // element covers.
                pTemp.QueryBounds(m_pMxDoc.ActiveView.ScreenDisplay, pEnvelope);
                pAV.PartialRefresh(esriViewDrawPhase.esriViewGraphicSelection, null, pEnvelope);
            
            }
            catch(Exception ex)
            {
                 // The error message is shown to the user before it is passed to the common
                 // exception handler.
                 MessageBox.Show(ex.Message, Properties.Resources.ReportingPoints, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        #endregion OnClick
    }
}
