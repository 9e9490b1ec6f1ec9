using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Output;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The BSB chart export format (an export format of the host, in its component category): the
    /// page layout is written as a BSB 3.0 raster chart (.kap) of the export's pixel bounds, its
    /// header naming the chart from the product's nautical metadata (title, edition and its date,
    /// panel scale) and georeferencing it from the map drawn. The stand-in host draws nothing into an
    /// export, so the raster holds the chart's paper colour only.
    /// </summary>
    [ComVisible(true), Guid("75A2F503-3863-4FC6-B32D-EF062F6400A8"), ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.ExportBSB")]
    public class ExportBSBClass : IExport, IExportBSB
    {
        /// <summary>The host's component category of export formats.</summary>
        public static readonly Guid ExportFormatsCategory = new Guid("{66A7ECF7-9BE1-4E77-A8C7-42D3C62A2590}");

        [ComRegisterFunction, ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            CategoryManager.AddClassToComponentCategory(registerType.GUID, ExportFormatsCategory);
        }

        [ComUnregisterFunction, ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            CategoryManager.RemoveClassFromComponentCategory(registerType.GUID, ExportFormatsCategory);
        }

        public ExportBSBClass()
        {
            Resolution = 300;
        }

        public string ExportFileName { get; set; }
        public int Resolution { get; set; }
        public IEnvelope PixelBounds { get; set; }
        public INauticalMetadata NauticalMetadata { get; set; }

        public string Name
        {
            get { return "BSB"; }
        }

        public string Filter
        {
            get { return "BSB (*.kap)|*.kap"; }
        }

        /// <summary>The device to draw the chart into: the stand-in host has none (0).</summary>
        public int StartExporting()
        {
            return 0;
        }

        /// <summary>Writes the chart file.</summary>
        public void FinishExporting()
        {
            int iWidth = Math.Max(1, (int)Math.Round(PixelBounds.Width));
            int iHeight = Math.Max(1, (int)Math.Round(PixelBounds.Height));
            IProductChartMetadata ipChart = NauticalMetadata as IProductChartMetadata;
            IProductCommonMetadata ipCommon = NauticalMetadata as IProductCommonMetadata;
            object oScale = null;
            IInstanceMetadataManager ipInstances = NauticalMetadata as IInstanceMetadataManager;
            INauticalMetadata ipPanel = ipInstances == null ? null : ipInstances.GetAllInstanceMetadata().Next();
            if (ipPanel != null)
            {
                oScale = ((IInstanceChartMetadata)ipPanel).PanelScale.Value;
            }

            StringBuilder oHeader = new StringBuilder();
            oHeader.Append("VER/3.0\r\n");
            oHeader.AppendFormat(CultureInfo.InvariantCulture, "CED/SE={0},RE=1,ED={1}\r\n", Text(ipCommon == null ? null : ipCommon.EDTN.Value),
                ipChart != null && ipChart.EditionDate.Value is DateTime ? ((DateTime)ipChart.EditionDate.Value).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) : "");
            oHeader.AppendFormat(CultureInfo.InvariantCulture, "BSB/NA={0},NU={1},RA={2},{3},DU={4}\r\n", Text(ipChart == null ? null : ipChart.ChartTitle.Value),
                Text(ipCommon == null ? null : ipCommon.ProductID.Value), iWidth, iHeight, Resolution);
            AppendGeoreference(oHeader, Text(oScale));
            oHeader.Append("RGB/1,255,255,255\r\n");
            oHeader.Append("IFM/1\r\n");

            using (FileStream oStream = new FileStream(ExportFileName, FileMode.Create, FileAccess.Write))
            {
                byte[] abHeader = Encoding.ASCII.GetBytes(oHeader.ToString());
                oStream.Write(abHeader, 0, abHeader.Length);
                oStream.WriteByte(0x1A);
                oStream.WriteByte(0);
                oStream.WriteByte(1);
                List<long> lstRows = new List<long>();
                for (int iRow = 1; iRow <= iHeight; iRow++)
                {
                    lstRows.Add(oStream.Position);
                    WriteNumber(oStream, iRow, 7, 0);
                    WriteNumber(oStream, iWidth - 1, 6, 1 << 6);
                    oStream.WriteByte(0);
                }
                long lIndex = oStream.Position;
                foreach (long lRow in lstRows)
                {
                    WriteOffset(oStream, lRow);
                }
                WriteOffset(oStream, lIndex);
            }
        }

        public void Cleanup()
        {
        }

        /// <summary>
        /// The chart's georeference from the map drawn into the export (the active view's map, or the
        /// map of the page layout's first map frame, as the export wizard hands the map to a GeoTIFF
        /// export): the projection and datum of the map's coordinate system, and a REF point (pixel,
        /// latitude, longitude) and PLY vertex at each corner of the map's extent, whose pixel is where
        /// that corner of the map (frame) lies in the export's pixel bounds of the active view.
        /// </summary>
        private void AppendGeoreference(StringBuilder oHeader, string sScale)
        {
            IActiveView ipView = ((IMxDocument)ArcApplication.Application.Document).ActiveView;
            IMap ipMap = ipView as IMap;
            IEnvelope ipPage = ipView.Extent;
            IEnvelope ipFrame = ipPage;
            IGraphicsContainer ipGraphics = ipView as IGraphicsContainer;
            ipGraphics.Reset();
            for (IElement ipElement = ipGraphics.Next(); ipMap == null && ipElement != null; ipElement = ipGraphics.Next())
            {
                if (ipElement is IMapFrame)
                {
                    ipMap = ((IMapFrame)ipElement).Map;
                    ipFrame = ipElement.Geometry.Envelope;
                }
            }
            IEnvelope ipExtent = ((IActiveView)ipMap).Extent;
            IProjectedCoordinateSystem ipProjected = ipMap.SpatialReference as IProjectedCoordinateSystem;
            IGeographicCoordinateSystem ipGeographic = ipProjected != null ? ipProjected.GeographicCoordinateSystem : (IGeographicCoordinateSystem)ipMap.SpatialReference;
            string sDatum = ipGeographic.Datum.Name.StartsWith("D_") ? ipGeographic.Datum.Name.Substring(2) : ipGeographic.Datum.Name;
            sDatum = sDatum == "WGS_1984" ? "WGS84" : sDatum == "North_American_1983" ? "NAD83" : sDatum == "North_American_1927" ? "NAD27" : sDatum.Replace('_', ' ').ToUpperInvariant();
            // A map in longitude and latitude is drawn as they are: plate carree.
            string sProjection = ipProjected == null ? "PLATE CARREE" : ipProjected.Projection.Name.Replace('_', ' ').ToUpperInvariant();
            oHeader.AppendFormat(CultureInfo.InvariantCulture, "KNP/SC={0},GD={1},PR={2},UN=METERS\r\n", sScale, sDatum, sProjection);

            // Upper left, upper right, lower right, lower left.
            double[] adX = { 0, 1, 1, 0 };
            double[] adY = { 1, 1, 0, 0 };
            StringBuilder oPolygon = new StringBuilder();
            for (int i = 0; i < 4; i++)
            {
                IPoint ipCorner = new PointClass();
                ipCorner.PutCoords(ipExtent.XMin + adX[i] * ipExtent.Width, ipExtent.YMin + adY[i] * ipExtent.Height);
                ipCorner.SpatialReference = ipMap.SpatialReference;
                if (ipProjected != null)
                {
                    ipCorner.Project(ipGeographic);
                }
                double dX = PixelBounds.XMin + (ipFrame.XMin + adX[i] * ipFrame.Width - ipPage.XMin) * PixelBounds.Width / ipPage.Width;
                double dY = PixelBounds.YMin + (ipPage.YMax - ipFrame.YMin - adY[i] * ipFrame.Height) * PixelBounds.Height / ipPage.Height;
                oHeader.AppendFormat(CultureInfo.InvariantCulture, "REF/{0},{1},{2},{3:F8},{4:F8}\r\n", i + 1, (int)Math.Round(dX), (int)Math.Round(dY), ipCorner.Y, ipCorner.X);
                oPolygon.AppendFormat(CultureInfo.InvariantCulture, "PLY/{0},{1:F8},{2:F8}\r\n", i + 1, ipCorner.Y, ipCorner.X);
            }
            oHeader.Append(oPolygon);
        }

        private static string Text(object oValue)
        {
            return oValue == null ? "" : Convert.ToString(oValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A number in BSB's variable length form: its first byte holds the high bits in iFirstBits
        /// bits under the given leading bits (a run's colour), the others 7 bits each, every byte but
        /// the last flagged with the high bit.
        /// </summary>
        private static void WriteNumber(Stream oStream, int iValue, int iFirstBits, int iLead)
        {
            int iMore = 0;
            while (iFirstBits + 7 * iMore < 31 && (iValue >> (iFirstBits + 7 * iMore)) != 0)
            {
                iMore++;
            }
            int iFirst = iLead | ((iValue >> (7 * iMore)) & ((1 << iFirstBits) - 1));
            oStream.WriteByte((byte)(iFirst | (iMore > 0 ? 0x80 : 0)));
            for (int i = iMore - 1; i >= 0; i--)
            {
                oStream.WriteByte((byte)(((iValue >> (7 * i)) & 0x7F) | (i > 0 ? 0x80 : 0)));
            }
        }

        private static void WriteOffset(Stream oStream, long lOffset)
        {
            oStream.WriteByte((byte)(lOffset >> 24));
            oStream.WriteByte((byte)(lOffset >> 16));
            oStream.WriteByte((byte)(lOffset >> 8));
            oStream.WriteByte((byte)lOffset);
        }
    }
}
