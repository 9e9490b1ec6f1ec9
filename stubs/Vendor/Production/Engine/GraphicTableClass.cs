// Stand-in for the vendor's graphic table engine graphic table coclass: a table element on the page layout. Its
// updater fills the table builder's template; the table is then laid out from the template at the element's upper
// left corner (sizes in points, converted to the page's units): its geometry is the table's rectangle, and each cell
// gives text elements for its texts and line elements for its borders (nothing is drawn).
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public class GraphicTableClass : ElementBase, IGraphicTable, IGraphicTableContent, IGraphicTableCustom, IGteUnitScalingOptions,
        IGraphicTableRef, IGteGenericTable, IFrameProperties
    {
        private IGteTableUpdater m_ipTableUpdater;
        private readonly List<IElement> m_elements = new List<IElement>();

        public GraphicTableClass() { Type = "GraphicTable"; }

        public IGteTableBuilder TableBuilder { get; set; }

        public IGteTableUpdater TableUpdater
        {
            get { return m_ipTableUpdater; }
            set
            {
                if (m_ipTableUpdater != null)
                    m_ipTableUpdater.Uninitialize();
                m_ipTableUpdater = value;
                if (m_ipTableUpdater != null)
                    m_ipTableUpdater.Initialize(this);
            }
        }

        public IGteDataContentDefinition DataContentDefinition { get; set; }
        public gtePropertyPage StandardPages { get; set; }
        public bool EnableScaling { get; set; }
        public IGteUnitScaler Scaler { get; set; }
        public gteUnits XUnits { get; set; }
        public gteUnits YUnits { get; set; }
        public gteScaleDimensions ScaleDimensions { get; set; }
        public IBackground Background { get; set; }

        /// <summary>The text and border elements of the laid out table.</summary>
        public IList<IElement> Elements { get { return m_elements; } }

        public void InvalidateDataContent()
        {
            Refresh();
        }

        /// <summary>The updater fills the builder's template, then the table is laid out again.</summary>
        public void Refresh()
        {
            IGteTableUpdaterGenerate ipGenerate = m_ipTableUpdater as IGteTableUpdaterGenerate;
            if (ipGenerate != null)
            {
                if (TableBuilder == null)
                    TableBuilder = new GteInteractiveTableBuilderClass();
                ipGenerate.UpdateDataDefinition(DataContentDefinition);
                ipGenerate.UpdateTableBuilder(TableBuilder);
                ipGenerate.UpdateGeneratedTable(this);
            }
            Layout();
        }

        private void Layout()
        {
            m_elements.Clear();
            IGteInteractiveTableBuilder ipBuilder = TableBuilder as IGteInteractiveTableBuilder;
            GteGenericTableTemplateClass oTemplate = ipBuilder == null ? null : ipBuilder.Template as GteGenericTableTemplateClass;
            if (oTemplate == null)
                return;

            double dFactor = PointsToPage();
            double[] x = new double[oTemplate.ColumnsCount + 1];
            double[] y = new double[oTemplate.RowsCount + 1];
            for (int c = 0; c < oTemplate.ColumnsCount; c++)
                x[c + 1] = x[c] + oTemplate.get_ColumnWidth(c) * dFactor;
            for (int r = 0; r < oTemplate.RowsCount; r++)
                y[r + 1] = y[r] + oTemplate.get_RowHeight(r) * dFactor;

            double dLeft = 0, dTop = y[oTemplate.RowsCount];
            if (m_geometry != null && !m_geometry.IsEmpty)
            {
                dLeft = m_geometry.Envelope.XMin;
                dTop = m_geometry.Envelope.YMax;
            }
            IEnvelope ipTable = new EnvelopeClass();
            ipTable.PutCoords(dLeft, dTop - y[oTemplate.RowsCount], dLeft + x[oTemplate.ColumnsCount], dTop);
            m_geometry = GeometryUtilities.Envelope_GetPolygon(ipTable);

            for (int r = 0; r < oTemplate.RowsCount; r++)
            {
                for (int c = 0; c < oTemplate.ColumnsCount; c++)
                {
                    IGteCellsRange ipRange = oTemplate.GetMergedRange(r, c);
                    if (ipRange.StartRowIndex != r || ipRange.StartColumnIndex != c)
                        continue;
                    double dXMin = dLeft + x[c], dXMax = dLeft + x[c + ipRange.ColumnsCount];
                    double dYMax = dTop - y[r], dYMin = dTop - y[r + ipRange.RowsCount];
                    AddTexts(oTemplate, r, c, dXMin, dYMin, dXMax, dYMax, dFactor);
                    AddBorder(oTemplate.BorderSymbol(r, c, gteBorderType.Left), dXMin, dYMin, dXMin, dYMax);
                    AddBorder(oTemplate.BorderSymbol(r, c, gteBorderType.Top), dXMin, dYMax, dXMax, dYMax);
                    AddBorder(oTemplate.BorderSymbol(r, c, gteBorderType.Right), dXMax, dYMin, dXMax, dYMax);
                    AddBorder(oTemplate.BorderSymbol(r, c, gteBorderType.Bottom), dXMin, dYMin, dXMax, dYMin);
                }
            }
        }

        private void AddTexts(GteGenericTableTemplateClass oTemplate, int iRow, int iColumn, double dXMin, double dYMin, double dXMax, double dYMax, double dFactor)
        {
            IGteCellContentElements ipContent = oTemplate.GetCellContent(iRow, iColumn);
            double dOffset = 0;
            for (int i = 0; i < ipContent.ElementsCount; i++)
            {
                GteCellTextElementClass oText = ipContent.get_element(i) as GteCellTextElementClass;
                if (oText == null)
                    continue;
                ITextSymbol ipSymbol = (ITextSymbol)((IClone)oText.TextSymbol).Clone();
                double dX, dY;
                switch (oText.HorizontalAlignment)
                {
                    case gteCEHorzAlignmentType.Left:
                        dX = dXMin + oText.Left * dFactor;
                        ipSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHALeft;
                        break;
                    case gteCEHorzAlignmentType.Right:
                        dX = dXMax - oText.Right * dFactor;
                        ipSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHARight;
                        break;
                    default:
                        dX = (dXMin + dXMax) / 2;
                        ipSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHACenter;
                        break;
                }
                switch (oText.VerticalAlignment)
                {
                    case gteCEVertAlignmentType.Top:
                        dY = dYMax - oText.Top * dFactor - dOffset;
                        ipSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVATop;
                        break;
                    case gteCEVertAlignmentType.Bottom:
                        dY = dYMin + oText.Bottom * dFactor + dOffset;
                        ipSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVABottom;
                        break;
                    default:
                        dY = (dYMin + dYMax) / 2 - dOffset;
                        ipSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVACenter;
                        break;
                }
                double dWidth, dHeight;
                oText.Measure(false, out dWidth, out dHeight);
                dOffset += dHeight * dFactor;
                IPoint ipPoint = new PointClass();
                ipPoint.PutCoords(dX, dY);
                m_elements.Add(CartoUtilities.Element_BuildTextElement(ipPoint, ipSymbol, oText.Text, ipSymbol.Angle));
            }
        }

        private void AddBorder(ILineSymbol ipSymbol, double dX1, double dY1, double dX2, double dY2)
        {
            if (ipSymbol == null || (ipSymbol.Color != null && ipSymbol.Color.NullColor))
                return;
            IPointCollection ipLine = new PolylineClass();
            object missing = System.Type.Missing;
            IPoint ipFrom = new PointClass(), ipTo = new PointClass();
            ipFrom.PutCoords(dX1, dY1);
            ipTo.PutCoords(dX2, dY2);
            ipLine.AddPoint(ipFrom, ref missing, ref missing);
            ipLine.AddPoint(ipTo, ref missing, ref missing);
            m_elements.Add((IElement)CartoUtilities.Element_BuildPolylineElement((IPolyline)ipLine, ipSymbol));
        }

        /// <summary>Page units per point (the current page layout's units; inches when there is none).</summary>
        private static double PointsToPage()
        {
            IPageLayout ipPageLayout = DotNetArcApplicationProperties.PageLayout;
            esriUnits eUnits = ipPageLayout == null || ipPageLayout.Page == null ? esriUnits.esriInches : ipPageLayout.Page.Units;
            return SystemUtilities.Units_ConvertUnits(1, esriUnits.esriPoints, eUnits);
        }
    }
}
