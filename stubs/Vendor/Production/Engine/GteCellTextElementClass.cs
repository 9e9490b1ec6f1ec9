// Stand-in for the vendor's graphic table engine cell text element coclass: a text of a cell with its symbol,
// alignment and margins (points).
using ESRI.ArcGIS.Display;

namespace ESRI.Production.Engine
{
    public class GteCellTextElementClass : IGteCellTextElement, IGteCellContentElement, IGteCellElementAlignment, IGteCellElementMargins, GteCellTextElement
    {
        public GteCellTextElementClass()
        {
            Text = "";
            TextSymbol = new TextSymbolClass();
            HorizontalAlignment = gteCEHorzAlignmentType.Center;
            VerticalAlignment = gteCEVertAlignmentType.Center;
        }

        public string Text { get; set; }
        public ITextSymbol TextSymbol { get; set; }
        public gteCEHorzAlignmentType HorizontalAlignment { get; set; }
        public gteCEVertAlignmentType VerticalAlignment { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        /// <summary>The size (points) the text takes, with its margins when asked.</summary>
        internal void Measure(bool bIncludeMargins, out double dWidth, out double dHeight)
        {
            TextSymbol.GetTextSize(0, null, Text, out dWidth, out dHeight);
            if (bIncludeMargins)
            {
                dWidth += Left + Right;
                dHeight += Top + Bottom;
            }
        }
    }
}
