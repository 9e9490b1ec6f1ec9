// Stand-in for the host's ExportTIFF coclass (output): the TIFF export format, in the host's component category of
// export formats. A layout export given its map (IExportLayoutGeoTIFF) is georeferenced as a GeoTIFF from the map's
// extent and spatial reference, the extent at the pixels of the map's frame on the page layout. The stand-in draws
// nothing, so the image is the page's white: an uncompressed 8-bit grey TIFF of the export's pixel bounds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Output
{
    [ComVisible(true), Guid("E7E378F9-F75B-46F4-A224-0204DEB226F6"), ProgId("esriOutput.ExportTIFF")]
    public class ExportTIFFClass : IExport, IExportLayoutGeoTIFF
    {
        /// <summary>The host's component category of export formats.</summary>
        public const string ExportFormatsCategory = "{66A7ECF7-9BE1-4E77-A8C7-42D3C62A2590}";

        [ComRegisterFunction, ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            ComponentRegistry.Register(ExportFormatsCategory, registerType.GUID.ToString("B"));
        }

        [ComUnregisterFunction, ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            ComponentRegistry.Unregister(ExportFormatsCategory, registerType.GUID.ToString("B"));
        }

        public string ExportFileName { get; set; }
        public int Resolution { get; set; } = 96;
        public IEnvelope PixelBounds { get; set; }
        public IMap Map { get; set; }
        public IPageLayout PageLayout { get; set; }
        public string Name { get { return "TIFF"; } }
        public string Filter { get { return "TIFF (*.tif)|*.tif"; } }

        public int StartExporting() { return 0; }

        public void FinishExporting()
        {
            int width = Math.Max(1, (int)Math.Round(PixelBounds.Width));
            int height = Math.Max(1, (int)Math.Round(PixelBounds.Height));
            List<KeyValuePair<ushort, object>> tags = new List<KeyValuePair<ushort, object>>
            {
                Tag(256, (uint)width), Tag(257, (uint)height), Tag(258, (ushort)8), Tag(259, (ushort)1), Tag(262, (ushort)1),
                Tag(273, 0u), Tag(277, (ushort)1), Tag(278, (uint)height), Tag(279, (uint)(width * height)),
                Tag(282, new[] { (uint)Resolution, 1u }), Tag(283, new[] { (uint)Resolution, 1u }), Tag(296, (ushort)2)
            };
            IEnvelope extent = Map == null ? null : ((IActiveView)Map).Extent;
            if (extent != null && !extent.IsEmpty)
            {
                ISpatialReference sr = Map.SpatialReference;
                bool geographic = sr is IGeographicCoordinateSystem;
                // The map's extent lies in its frame, at the frame's place in the pixels as the page is spread over them.
                tagRECT frame = new tagRECT { left = 0, top = 0, right = width, bottom = height };
                IFrameElement mapFrame = PageLayout == null ? null : ((IGraphicsContainer)PageLayout).FindFrame(Map);
                if (mapFrame != null)
                {
                    IDisplayTransformation page = new DisplayTransformationClass();
                    page.VisibleBounds = ((IActiveView)PageLayout).Extent;
                    page.SetDeviceFrame(ref frame);
                    page.TransformRect(((IElement)mapFrame).Geometry.Envelope, ref frame, (int)esriDisplayTransformationEnum.esriTransformToDevice);
                }
                tags.Add(Tag(33550, new[] { extent.Width / (frame.right - frame.left), extent.Height / (frame.bottom - frame.top), 0.0 }));
                tags.Add(Tag(33922, new[] { frame.left, frame.top, 0.0, extent.XMin, extent.YMax, 0.0 }));
                // GeoKeyDirectory 1.1.0: the model type, the raster type (pixel is area) and the coordinate system's code.
                tags.Add(Tag(34735, new ushort[] { 1, 1, 0, 3, 1024, 0, 1, (ushort)(geographic ? 2 : 1), 1025, 0, 1, 1,
                    (ushort)(geographic ? 2048 : 3072), 0, 1, (ushort)(sr == null ? 32767 : Math.Min(sr.FactoryCode, 32767)) }));
            }
            Write(tags, width, height);
        }

        public void Cleanup() { }

        private static KeyValuePair<ushort, object> Tag(ushort tag, object value) { return new KeyValuePair<ushort, object>(tag, value); }

        /// <summary>A little-endian TIFF: header, the image (one strip of white), then the directory and its values.</summary>
        private void Write(List<KeyValuePair<ushort, object>> tags, int width, int height)
        {
            using (BinaryWriter w = new BinaryWriter(new FileStream(ExportFileName, FileMode.Create, FileAccess.Write)))
            {
                w.Write((byte)'I'); w.Write((byte)'I'); w.Write((ushort)42); w.Write(0u);
                uint image = (uint)w.BaseStream.Position;
                for (int i = 0; i < width * height; i++) w.Write((byte)255);
                if ((w.BaseStream.Position & 1) != 0) w.Write((byte)0);
                tags[tags.FindIndex(t => t.Key == 273)] = Tag(273, image);
                tags.Sort((a, b) => a.Key.CompareTo(b.Key));
                uint directory = (uint)w.BaseStream.Position;
                uint values = directory + 2 + (uint)tags.Count * 12 + 4;
                List<byte[]> extra = new List<byte[]>();
                w.Write((ushort)tags.Count);
                foreach (KeyValuePair<ushort, object> tag in tags)
                {
                    byte[] bytes; ushort type; uint count;
                    Encode(tag.Value, out bytes, out type, out count);
                    w.Write(tag.Key); w.Write(type); w.Write(count);
                    if (bytes.Length <= 4)
                    {
                        w.Write(bytes); for (int i = bytes.Length; i < 4; i++) w.Write((byte)0);
                    }
                    else
                    {
                        w.Write(values); values += (uint)bytes.Length; extra.Add(bytes);
                    }
                }
                w.Write(0u);
                foreach (byte[] bytes in extra) w.Write(bytes);
                w.Seek(4, SeekOrigin.Begin);
                w.Write(directory);
            }
        }

        private static void Encode(object value, out byte[] bytes, out ushort type, out uint count)
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            if (value is ushort) { type = 3; count = 1; w.Write((ushort)value); }
            else if (value is uint) { type = 4; count = 1; w.Write((uint)value); }
            else if (value is ushort[]) { type = 3; count = (uint)((ushort[])value).Length; foreach (ushort v in (ushort[])value) w.Write(v); }
            else if (value is double[]) { type = 12; count = (uint)((double[])value).Length; foreach (double v in (double[])value) w.Write(v); }
            else { type = 5; uint[] r = (uint[])value; count = (uint)(r.Length / 2); foreach (uint v in r) w.Write(v); }
            bytes = m.ToArray();
        }
    }
}
