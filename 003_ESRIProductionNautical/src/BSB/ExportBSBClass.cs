using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Output;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The BSB chart export format (an export format of the host, in its component category): the
    /// page layout is written as a BSB 3.0 raster chart (.kap) of the export's pixel bounds, its
    /// header naming the chart from the product's nautical metadata (title, edition and its date,
    /// panel scale). The stand-in host draws nothing into an export, so the raster holds the
    /// chart's paper colour only.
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
            oHeader.AppendFormat(CultureInfo.InvariantCulture, "KNP/SC={0},GD=WGS84,PR=MERCATOR,UN=METERS\r\n", Text(oScale));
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
