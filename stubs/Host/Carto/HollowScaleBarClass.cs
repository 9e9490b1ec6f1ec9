// Stand-in for the host's HollowScaleBar coclass (carto): a scale bar's settings held; its size on the page
// follows from its divisions, units and the map's scale; nothing is drawn.
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    [ProgId("esriCarto.HollowScaleBar")]
    [System.Runtime.InteropServices.Guid("B6E493EA-BC29-41DD-AF18-C796DEDB1AED")]
    public class HollowScaleBarClass : IMapSurround, IScaleBar, IDoubleFillScaleBar, IQuerySize
    {
        public string Name { get; set; } = "Scale Bar";
        public IMap Map { get; set; }
        public esriUnits Units { get; set; } = esriUnits.esriKilometers;
        public double UnitLabelGap { get; set; } = 3;
        public esriScaleBarPos UnitLabelPosition { get; set; } = esriScaleBarPos.esriScaleBarAfterLabels;
        public ITextSymbol UnitLabelSymbol { get; set; } = new TextSymbolClass();
        public esriScaleBarResizeHint ResizeHint { get; set; } = esriScaleBarResizeHint.esriScaleBarAutoDivision;
        public decimal Division { get; set; } = 1;
        public short Divisions { get; set; } = 4;
        public short Subdivisions { get; set; } = 4;
        public short DivisionsBeforeZero { get; set; }
        public double BarHeight { get; set; } = 8;
        public esriVertPosEnum LabelPosition { get; set; } = esriVertPosEnum.esriAbove;
        public double LabelGap { get; set; } = 3;
        public esriScaleBarFrequency LabelFrequency { get; set; } = esriScaleBarFrequency.esriScaleBarDivisions;
        public ITextSymbol LabelSymbol { get; set; } = new TextSymbolClass();
        public IFillSymbol FillSymbol1 { get; set; } = new SimpleFillSymbolClass();
        public IFillSymbol FillSymbol2 { get; set; } = new SimpleFillSymbolClass();

        /// <summary>Width and height in points: the bar's ground length at the map scale, on paper, and the
        /// bar with a line of labels above it.</summary>
        public void QuerySize(ref double widthPoints, ref double heightPoints)
        {
            double ground = (double)Division * (Divisions + DivisionsBeforeZero) * DisplayTransformationClass.MetersPerUnit(Units);
            double scale = Map == null || Map.MapScale <= 0 ? 1 : Map.MapScale;
            widthPoints = ground / scale / 0.0254 * 72;
            heightPoints = BarHeight + LabelGap + (LabelSymbol == null ? 0 : LabelSymbol.Size);
        }

        public void QueryBounds(IDisplay Display, IEnvelope oldBounds, IEnvelope newBounds)
        {
            double w = 0, h = 0;
            QuerySize(ref w, ref h);
            ITransformation t = Display == null ? null : Display.DisplayTransformation as ITransformation;
            newBounds.PutCoords(oldBounds.XMin, oldBounds.YMin, oldBounds.XMin + SymbolBoundary.PointsToMap(t, w), oldBounds.YMin + SymbolBoundary.PointsToMap(t, h));
        }

        public void Refresh() { }
    }
}
