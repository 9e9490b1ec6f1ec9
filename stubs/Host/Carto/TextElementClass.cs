// Stand-in for the host's TextElement coclass (carto): its text, text symbol and scale-text flag held;
// the group-symbol and symbol-collection properties read and write the text symbol; its bounds are the
// box the text takes at its point (estimated from the font size); nothing is drawn.
using System;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("A5911401-1144-4252-B456-E11DDCE8B1A2")]
    public class TextElementClass : ElementBase, ITextElement, IElementEditCallout, IElementEditVertices, IGroupSymbolElement,
        ISymbolCollectionElement, IPropertySupport, ITextMargins
    {
        private ITextSymbol m_symbol = new TextSymbolClass();

        public TextElementClass() { Type = "Text"; }

        public string Text { get; set; } = "";
        public bool ScaleText { get; set; } = true;

        public ITextSymbol Symbol
        {
            get { return m_symbol; }
            set { m_symbol = value; }
        }

        private IFormattedTextSymbol Formatted { get { return m_symbol as IFormattedTextSymbol; } }

        protected override void CloneParts() { m_symbol = CloneOf(m_symbol); }

        public override void QueryBounds(IDisplay Display, IEnvelope Bounds)
        {
            if (Bounds == null) return;
            IPoint anchor = m_geometry as IPoint;
            if (anchor == null || m_symbol == null) { base.QueryBounds(Display, Bounds); return; }
            double w, h;
            m_symbol.GetTextSize(0, Display == null ? null : Display.DisplayTransformation as ITransformation, Text, out w, out h);
            double x = anchor.X, y = anchor.Y;
            if (m_symbol.HorizontalAlignment == esriTextHorizontalAlignment.esriTHACenter) x -= w / 2;
            else if (m_symbol.HorizontalAlignment == esriTextHorizontalAlignment.esriTHARight) x -= w;
            if (m_symbol.VerticalAlignment == esriTextVerticalAlignment.esriTVATop) y -= h;
            else if (m_symbol.VerticalAlignment == esriTextVerticalAlignment.esriTVACenter) y -= h / 2;
            Bounds.PutCoords(x, y, x + w, y + h);
            Bounds.SpatialReference = anchor.SpatialReference;
        }

        // IElementEditCallout / IElementEditVertices
        public bool EditingCallout { get; set; }
        public bool MovingVertices { get; set; }
        public ISelectionTracker GetMoveTextSelectionTracker() { return SelectionTracker; }
        public ISelectionTracker GetMoveVerticesSelectionTracker() { return SelectionTracker; }

        // IGroupSymbolElement / ISymbolCollectionElement: read and write the text symbol.
        IPoint IGroupSymbolElement.AnchorPoint { get { return m_geometry as IPoint; } set { m_geometry = value; } }
        // ISymbolCollectionElement.AnchorPoint: the point the text's callout leads to (none without a callout).
        IPoint ISymbolCollectionElement.AnchorPoint
        {
            get { ICallout c = Formatted == null ? null : Formatted.Background as ICallout; return c == null ? null : c.AnchorPoint; }
            set { ICallout c = Formatted == null ? null : Formatted.Background as ICallout; if (c != null) c.AnchorPoint = value; }
        }
        public IColor Color { get { return m_symbol.Color; } set { m_symbol.Color = value; } }
        public double Size { get { return m_symbol.Size; } set { m_symbol.Size = value; } }
        public esriTextHorizontalAlignment HorizontalAlignment { get { return m_symbol.HorizontalAlignment; } set { m_symbol.HorizontalAlignment = value; } }
        public esriTextVerticalAlignment VerticalAlignment { get { return m_symbol.VerticalAlignment; } set { m_symbol.VerticalAlignment = value; } }
        public double FlipAngle { get { return Formatted == null ? 0 : Formatted.FlipAngle; } set { if (Formatted != null) Formatted.FlipAngle = value; } }
        public ITextPath TextPath { get { return Formatted == null ? null : Formatted.TextPath; } set { if (Formatted != null) Formatted.TextPath = value; } }
        public ITextBackground Background { get { return Formatted == null ? null : Formatted.Background; } set { if (Formatted != null) Formatted.Background = value; } }
        public double Leading { get { return Formatted == null ? 0 : Formatted.Leading; } set { if (Formatted != null) Formatted.Leading = value; } }
        public double CharacterSpacing { get { return Formatted == null ? 0 : Formatted.CharacterSpacing; } set { if (Formatted != null) Formatted.CharacterSpacing = value; } }
        public double CharacterWidth { get { return Formatted == null ? 100 : Formatted.CharacterWidth; } set { if (Formatted != null) Formatted.CharacterWidth = value; } }
        public double WordSpacing { get { return Formatted == null ? 100 : Formatted.WordSpacing; } set { if (Formatted != null) Formatted.WordSpacing = value; } }
        public double XOffset { get { ISimpleTextSymbol s = m_symbol as ISimpleTextSymbol; return s == null ? 0 : s.XOffset; } set { ISimpleTextSymbol s = m_symbol as ISimpleTextSymbol; if (s != null) s.XOffset = value; } }
        public double YOffset { get { ISimpleTextSymbol s = m_symbol as ISimpleTextSymbol; return s == null ? 0 : s.YOffset; } set { ISimpleTextSymbol s = m_symbol as ISimpleTextSymbol; if (s != null) s.YOffset = value; } }
        public string FontName { get { return m_symbol.Font == null ? null : m_symbol.Font.Name; } set { FontOf().Name = value; } }
        public bool Bold { get { return m_symbol.Font != null && m_symbol.Font.Bold; } set { FontOf().Bold = value; } }
        public bool Italic { get { return m_symbol.Font != null && m_symbol.Font.Italic; } set { FontOf().Italic = value; } }
        public bool Underline { get { return m_symbol.Font != null && m_symbol.Font.Underline; } set { FontOf().Underline = value; } }
        private stdole.IFontDisp FontOf()
        {
            if (m_symbol.Font == null) m_symbol.Font = new stdole.StdFontClass();
            return m_symbol.Font;
        }

        public int SymbolID { get; set; }
        public int OverriddenProperties { get; set; }
        public int OverriddenPropertiesExclusionMask { get; set; }
        public ISymbol GetSharedSymbol() { return m_symbol as ISymbol; }
        public void set_SharedSymbol(int SymbolID, ISymbol value) { this.SymbolID = SymbolID; if (value is ITextSymbol) m_symbol = (ITextSymbol)value; }
        public void set_GroupSymbol(int SymbolID, ISymbol value) { set_SharedSymbol(SymbolID, value); }

        // The stand-in's annotation keeps elements as objects: there is no binary annotation stream to read or write.
        public void ImportFromESRIAnno(IStream stream, ISpatialReference SpatialReference) { }
        public void ImportFromESRIAnno(IStream stream, ISpatialReference SpatialReference, ISymbolCollection SymbolCollection) { }
        public void ExportToESRIAnno(IStream stream) { }
        public void DrawESRIAnno(IStream stream, ISymbolCollection SymbolCollection, ISpatialReference spatialRef, IDisplay Display) { }

        // IPropertySupport: a text symbol or a colour can be applied to the element.
        public bool Applies(object pUnk) { return pUnk is ITextSymbol || pUnk is IColor; }
        public bool CanApply(object pUnk) { return Applies(pUnk); }
        public object get_Current(object pUnk)
        {
            if (pUnk is ITextSymbol) return m_symbol;
            if (pUnk is IColor) return m_symbol.Color;
            return null;
        }
        public object Apply(object newObject)
        {
            object old = get_Current(newObject);
            if (newObject is ITextSymbol) m_symbol = (ITextSymbol)newObject;
            else if (newObject is IColor) m_symbol.Color = (IColor)newObject;
            return old;
        }

        // ITextMargins: the margins of the text's background.
        public double LeftMargin { get; set; }
        public double TopMargin { get; set; }
        public double RightMargin { get; set; }
        public double BottomMargin { get; set; }
        public void PutMargins(double Left, double Top, double Right, double Bottom) { LeftMargin = Left; TopMargin = Top; RightMargin = Right; BottomMargin = Bottom; }
        public void QueryMargins(out double Left, out double Top, out double Right, out double Bottom) { Left = LeftMargin; Top = TopMargin; Right = RightMargin; Bottom = BottomMargin; }
    }
}
