/*
 * Adds hollow scale bars to the page layout below the focus map's frame, choosing them from the
 * scale-dependent settings the caller supplies. Run checks the inputs, stores them and sorts the
 * settings by map scale. It then creates one surround frame for each scale bar setting of the
 * entry matched to the current map scale. The frames are stacked and centered from the bottom of
 * the map frame, then added to the layout and redrawn. Run catches and logs any exception, so the
 * caller never receives one.
 */
namespace ESRI.Production.Nautical.Commands.Workers
{
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.ADF.CATIDs;
    using ESRI.Production.Nautical.Common.Utilities;
    using ESRI.Production.Engine;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Display;
    using ESRI.ArcGIS.Geometry;

    /// <summary>
    /// Each instance keeps its PageLayout and settings list from the last Run call that passed the
    /// parameter check.
    /// </summary>
    [Guid("9447318A-E2F2-405F-A1BC-F798F281DC87")]
    public class ScaleBarWorker
    {
        #region Constants
        /// <summary>
        /// Assigned to each scale bar's BarHeight.
        /// </summary>
        private const int SCALE_BAR_HEIGHT = 3;
        private const float SCALE_BAR_LINE_WIDTH = 0.49f;
        private const float UNIT_LABEL_GAP = 1.5f;
        /// <summary>
        /// Used both as the scale bar's own label gap and, after converting from centimeters to
        /// page units, as the vertical gap between stacked bars.
        /// </summary>
        private const float LABEL_GAP = 0.5f;
        private const int FONT_SIZE = 6;
        private const float DELTA_Y_OFFSET_IN_CENTIMETERS = 0.5f;
        private const float MIN_Y = 0;
        #endregion

        #region Properties
        public IPageLayout PageLayout { get; private set; }

        public List<ScaleBarsSettingsByMapScale> ScaleBarsSettingsByMapScaleSet { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// A null layout, a null list or an empty list makes Run return without doing anything,
        /// which also guarantees that Last() later has an entry to return.
        /// </summary>
        private bool CheckParameters(List<ScaleBarsSettingsByMapScale> scaleBarsSettingsByMapScaleSet, IPageLayout ipPageLayout)
        {
            if (ipPageLayout == null) 
                return false;
            if (scaleBarsSettingsByMapScaleSet == null)
                return false;
            if (scaleBarsSettingsByMapScaleSet.Count == 0)
                return false;
            return true;
        }


        private void InitParameters(List<ScaleBarsSettingsByMapScale> scaleBarsSettingsByMapScaleSet, IPageLayout ipPageLayout)
        {
            ScaleBarsSettingsByMapScaleSet = scaleBarsSettingsByMapScaleSet;
            // Sorts the caller's list in place, ascending by MapScale; the settings lookup depends
            // on this order.
            ScaleBarsSettingsByMapScaleSet.Sort((x, y) => x.MapScale.CompareTo(y.MapScale));
            PageLayout = ipPageLayout;
        }


        /// <summary>
        /// Creates and shows scale bars in accordance with the specified settings.
        /// </summary>
        public void Run(List<ScaleBarsSettingsByMapScale> scaleBarsSettingsByMapScaleSet, IPageLayout ipPageLayout)
        {
            try
            {
                if (!CheckParameters(scaleBarsSettingsByMapScaleSet, ipPageLayout))
                    return;
                
                InitParameters(scaleBarsSettingsByMapScaleSet, ipPageLayout);

                // ToArray runs the iterator once. Without it, each of the two following passes
                // would create fresh frames, and the positions set while arranging would be lost
                // before the frames are added.
                var mapSurroundFrames = CreateMapSurrounFrames().ToArray();
                ArrangeElementsInMapFrame(mapSurroundFrames);
                ShowElementsInPageLayout(mapSurroundFrames);
            }
            catch (Exception err)
            {
                ExceptionHandler.WriteMessage(GetType().Namespace, err.Message);
            }
        }

        private IEnumerable<IMapSurroundFrame> CreateMapSurrounFrames()
        {
            var map = ((IActiveView)PageLayout).FocusMap;
            var mapFrameElement = ((IGraphicsContainer)PageLayout).FindFrame(map);
            var mapFrame = (IMapFrame)mapFrameElement;
            // Every frame is created as a hollow scale bar.
            var scaleBarUID = new UIDClass { Value = "esriCarto.HollowScaleBar" };
            ScaleBarsSettingsByMapScale scaleBarsSettings = GetScaleBarsSettingsByMapScale(map.MapScale);
            // A matched entry with no settings list produces no frames.
            if (scaleBarsSettings.ScaleBarsSettings != null)
            {
                foreach (ScaleBarSettings scaleBarSetting in scaleBarsSettings.ScaleBarsSettings)
                {
                    var mapSurroundFrame = mapFrame.CreateSurroundFrame(scaleBarUID, null);
                    InitScaleBar(scaleBarSetting, (IScaleBar)mapSurroundFrame.MapSurround);
                    yield return mapSurroundFrame;
                }
            }
        }


        /// <summary>
        /// Returns the first entry whose MapScale is at least the given scale, otherwise the entry
        /// with the largest scale. Example: with entries at 10,000, 50,000 and 200,000, a map at
        /// 30,000 gets the 50,000 entry and a map at 500,000 gets the 200,000 entry.
        /// </summary>
        private ScaleBarsSettingsByMapScale GetScaleBarsSettingsByMapScale(double dMapScale)
        {
            foreach (var scaleBarsSettingsByMapScale in ScaleBarsSettingsByMapScaleSet)
            {
                if (scaleBarsSettingsByMapScale.MapScale >= dMapScale)
                    return scaleBarsSettingsByMapScale;
            }

            return ScaleBarsSettingsByMapScaleSet.Last();
        }


        /// <summary>
        /// Each call builds a new symbol: no fill color and a black outline of width 0.5.
        /// </summary>
        private IFillSymbol GetFillSymbol()
        {
            var fillSymbol = new SimpleFillSymbolClass();
            fillSymbol.Color = new RgbColorClass() { NullColor = true };

            var outline = new SimpleLineSymbolClass();
            outline.Width = 0.5;
            outline.Color = new RgbColorClass() { Red = 0, Green = 0, Blue = 0, Transparency = 255 };
            fillSymbol.Outline = outline;

            return fillSymbol;
        }


        private void InitScaleBar(ScaleBarSettings scaleBarSettings, IScaleBar ipScaleBar)
        {
            // Fill symbols are set only on scale bar types that have two fill slots, and each slot
            // gets its own instance.
            if (ipScaleBar is IDoubleFillScaleBar)
            {
                ((IDoubleFillScaleBar)ipScaleBar).FillSymbol1 = GetFillSymbol();
                ((IDoubleFillScaleBar)ipScaleBar).FillSymbol2 = GetFillSymbol();
            }

            ipScaleBar.Units = scaleBarSettings.Units;
            ipScaleBar.UnitLabelGap = UNIT_LABEL_GAP;
            ipScaleBar.UnitLabelPosition = esriScaleBarPos.esriScaleBarBeforeLabels;
            ipScaleBar.UnitLabelSymbol = new TextSymbolClass() { Size = FONT_SIZE };
            ipScaleBar.ResizeHint = esriScaleBarResizeHint.esriScaleBarFixed;
            ipScaleBar.Division = scaleBarSettings.MaxDivision;
            ipScaleBar.Divisions = scaleBarSettings.DivisionsCount;
            ipScaleBar.Subdivisions = scaleBarSettings.SubdivisionsCount;
            ipScaleBar.DivisionsBeforeZero = scaleBarSettings.DivisionsCountBeforeZero;
            ipScaleBar.BarHeight = SCALE_BAR_HEIGHT;
            ipScaleBar.LabelPosition = esriVertPosEnum.esriBottom;
            ipScaleBar.LabelGap = LABEL_GAP;
            ipScaleBar.LabelFrequency = esriScaleBarFrequency.esriScaleBarDivisions;
            ipScaleBar.LabelSymbol = new TextSymbolClass() { Size = FONT_SIZE };
        }


        /// <summary>
        /// Stacks the frames upward from the map frame's bottom edge, centering each one
        /// horizontally.
        /// </summary>
        private void ArrangeElementsInMapFrame(IEnumerable<IMapSurroundFrame> mapSurroundFrames)
        {
            var mapEnvelope = ((IElement)((IGraphicsContainer)PageLayout).FindFrame(((IActiveView)PageLayout).FocusMap)).Geometry.Envelope;

            esriUnits eUnit = PageLayout.Page.Units;

            double top = 0;
            double mapCenterX = mapEnvelope.Width / 2;
            // Converted into the page's own units so that it can be added to page-unit heights.
            var labelGap = (float)new UnitConverterClass().ConvertUnits(LABEL_GAP, esriUnits.esriCentimeters, eUnit);

            foreach (var mapSurroundFrame in mapSurroundFrames)
            {
                var currentEnvelope = mapSurroundFrame.CalculateEnvelope(eUnit);
                var scaleBarCenterX = currentEnvelope.Width / 2;
                // Example: with a map frame 8 wide and a bar 3 wide, the bar is shifted by XMin +
                // 2.5, which centers it.
                currentEnvelope.Offset(mapEnvelope.XMin + (mapCenterX - scaleBarCenterX), mapEnvelope.YMin + top);
                ((IElement)mapSurroundFrame).Geometry = (IGeometry)((IClone)currentEnvelope).Clone();
                // The next frame starts above this one's height plus the gap.
                top = top + currentEnvelope.Envelope.Height + labelGap;
            }
        }


        private void ShowElementsInPageLayout(IEnumerable<IMapSurroundFrame> mapSurroundFrames)
        {
            foreach (var mapSurroundFrame in mapSurroundFrames)
            {
                // Each element is added at position 0 and only its own area is redrawn in the
                // graphics phase.
                var elm = (IElement)mapSurroundFrame;
                ((IGraphicsContainer)PageLayout).AddElement(elm, 0);
                ((IActiveView)PageLayout).PartialRefresh(esriViewDrawPhase.esriViewGraphics, elm, null);
            }
        }
        #endregion
    }
}
