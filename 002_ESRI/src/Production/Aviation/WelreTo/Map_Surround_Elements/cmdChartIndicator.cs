/*
 * Adds a chart indicator graphic to the page layout and centers it on the area the active view
 * currently shows. The constructor sets the command's caption, tooltip, message and category and
 * sets up an enable checker. Enabled combines the base command's state with that checker. OnClick
 * creates the element and activates it on the layout's screen display. It then moves the element
 * to the view's center, inserts it into the active view's graphics container and redraws the view.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.Map_Surround_Elements
{
    #region cmdChartIndicator

    [Guid("05F46E68-FB5E-4064-A58F-9476FB3FEBF0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class cmdChartIndicator : ESRI.Production.Aeronautical.Desktop.Commands.AeroBaseMxCommand
    {
        private ComAeroEnableChecker m_pEnableChecker;
        private IMxDocument m_pMxDoc;

        /// <summary>
        /// Errors raised while the command is being set up go to ExceptionHandler, so construction
        /// still completes.
        /// </summary>
        public cmdChartIndicator()
            : base("ESRI.Production.Aviation.WelreTo.Images.bmp10901.bmp")
        {
            try
            {
                m_caption = Properties.Resources.ChartIndicator;
                m_toolTip = Properties.Resources.ChartIndicator;
                m_message = Properties.Resources.ChartIndicatorinLayoutView;
                m_category = Constants.BELVEDORCategory;
                m_name = Properties.Resources.ChartIndicator;

                // The checker enables the command only for the ZalteLio aeronautical production model
                // and disables it in data view, so OnClick runs against a page layout.
                m_pEnableChecker = new ComAeroEnableChecker();
                // The checker enables the command only for the ZalteLio aeronautical production
                // model and disables it in data view.
                m_pEnableChecker.EnableIfAeroPDModelZalteLio = true;
                m_pEnableChecker.DisableIfDataView = true;
                m_pMxDoc = FrameworkUtilities.GetCurrentDocument() as IMxDocument;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

        }

        public override bool Enabled
        {
            // The command is available only when the base command and the enable checker both
            // allow it.
            get { return (base.Enabled && m_pEnableChecker.CheckEnableConditions()); }
        }

        public override void OnClick()
        {
            try
            {
                IMxDocument pMxDoc = (IMxDocument)FrameworkUtilities.GetCurrentDocument();
                // Turning map activation off makes GraphicsContainer below return the page
                // layout's graphics, not the focus map's.
                pMxDoc.ActiveView.IsMapActivated = false;
                IGraphicsContainer pGraphicContainer = pMxDoc.ActiveView.GraphicsContainer;
                if (pGraphicContainer == null) return;

                //create chart indicator
                IElement pTemp = new ChartIndicator();
                // The element is activated on the layout's screen display before its Geometry is
                // read for centering.
                pTemp.Activate(((IActiveView)DotNetArcApplicationProperties.PageLayout).ScreenDisplay);
                ITransform2D pXform = (ESRI.ArcGIS.Geometry.ITransform2D)pTemp;
                IArea pArea = (ESRI.ArcGIS.Geometry.IArea)pTemp.Geometry;
                IArea pMapArea = (ESRI.ArcGIS.Geometry.IArea)pMxDoc.ActiveView.Extent;
                // The move shifts the element's centroid onto the extent's centroid. For example,
                // an extent centered at (10, 8) and an element centered at (2, 3) give a move of
                // (8, 5).
                pXform.Move(pMapArea.Centroid.X - pArea.Centroid.X, pMapArea.Centroid.Y - pArea.Centroid.Y);

                // Passing 0 as the z-order argument adds the element at the top of the container.
                pGraphicContainer.AddElement(pTemp, 0);
                IActiveView pActiveView = (IActiveView)pGraphicContainer;
                // A full Refresh redraws the whole view, not just the graphics phase.
                pActiveView.Refresh();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
        }
    }
    #endregion
}
