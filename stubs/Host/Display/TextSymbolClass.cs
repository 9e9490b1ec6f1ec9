// Stand-in for the host's TextSymbol coclass (display): its properties held; nothing is drawn; text extents are
// estimated from the font size.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Editor;
using stdole;

namespace ESRI.ArcGIS.Display
{
    /// <summary>
    /// Keeps the text settings and draws nothing. Text extents are estimated from character counts,
    /// not measured from the font.
    /// </summary>
    [System.Runtime.InteropServices.Guid("30D37B28-B2FE-44F3-BBDE-F5228420E958")]
    public class TextSymbolClass : ITextSymbol, IFormattedTextSymbol, ISimpleTextSymbol, ISymbol, IMask, TextSymbol, IClone, IPersistStream
    {
        public IFontDisp Font { get; set; } = new StdFontClass();
        public double Size { get; set; } = 8;
        public IColor Color { get; set; } = new RgbColorClass();
        public double Angle { get; set; }
        public esriTextHorizontalAlignment HorizontalAlignment { get; set; } = esriTextHorizontalAlignment.esriTHACenter;
        public esriTextVerticalAlignment VerticalAlignment { get; set; } = esriTextVerticalAlignment.esriTVACenter;
        public bool RightToLeft { get; set; }
        public string Text { get; set; }
        public ITextBackground Background { get; set; }
        public double Leading { get; set; }
        public double CharacterSpacing { get; set; }
        public double CharacterWidth { get; set; } = 100;
        public double WordSpacing { get; set; }
        public double FlipAngle { get; set; }
        public esriTextPosition Position { get; set; }
        public esriTextCase Case { get; set; }
        public esriTextDirection Direction { get; set; }
        public IColor ShadowColor { get; set; }
        public double ShadowXOffset { get; set; }
        public double ShadowYOffset { get; set; }
        public ITextPath TextPath { get; set; }
        public double XOffset { get; set; }
        public double YOffset { get; set; }
        public int BreakCharacter { get; set; }
        public bool Clip { get; set; }
        public esriMaskStyle MaskStyle { get; set; }
        public double MaskSize { get; set; }
        public IFillSymbol MaskSymbol { get; set; }


        public void SetupDC(int hDC, ITransformation transformation) { m_transformation = transformation; }
        public void ResetDC() { m_transformation = null; }

        /// <summary>Nothing is drawn.</summary>
        public void Draw(IGeometry Geometry) { }

        /// <summary>The box the text takes: each character 0.6 of the font size wide, one line the font size high
        /// (plus the leading for each further line), in map units through the transformation. Formatting tags
        /// (&lt;FNT&gt;, &lt;CLR&gt;, &lt;UND&gt;, ...) take no room.</summary>
        public void GetTextSize(int hDC, ITransformation transformation, string Text, out double xSize, out double ySize)
        {
            double w, h;
            MeasurePoints(Text, out w, out h);
            // A null transformation falls back to the one from SetupDC; with neither, points count
            // 1:1 as map units.
            xSize = SymbolBoundary.PointsToMap(transformation ?? m_transformation, w);
            ySize = SymbolBoundary.PointsToMap(transformation ?? m_transformation, h);
        }

        public void QueryBoundary(int hDC, ITransformation displayTransform, IGeometry Geometry, IPolygon boundary)
        {
            double w, h;
            MeasurePoints(this.Text, out w, out h);
            // The box is centred on the geometry whatever the alignments and offsets say, unlike
            // the host, which places text by them.
            SymbolBoundary.Fill(boundary, Geometry, displayTransform, w, h, Angle);
        }

        private void MeasurePoints(string text, out double width, out double height)
        {
            string plain = System.Text.RegularExpressions.Regex.Replace(text ?? "", "</?(FNT|CLR|BOL|ITA|UND|CHR|SUB|SUP|ACP|SCP|WRD|LIN|ALL|_BOL|_ITA|_UND|_SUB|_SUP)\\b[^<>]*>", "",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            plain = plain.Replace("\r", "");
            // A line break at the very end starts no further line.
            if (plain.EndsWith("\n")) plain = plain.Substring(0, plain.Length - 1);
            string[] lines = plain.Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = Math.Max(longest, l.Length);
            // "Hello" at Size 10, CharacterWidth 100 and no spacing is 5 × 10 × 0.6 = 30 points
            // wide; a second line with Leading 2 gives a height of 10 + 12 = 22.
            width = longest * Size * 0.6 * (CharacterWidth > 0 ? CharacterWidth / 100.0 : 1) + Math.Max(0, longest - 1) * Size * CharacterSpacing / 100.0;
            height = Size + (lines.Length - 1) * (Size + Leading);
        }

        private ITransformation m_transformation;
        public esriRasterOpCode ROP2 { get; set; } = esriRasterOpCode.esriROPCopyPen;

        public IClone Clone() { return DisplayClone.Copy(this); }
        public void Assign(IClone src) { DisplayClone.Assign(this, src); }
        public bool IsEqual(IClone other) { return DisplayClone.Equal(this, other); }
        public bool IsIdentical(IClone other) { return ReferenceEquals(this, other); }

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
