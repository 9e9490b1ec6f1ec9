/*
 * Holds a font and text settings, built from a name, size, spacing, leading and alignment.
 * GetTextSymbol turns them into a new ArcGIS text symbol on each call.
 */
using stdole;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
namespace PBB.Engine
{
    public class PBBStyle
    {
        public PBBStyle(string fontName, double fontSize, double characterSpacing, double leading, esriTextHorizontalAlignment alignment)
        {
            IFontDisp font = new StdFontClass() as IFontDisp;
            font.Name = fontName;
            // IFontDisp.Size is decimal, hence the cast; FontSize keeps the double for the symbol
            // size.
            font.Size = (decimal)fontSize;
            Font = font;
            FontSize = fontSize;
            CharacterSpacing = characterSpacing;
            Leading = leading;
            HorizontalAlignment = alignment;
            // Vertical alignment defaults to baseline unless the overload taking a vertical
            // alignment is used.
            VerticalAlignment = esriTextVerticalAlignment.esriTVABaseline;
        }

        public PBBStyle(string fontName, double fontSize, double characterSpacing, double leading, esriTextHorizontalAlignment alignment, esriTextVerticalAlignment vertAlignment)
            : this(fontName, fontSize, characterSpacing, leading, alignment)
        {
            VerticalAlignment = vertAlignment;
        }

        public PBBStyle(string fontName, double fontSize, double characterSpacing, double leading, esriTextHorizontalAlignment alignment, bool bold)
            : this(fontName, fontSize, characterSpacing, leading, alignment)
        {
            // Bold is set on the Font object after the chained constructor has built it.
            Font.Bold = bold;
        }

        public IFontDisp Font { get; private set; }

        public double FontSize { get; private set; }

        public double CharacterSpacing { get; private set; }

        public double Leading { get; private set; }

        public esriTextHorizontalAlignment HorizontalAlignment { get; private set; }

        public esriTextVerticalAlignment VerticalAlignment { get; private set; }

        public bool Bold { get; private set; }

        public ITextSymbol GetTextSymbol()
        {
            ITextSymbol symbol = new TextSymbolClass();
            symbol.Font = Font;
            symbol.HorizontalAlignment = HorizontalAlignment;
            symbol.Size = FontSize;
            symbol.VerticalAlignment = VerticalAlignment;
            // Leading is set through IFormattedTextSymbol only when it is non-zero, so 0 leaves
            // the symbol's own leading.
            if (Leading != 0)
            {
                IFormattedTextSymbol formattedSymbol = symbol as IFormattedTextSymbol;
                formattedSymbol.Leading = Leading;
            }

            return symbol;
        }
    }

}
