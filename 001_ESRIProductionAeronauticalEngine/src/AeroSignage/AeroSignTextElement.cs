/*
 * Draws an aeronautical sign as a group of text segments. A wrapped standard text element holds
 * the text, base symbol, margins and callout. Setting Text parses the text as XML into
 * AeroSignText segments, with one segment per BGD element. BuildElement lays those segments end to
 * end along the base symbol's angle, adds an optional circle or rectangular outline to each,
 * centres the row on the previous geometry's centre and copies the callout's anchor, tolerance and
 * line into the leader properties. Save and Load write and read a versioned stream, and most
 * interface members pass straight through to the wrapped element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using System.Windows.Forms;
using System.Reflection;
using System.Reflection.Emit;
using ESRI.ArcGIS.esriSystem;
using System.Collections;
using ESRI.Production.Engine;
using System.Xml;
using eSignType = ESRI.Production.Aeronautical.Engine.AeroSignage.aeroSignType;

namespace ESRI.Production.Aeronautical.Engine.AeroSignage
{
    /// <summary>
    /// COM-visible element whose fixed GUID is also stored as its class id in the constructor, so
    /// persisted documents can recreate it; its own state is the wrapped text element plus the
    /// parsed segment list.
    /// </summary>
    [ComVisible(true)]
    [Guid("7051A096-D490-4DC2-AB3F-C78EB4AB89F8")]
    public class AeroSignTextElement : AeroBaseElement, ITextElement, IBoundsProperties, IElementEditCallout, IElementEditVertices, IGroupSymbolElement, ISymbolCollectionElement, IPropertySupport, ITextElementAdmin, ITextMargins, IGraphicElement
    {
        /// <summary>
        /// Source of the text, base symbol, margins, callout and font properties; GetTextSymbol
        /// clones its symbol as the template for every segment, and nearly every interface member
        /// forwards to it.
        /// </summary>
        private ITextElement m_ipBaseTextElement;
        /// <summary>
        /// Stream format version written by Save; Load reads the base element for version 0 and up,
        /// segments from 1, the reference scale above 1 and the rotate origin above 2, so a new
        /// field needs a higher value and a matching branch in Load.
        /// </summary>
        private const int c_Version = 3;
        /// <summary>
        /// Matched without regard to case, because GetAttributeElements lower-cases both names.
        /// </summary>
        const string c_str_BackgroundTag = "BGD"; // Text background element name. Example: <BGD> BAckground Text </BGD>
        /// <summary>
        /// Parsed sign segments in drawing order; refilled by UpdateSignText when Text is set,
        /// appended to by Load, and rebuilt from the base text by BuildElement when empty.
        /// </summary>
        List<AeroSignText> m_ipAeroSignTextList = new List<AeroSignText>();
        /// <summary>
        /// Hides the base class property of the same name; BuildElement multiplies outline margins
        /// by it and copies it to the base property when it sets the leader.
        /// </summary>
        public double LeaderReferenceScale { get; set; }
        /// <summary>
        /// Remembered only so the IGraphicElement setter can tell whether a new reference differs;
        /// the getter returns the display's spatial reference instead.
        /// </summary>
        ESRI.ArcGIS.Geometry.ISpatialReference m_ipSpatialReference;
        /// <summary>
        /// Clone of the last origin passed to Rotate, persisted from version 3.
        /// </summary>
        private IPoint m_ipRotateOriginPoint = null;

        #region Constructor

        /// <summary>
        /// Starts with an empty standard text element, allows rotation, records the GUID and leaves
        /// the reference scale at zero; exceptions here are swallowed silently.
        /// </summary>
        public AeroSignTextElement()
        {
            try
            {
                m_ipBaseTextElement = new TextElementClass() as ITextElement;
                m_blnCanRotate = true;
                m_guidCLSID = this.GetType().GUID;

                // With a scale of zero, every outline margin in BuildElement becomes zero, so the
                // outline falls back to the 0.95 shrink ratio.
                this.LeaderReferenceScale = 0.0;
            }
            catch (Exception) { }
        }
        #endregion

        /// <summary>
        /// Rebuilds the drawn group: it measures each segment, places segments side by side along
        /// the symbol angle, centres the group on the old geometry's centre, sets leader properties
        /// and stores the new envelope as the geometry.
        /// </summary>
        public override void BuildElement()
        {
            base.BuildElement();
            try
            {
                IGroupElement ipGroupElement = new GroupElementClass();
                IEnvelope ipEnvelope = new EnvelopeClass() as IEnvelope;
                IPoint ipPoint = new PointClass();
                // Origin used when there is no geometry yet, for example on the first build of a
                // new element.
                ipPoint.PutCoords(0, 0);

                IComAnnotationUtilities ipUtilities = new ComAnnotationUtilitiesClass();
                if (Geometry != null)
                {
                    // Every segment is first built at this centre point; later segments are then
                    // shifted along the angle.
                    ipPoint = ((IEnvelope)Geometry.Envelope as IArea).Centroid;
                }

                // Projects the point in place into the display's spatial reference, the one the
                // segment elements receive below, so measured widths and offsets share units with
                // it.
                ipPoint.Project(CachedDisplay.DisplayTransformation.SpatialReference);
                // Read once, so every segment is laid out in the same direction.
                double Angle = m_ipBaseTextElement.Symbol.Angle;

                double dblSpan = 0.0;
                // Covers an element that has text but no segments, for example one loaded from a
                // version 0 stream, by parsing the base text now.
                if (m_ipAeroSignTextList.Count == 0) // Just for Backward Compaitblity
                {
                    UpdateSignText(m_ipBaseTextElement.Text);
                }
                // Measured width of each segment so far; the span for the current segment is
                // derived from it.
                List<double> WidthList = new List<double>();
                foreach (AeroSignText ipSignText in m_ipAeroSignTextList)
                {
                    // Rewrites the stored segment text itself, so the conversion persists on the
                    // next Save.
                    ipSignText.Text = ipSignText.Text.Replace("\n", Environment.NewLine);
                    ITextElement ipSignTextElement = GetTextElement(ipSignText, ipPoint);
                    if (ipSignTextElement != null)
                    {
                        (ipSignTextElement as IGraphicElement).SpatialReference = CachedDisplay.DisplayTransformation.SpatialReference;
                        double dblWidth = ipUtilities.GetTextBoxWidth(ipSignTextElement, CachedDisplay);
                        double dblHeight = ipUtilities.GetTextElementTextHeight(ipSignTextElement, CachedDisplay);

                        // BackgroundOnly segments get a rectangular balloon from GetTextSymbol
                        // instead of a circle; the circle is sized from this first text element,
                        // before any "Error" substitution below.
                        ICircleElement ipCircle = ipSignText.SignType == eSignType.BackgroundOnly ? null : GetCircularElement(ipPoint, ipSignText, ipSignTextElement);
                        // Zero only for the first segment, which stays on the centre point; every
                        // later segment is moved.
                        bool bFillSymbolPossitionChanged = (dblSpan != 0.0);

                        // A segment that measures to zero or less width is redrawn as "Error" so
                        // it still takes up room in the row.
                        if (dblWidth <= 0)
                        {
                            ipSignText.Text = "Error";
                            ipSignTextElement = GetTextElement(ipSignText, ipPoint);
                            dblWidth = ipUtilities.GetTextBoxWidth(ipSignTextElement, CachedDisplay);
                        }
                        WidthList.Add(dblWidth);

                        // Span is the distance from the first segment's centre to the current
                        // one's: half the first width, the full middle widths and half the last.
                        // For widths 10, 20 and 30, the second segment sits 5+10=15 away and the
                        // third 5+20+15=40 away.
                        dblSpan = WidthList[0] / 2.0;
                        if (WidthList.Count > 1)
                        {
                            dblSpan += WidthList[WidthList.Count - 1] / 2.0;
                        }
                        for (int i = 1; i < WidthList.Count - 1; i++)
                        {
                            dblSpan += WidthList[i];
                        }
                        // Converts the span into a move along the angle: at 0 degrees a span of 40
                        // gives (40, 0), and at 90 degrees it gives (0, 40).
                        double XOffset = Math.Cos(MathUtilities.DegreesToRadians(Angle)) * dblSpan;
                        double YOffset = Math.Sin(MathUtilities.DegreesToRadians(Angle)) * dblSpan;
                        if (bFillSymbolPossitionChanged)
                        {
                            if (ipCircle != null)
                            {
                                ((ipCircle as ITransform2D)).Move(XOffset, YOffset);
                            }
                            ((ipSignTextElement as ITransform2D)).Move(XOffset, YOffset);
                        }
                        // The circle is added ahead of its text element, so it precedes the text
                        // in the group order.
                        if (ipCircle != null)
                        {
                            ipGroupElement.AddElement(ipCircle as IElement);
                        }
                        ipGroupElement.AddElement(ipSignTextElement as IElement);

                        // An outline is drawn only when both the margin and the border width are
                        // nonzero.
                        if (ipSignText.TextOutline_Margin != 0 && ipSignText.TextOutline_BorderWidth != 0)
                        {
                            // Converts the margin from points to meters, then scales it by
                            // LeaderReferenceScale; a scale of 0 turns any margin into 0.
                            double margin = SystemUtilities.Units_ConvertUnits(ipSignText.TextOutline_Margin, esriUnits.esriPoints, esriUnits.esriMeters);
                            margin *= this.LeaderReferenceScale;
                            // Shrink factors that pull the outline in by the margin on each side:
                            // a width of 100 with a margin of 10 gives (100-20)/100 = 0.8. A zero
                            // margin gives a fixed 0.95.
                            double x_ratio = margin == 0.0 ? 0.95 : (dblWidth - 2.0 * margin) / dblWidth;
                            double y_ratio = margin == 0.0 ? 0.95 : (dblHeight - 2.0 * margin) / dblHeight;

                            // The text element's outline polygon, which includes any balloon
                            // background, is scaled about its own centroid, so the border stays
                            // centred on the segment.
                            IPolygon new_geom = new PolygonClass();
                            (ipSignTextElement as IElement).QueryOutline(CachedDisplay, new_geom);
                            IPoint cp = (new_geom as IArea).Centroid;
                            (new_geom as ITransform2D).Scale(cp, x_ratio, y_ratio);

                            var ipOutlineSymbol = DisplayUtilities.Symbol_BuildLineSymbol(ipSignText.TextOutline_BorderWidth
                                , esriSimpleLineStyle.esriSLSSolid
                                , ipSignText.TextOutline_Red
                                , ipSignText.TextOutline_Green
                                , ipSignText.TextOutline_Blue);
                            // Null fill style, so only the coloured border of the outline shows.
                            IFillSymbol ipFillSymbol = DisplayUtilities.Symbol_BuildFillSymbol(ipOutlineSymbol, esriSimpleFillStyle.esriSFSNull, 000, 0, 0);

                            IFillShapeElement ipPolygonElement = CartoUtilities.Element_BuildPolygonElement(new_geom, ipFillSymbol);
                            if (ipPolygonElement != null)
                            {
                                ipGroupElement.AddElement(ipPolygonElement as IElement);
                            }
                        }
                    }
                }

                // Reached when every segment was empty or failed, including text that is not valid
                // XML. It shows "Error" on a red rectangular balloon in place of an empty group.
                if (ipGroupElement.ElementCount == 0)
                {
                    ITextSymbol ipTextSymbol = GetTextSymbol(255, 0, 0, 0.2, 0, 0, 0, 0, 0, esriTextHorizontalAlignment.esriTHACenter, esriTextVerticalAlignment.esriTVABottom);
                    ITextElement ipTextMessage = CartoUtilities.Element_BuildTextElement(ipPoint
                        , ipTextSymbol, "Error", 0);
                    ipGroupElement.AddElement(ipTextMessage as IElement);
                }

                (ipGroupElement as IElement).QueryBounds(CachedDisplay, ipEnvelope);
                IPoint oldPoint = null;
                if (ipEnvelope != null && !ipEnvelope.Envelope.IsEmpty)
                {
                    oldPoint = ((IEnvelope)ipEnvelope.Envelope as IArea).Centroid;
                }
                // Moves the envelope and the group by the vector from the row's centre to the
                // original centre point, so the whole sign is centred where the old geometry was.
                if (ipPoint != null && oldPoint != null)
                {
                    ILine ipVectorLine = new LineClass();
                    ipVectorLine.PutCoords(oldPoint, ipPoint);
                    (ipEnvelope as ITransform2D).MoveVector(ipVectorLine);
                    (ipGroupElement as ITransform2D).MoveVector(ipVectorLine);
                }

                // The envelope normally supports IProximityOperator, so this block is where the
                // leader properties get set.
                IProximityOperator ipProOP = ipEnvelope as IProximityOperator;
                if (ipProOP != null)//Create Leader line from this envelope
                {
                    // Default leader anchor and a thin black line; both are replaced when the base
                    // symbol has a callout background.
                    IPoint AnchorPoint = this.AnchorPoint;
                    ILineSymbol BorderSymbol = DisplayUtilities.Symbol_BuildLineSymbol(0.5, esriSimpleLineStyle.esriSLSSolid, 0, 0, 0);
                    double Tolerance = 0;
                    if (m_ipBaseTextElement.Symbol != null && (m_ipBaseTextElement.Symbol as IFormattedTextSymbol).Background != null)
                    {
                        ICallout ipCallout = ((m_ipBaseTextElement.Symbol as IFormattedTextSymbol).Background as ICallout);
                        Tolerance = ipCallout.LeaderTolerance;
                        // A line callout supplies its leader line and a balloon callout its
                        // outline; any other callout keeps the default line but still supplies its
                        // tolerance and anchor.
                        if (ipCallout is ILineCallout == true)
                        {
                            BorderSymbol = (ipCallout as ILineCallout).LeaderLine;
                        }
                        else
                        {
                            if (ipCallout is IBalloonCallout == true)
                            {
                                BorderSymbol = (ipCallout as IBalloonCallout).Symbol.Outline;
                            }
                        }
                        AnchorPoint = ipCallout.AnchorPoint;
                    }
                    if (AnchorPoint != null)
                    {
                        // Cloned so the leader does not share a point object with the callout or
                        // the wrapped element.
                        AnchorPoint = (AnchorPoint as IClone).Clone() as IPoint;
                        this.LeaderAnchorPoint = AnchorPoint;
                        // Copies this class's scale into the hidden base class property of the
                        // same name, which the leader code in the base class reads.
                        base.LeaderReferenceScale = this.LeaderReferenceScale;
                        this.LeaderSymbol = BorderSymbol;
                        this.LeaderTolerance = Tolerance;
                    }
                }
                // Stores the centred envelope, so the next build starts from the same centre and a
                // rebuild does not drift.
                this.Geometry = ipEnvelope;
                this.Add(ipGroupElement as IElement);
            }
            catch (Exception ex)
            {
                // Exceptions go to the shared handler and are not rethrown to the caller.
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Builds a filled circle centred on the unshifted point, with a radius of half the larger
        /// of text width and height: a width of 40 and a height of 12 give a radius of 20. It
        /// returns null when the radius is not positive or building fails; the caller shifts it
        /// along with its text.
        /// </summary>
        private ICircleElement GetCircularElement(IPoint ipPoint, AeroSignText oSignText, ITextElement ipSignTextElement)
        {
            ICircleElement ipCircularElement = null;
            try
            {
                IComAnnotationUtilities ipUtilities = new ComAnnotationUtilitiesClass();
                double TextBoxWidth = ipUtilities.GetTextBoxWidth(ipSignTextElement, CachedDisplay);
                double TextHeight = ipUtilities.GetTextElementTextHeight(ipSignTextElement, CachedDisplay);
                double dblRadius = TextHeight > TextBoxWidth ? TextHeight / 2.0 : TextBoxWidth / 2.0;
                if (dblRadius > 0)
                {
                    ICircularArc ipCircle = new CircularArcClass();
                    (ipCircle as IConstructCircularArc).ConstructCircle(ipPoint, dblRadius, false);

                    // A border width of zero or less gives an invisible null-style line, so only
                    // the fill in the segment's background colour shows.
                    ILineSymbol ipOutline = DisplayUtilities.Symbol_BuildLineSymbol(oSignText.BackGround_BorderWidth > 0 ? oSignText.BackGround_BorderWidth : 0.2
                        , oSignText.BackGround_BorderWidth > 0 ? esriSimpleLineStyle.esriSLSSolid : esriSimpleLineStyle.esriSLSNull
                        , 0, 0, 0);
                    IFillSymbol ipFillSymbol = DisplayUtilities.Symbol_BuildFillSymbol(ipOutline
                        , esriSimpleFillStyle.esriSFSSolid
                        , oSignText.BackGround_Red
                        , oSignText.BackGround_Green
                        , oSignText.BackGround_Blue);

                    ipCircularElement = new CircleElementClass();
                    (ipCircularElement as IFillShapeElement).Symbol = ipFillSymbol;
                    // The full-circle arc is wrapped as the only segment of a ring, and the ring
                    // as the only part of a polygon, which becomes the element's geometry.
                    ISegmentCollection pSegCollection = new RingClass();
                    ISegmentCollection ipSegItems = pSegCollection;
                    ISegment ipSeg = ipCircle as ISegment;
                    // Passing Missing for both position arguments appends the item at the end.
                    object oMissing = System.Type.Missing;
                    ipSegItems.AddSegment(ipSeg, ref oMissing, ref oMissing);

                    IGeometry pGeom = pSegCollection as IGeometry;

                    IGeometryCollection pGeometryColl = new PolygonClass();
                    pGeometryColl.AddGeometry(pGeom, ref oMissing, ref oMissing);

                    (ipCircularElement as IElement).Geometry = pGeometryColl as IGeometry;
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return ipCircularElement;

        }

        /// <summary>
        /// Returns null for null or empty text, which BuildElement skips. Only BackgroundOnly
        /// segments pass a border width, which turns on the balloon background; others pass -1,
        /// which leaves it out.
        /// </summary>
        private ITextElement GetTextElement(AeroSignText oSignText, IPoint ipPoint)
        {
            ITextElement ipTextElement = null;
            try
            {
                if (!string.IsNullOrEmpty(oSignText.Text))
                {
                    ITextSymbol ipSymbol = GetTextSymbol(oSignText.BackGround_Red, oSignText.BackGround_Green, oSignText.BackGround_Blue
                        , (oSignText.SignType == eSignType.BackgroundOnly) ? oSignText.BackGround_BorderWidth : -1
                        , oSignText.HaloWidth
                        , oSignText.Left, oSignText.Top, oSignText.Right, oSignText.Bottom
                        , oSignText.HorizontalAlignment, oSignText.VerticalAlignment); // setting my selected symbol on my text
                    ipTextElement = CartoUtilities.Element_BuildTextElement(ipPoint
                        , ipSymbol, oSignText.Text, 0);
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return ipTextElement;
        }

        #region "Private methods"

        /// <summary>
        /// Rebuilds the segment list from the text. Each BGD element, in any letter case and at any
        /// depth, becomes one segment. Text with no BGD element becomes a single segment from the
        /// whole wrapper, unless it reads "error" in any case. Text that is not valid XML throws,
        /// and the error is handled, leaving the list empty.
        /// </summary>
        private void UpdateSignText(string sText)
        {
            try
            {
                m_ipAeroSignTextList.Clear();
                XmlDocument ipDoc = new XmlDocument();
                // Wraps the text in a single root, so plain text and several sibling BGD elements
                // both parse as one document.
                string sCleanText = string.Format("<AeroSignText>{0}</AeroSignText>", sText);
                ipDoc.LoadXml(sCleanText);
                // Parsed again as an XElement with whitespace preserved, which keeps the spacing
                // in segment text.
                System.Xml.Linq.XElement ipXElemenetSignText = System.Xml.Linq.XElement.Parse(ipDoc.InnerXml, System.Xml.Linq.LoadOptions.PreserveWhitespace);

                foreach (System.Xml.Linq.XElement ipAttributeElement in GetAttributeElements(ipXElemenetSignText, c_str_BackgroundTag))
                {
                    m_ipAeroSignTextList.Add(new AeroSignText(ipAttributeElement));
                }
                if (m_ipAeroSignTextList.Count == 0)
                {
                    // Keeps the "Error" placeholder text from becoming a drawn segment of its own.
                    if (sText.ToLower() != "error")
                    {
                        m_ipAeroSignTextList.Add(new AeroSignText(ipXElemenetSignText));
                    }
                }
            }
            catch (Exception oException_)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, oException_);
            }
        }

        /// <summary>
        /// Lazily yields the element itself and every descendant whose local name matches, ignoring
        /// case, so nested matches are yielded as well as their parents.
        /// </summary>
        public static IEnumerable<System.Xml.Linq.XElement> GetAttributeElements(System.Xml.Linq.XElement oElement, string _elementName)
        {
            return from o in oElement.DescendantsAndSelf()
                   where o != null && o.Name.LocalName.ToLower() == _elementName.ToLower()
                   select o;
        }

        /// <summary>
        /// Clones the base symbol, so the wrapped element's own symbol stays unchanged. A dblWidth
        /// of zero or more adds a rectangular balloon filled with the given colour, with the given
        /// margins: a border of that width when positive, or an invisible border at zero. A
        /// dblHaloWidth of zero or more adds a halo of that size in the same colour, and a negative
        /// value skips the halo.
        /// </summary>
        private ITextSymbol GetTextSymbol(int iRed, int iGreen, int iBlue, double dblWidth, double dblHaloWidth, double dblLeft, double dblTop, double dblRight, double dblBottom
            , esriTextHorizontalAlignment esriTHA, esriTextVerticalAlignment esriTVA)
        {
            ITextSymbol Symbol = ((m_ipBaseTextElement.Symbol as IClone).Clone()) as ITextSymbol;
            Symbol.HorizontalAlignment = esriTHA;
            Symbol.VerticalAlignment = esriTVA;

            if (dblWidth >= 0)
            {
                ICallout ipCallout = new BalloonCalloutClass();
                (ipCallout as ITextMargins).PutMargins(dblLeft, dblTop, dblRight, dblBottom);
                (ipCallout as IBalloonCallout).Style = esriBalloonCalloutStyle.esriBCSRectangle;
                // A leader is drawn only when the anchor lies beyond this tolerance, so this large
                // value keeps segment balloons from showing their own leaders.
                ipCallout.LeaderTolerance = 10000000;
                ILineSymbol ipOutline = DisplayUtilities.Symbol_BuildLineSymbol(dblWidth > 0 ? dblWidth : 0.2
                    , dblWidth > 0 ? esriSimpleLineStyle.esriSLSSolid : esriSimpleLineStyle.esriSLSNull
                    , 0, 0, 0);
                (ipCallout as IBalloonCallout).Symbol = (IFillSymbol)DisplayUtilities.Symbol_BuildFillSymbol(ipOutline
                    , esriSimpleFillStyle.esriSFSSolid
                    , iRed, iGreen, iBlue);

                (Symbol as IFormattedTextSymbol).Background = ipCallout as ITextBackground;
            }

            if (dblHaloWidth >= 0)
            {
                (Symbol as IMask).MaskStyle = esriMaskStyle.esriMSHalo;
                (Symbol as IMask).MaskSize = dblHaloWidth;

                // The halo's border follows the same width rule as the balloon, so a negative
                // dblWidth also gives an invisible halo border.
                ILineSymbol ipHaloOutline = DisplayUtilities.Symbol_BuildLineSymbol(dblWidth > 0 ? dblWidth : 0.2
                    , dblWidth > 0 ? esriSimpleLineStyle.esriSLSSolid : esriSimpleLineStyle.esriSLSNull
                    , 0, 0, 0);
                (Symbol as IMask).MaskSymbol = (IFillSymbol)DisplayUtilities.Symbol_BuildFillSymbol(ipHaloOutline
                    , esriSimpleFillStyle.esriSFSSolid
                    , iRed, iGreen, iBlue);
            }
            return Symbol;
        }

        #endregion
        #region ESRI Persistence

        /// <summary>
        /// Write order must match the read order in Load: base data, version, wrapped element,
        /// segment count, each segment, reference scale, rotate origin.
        /// </summary>
        public override void Save(IStream pstm, int fClearDirty)
        {
            try
            {
                base.Save(pstm, fClearDirty);
                m_oPersistStreamHelper.SaveInt32(pstm, c_Version);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, (m_ipBaseTextElement as IPersist));
                m_oPersistStreamHelper.SaveInt32(pstm, m_ipAeroSignTextList.Count);
                foreach (AeroSignText ipSignText in m_ipAeroSignTextList)
                {
                    m_oPersistStreamHelper.SaveObjectSafely(pstm, (IPersist)ipSignText);
                }
                m_oPersistStreamHelper.SaveDouble(pstm, this.LeaderReferenceScale);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, (m_ipRotateOriginPoint as IPersist));
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Keeps a clone of the origin so later changes to the caller's point do not affect the
        /// persisted value, then signals that the element changed.
        /// </summary>
        public override void Rotate(IPoint Origin, double rotationAngle)
        {
            base.Rotate(Origin, rotationAngle);
            m_ipRotateOriginPoint = (Origin as IClone).Clone() as IPoint;
            ElementChanged();
        }

        /// <summary>
        /// Reads fields in Save's order, skipping those newer than the stored version. Segments are
        /// appended to the existing list, so this expects a fresh instance.
        /// </summary>
        public override void Load(IStream pstm)
        {
            try
            {
                base.Load(pstm);
                int nVersion = m_oPersistStreamHelper.ReadInt32(pstm);
                // Always true for any version written by Save.
                if (nVersion >= 0)
                {
                    m_ipBaseTextElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ITextElement;
                }
                if (nVersion >= 1)
                {
                    int iCount = m_oPersistStreamHelper.ReadInt32(pstm);
                    for (int i = 0; i < iCount; i++)
                    {
                        m_ipAeroSignTextList.Add(m_oPersistStreamHelper.ReadObjectSafely(pstm) as AeroSignText);
                    }
                }
                // Streams of version 0 or 1 carry no scale, which leaves outline margins at zero,
                // drawn with the 0.95 shrink ratio.
                if (nVersion > 1)
                {
                    LeaderReferenceScale = m_oPersistStreamHelper.ReadDouble(pstm);
                }
                else
                {
                    LeaderReferenceScale = 0.0;
                }
                if (nVersion > 2)
                {
                    m_ipRotateOriginPoint = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IPoint;
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion

        public bool ScaleText
        {
            get
            {
                return m_ipBaseTextElement.ScaleText;
            }
            set
            {
                m_ipBaseTextElement.ScaleText = value;
            }
        }

        /// <summary>
        /// Its Angle sets the layout direction and its Background supplies the leader properties in
        /// BuildElement; segment symbols are cloned from it.
        /// </summary>
        public ITextSymbol Symbol
        {
            get
            {
                return m_ipBaseTextElement.Symbol;
            }
            set
            {
                m_ipBaseTextElement.Symbol = value;
            }
        }

        public string Text
        {
            get
            {
                return m_ipBaseTextElement.Text;
            }
            set
            {
                // The inner text is set first, then the segments are re-parsed and a change is
                // signalled, so the next build uses the new segments.
                m_ipBaseTextElement.Text = value;
                UpdateSignText(value);
                ElementChanged();
            }
        }

        /// <summary>
        /// Reads through to the wrapped element; the setter discards the value.
        /// </summary>
        public bool FixedAspectRatio
        {
            get
            {
                return (m_ipBaseTextElement as IBoundsProperties).FixedAspectRatio;
            }
            set
            {
            }
        }

        public bool FixedSize
        {
            get
            {
                return (m_ipBaseTextElement as IBoundsProperties).FixedSize;
            }
        }

        /// <summary>
        /// Callout editing state and trackers belong to the wrapped element, not to the drawn
        /// group.
        /// </summary>
        public bool EditingCallout
        {
            get
            {
                return (m_ipBaseTextElement as IElementEditCallout).EditingCallout;
            }
            set
            {
                (m_ipBaseTextElement as IElementEditCallout).EditingCallout = value;
            }
        }

        public ISelectionTracker GetMoveTextSelectionTracker()
        {
            return (m_ipBaseTextElement as IElementEditCallout).GetMoveTextSelectionTracker();
        }

        public ISelectionTracker GetMoveVerticesSelectionTracker()
        {
            return (m_ipBaseTextElement as IElementEditVertices).GetMoveVerticesSelectionTracker();
        }

        public bool MovingVertices
        {
            get
            {
                return (m_ipBaseTextElement as IElementEditVertices).MovingVertices;
            }
            set
            {
                (m_ipBaseTextElement as IElementEditVertices).MovingVertices = value;
            }
        }

        /// <summary>
        /// Default leader anchor in BuildElement, used when the base symbol has no callout
        /// background.
        /// </summary>
        public IPoint AnchorPoint
        {
            get
            {
                return (m_ipBaseTextElement as IGroupSymbolElement).AnchorPoint;
            }
            set
            {
                (m_ipBaseTextElement as IGroupSymbolElement).AnchorPoint = value;
            }
        }

        public IColor Color
        {
            get
            {
                return (m_ipBaseTextElement as IGroupSymbolElement).Color;
            }
            set
            {
                (m_ipBaseTextElement as IGroupSymbolElement).Color = value;
            }
        }

        public void DrawESRIAnno(IStream stream, ISymbolCollection SymbolCollection, ISpatialReference spatialRef, IDisplay Display)
        {
            (m_ipBaseTextElement as IGroupSymbolElement).DrawESRIAnno(stream, SymbolCollection, spatialRef, Display);
        }

        public void ExportToESRIAnno(IStream stream)
        {
            (m_ipBaseTextElement as IGroupSymbolElement).ExportToESRIAnno(stream);
        }

        /// <summary>
        /// These symbol-group members only change the wrapped element and do not signal a change,
        /// unlike Text and PutAngle.
        /// </summary>
        public double FlipAngle
        {
            get
            {
                return (m_ipBaseTextElement as IGroupSymbolElement).FlipAngle;
            }
            set
            {
                (m_ipBaseTextElement as IGroupSymbolElement).FlipAngle = value;
            }
        }

        public esriTextHorizontalAlignment HorizontalAlignment
        {
            get
            {
                return (m_ipBaseTextElement as IGroupSymbolElement).HorizontalAlignment;
            }
            set
            {
                (m_ipBaseTextElement as IGroupSymbolElement).HorizontalAlignment = value;
            }
        }

        public void ImportFromESRIAnno(IStream stream, ISpatialReference SpatialReference)
        {
            (m_ipBaseTextElement as IGroupSymbolElement).ImportFromESRIAnno(stream, SpatialReference);
        }

        public double Size
        {
            get
            {
                return (m_ipBaseTextElement as IGroupSymbolElement).Size;
            }
            set
            {
                (m_ipBaseTextElement as IGroupSymbolElement).Size = value;
            }
        }

        public int SymbolID
        {
            get
            {
                return (m_ipBaseTextElement as IGroupSymbolElement).SymbolID;
            }
            set
            {
                (m_ipBaseTextElement as IGroupSymbolElement).SymbolID = value;
            }
        }

        public ITextPath TextPath
        {
            get
            {
                return (m_ipBaseTextElement as IGroupSymbolElement).TextPath;
            }
            set
            {
                (m_ipBaseTextElement as IGroupSymbolElement).TextPath = value;
            }
        }

        public esriTextVerticalAlignment VerticalAlignment
        {
            get
            {
                return (m_ipBaseTextElement as IGroupSymbolElement).VerticalAlignment;
            }
            set
            {
                (m_ipBaseTextElement as IGroupSymbolElement).VerticalAlignment = value;
            }
        }

        public double XOffset
        {
            get
            {
                return (m_ipBaseTextElement as IGroupSymbolElement).XOffset;
            }
            set
            {
                (m_ipBaseTextElement as IGroupSymbolElement).XOffset = value;
            }
        }

        public double YOffset
        {
            get
            {
                return (m_ipBaseTextElement as IGroupSymbolElement).YOffset;
            }
            set
            {
                (m_ipBaseTextElement as IGroupSymbolElement).YOffset = value;
            }
        }

        public void set_GroupSymbol(int SymbolID, ISymbol A_2)
        {
            (m_ipBaseTextElement as IGroupSymbolElement).set_GroupSymbol(SymbolID, A_2);
        }

        /// <summary>
        /// Reports null when the wrapped element lacks ISymbolCollectionElement. A new background
        /// replaces the old one only when one already exists and the value is not null, so this
        /// setter can never add or clear a background.
        /// </summary>
        public ITextBackground Background
        {
            get
            {
                if (m_ipBaseTextElement is ISymbolCollectionElement)
                {
                    return (m_ipBaseTextElement as ISymbolCollectionElement).Background;
                }
                return null;
            }
            set
            {
                if (m_ipBaseTextElement is ISymbolCollectionElement)
                {
                    if ((m_ipBaseTextElement as ISymbolCollectionElement).Background != null)
                    {
                        if (value != null)
                        {
                            (m_ipBaseTextElement as ISymbolCollectionElement).Background = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Font settings forward to the wrapped element and, like the other forwarders, do not
        /// signal a change.
        /// </summary>
        public bool Bold
        {
            get
            {
                return (m_ipBaseTextElement as ISymbolCollectionElement).Bold;
            }
            set
            {
                (m_ipBaseTextElement as ISymbolCollectionElement).Bold = value;
            }
        }

        public double CharacterSpacing
        {
            get
            {
                return (m_ipBaseTextElement as ISymbolCollectionElement).CharacterSpacing;
            }
            set
            {
                (m_ipBaseTextElement as ISymbolCollectionElement).CharacterSpacing = value;
            }
        }

        public double CharacterWidth
        {
            get
            {
                return (m_ipBaseTextElement as ISymbolCollectionElement).CharacterWidth;
            }
            set
            {
                (m_ipBaseTextElement as ISymbolCollectionElement).CharacterWidth = value;
            }
        }

        public string FontName
        {
            get
            {
                return (m_ipBaseTextElement as ISymbolCollectionElement).FontName;
            }
            set
            {
                (m_ipBaseTextElement as ISymbolCollectionElement).FontName = value;
            }
        }

        public ISymbol GetSharedSymbol()
        {
            return (m_ipBaseTextElement as ISymbolCollectionElement).GetSharedSymbol();
        }

        public void ImportFromESRIAnno(IStream stream, ISpatialReference SpatialReference, ISymbolCollection SymbolCollection)
        {
            (m_ipBaseTextElement as ISymbolCollectionElement).ImportFromESRIAnno(stream, SpatialReference, SymbolCollection);
        }

        public bool Italic
        {
            get
            {
                return (m_ipBaseTextElement as ISymbolCollectionElement).Italic;
            }
            set
            {
                (m_ipBaseTextElement as ISymbolCollectionElement).Italic = value;
            }
        }

        public double Leading
        {
            get
            {
                return (m_ipBaseTextElement as ISymbolCollectionElement).Leading;
            }
            set
            {
                (m_ipBaseTextElement as ISymbolCollectionElement).Leading = value;
            }
        }

        public int OverriddenProperties
        {
            get
            {
                return (m_ipBaseTextElement as ISymbolCollectionElement).OverriddenProperties;
            }
            set
            {
                (m_ipBaseTextElement as ISymbolCollectionElement).OverriddenProperties = value;
            }
        }

        public int OverriddenPropertiesExclusionMask
        {
            get
            {
                return (m_ipBaseTextElement as ISymbolCollectionElement).OverriddenPropertiesExclusionMask;
            }
            set
            {
                (m_ipBaseTextElement as ISymbolCollectionElement).OverriddenPropertiesExclusionMask = value;
            }
        }

        public bool Underline
        {
            get
            {
                return (m_ipBaseTextElement as ISymbolCollectionElement).Underline;
            }
            set
            {
                (m_ipBaseTextElement as ISymbolCollectionElement).Underline = value;
            }
        }

        public double WordSpacing
        {
            get
            {
                return (m_ipBaseTextElement as ISymbolCollectionElement).WordSpacing;
            }
            set
            {
                (m_ipBaseTextElement as ISymbolCollectionElement).WordSpacing = value;
            }
        }

        public void set_SharedSymbol(int SymbolID, ISymbol A_2)
        {
            (m_ipBaseTextElement as ISymbolCollectionElement).set_SharedSymbol(SymbolID, A_2);
        }

        /// <summary>
        /// Property-support calls are answered by the wrapped element alone.
        /// </summary>
        public bool Applies(object pUnk)
        {
            return (m_ipBaseTextElement as IPropertySupport).Applies(pUnk);
        }

        public object Apply(object newObject)
        {
            return (m_ipBaseTextElement as IPropertySupport).Apply(newObject);
        }

        public bool CanApply(object pUnk)
        {
            return (m_ipBaseTextElement as IPropertySupport).CanApply(pUnk);
        }

        public object get_Current(object pUnk)
        {
            return (m_ipBaseTextElement as IPropertySupport).get_Current(pUnk);
        }

        /// <summary>
        /// Sets a cloned symbol with the new angle, leaving any other holder of the old symbol
        /// untouched, then signals a change so the next build lays segments out in the new
        /// direction.
        /// </summary>
        public void PutAngle(double angle)
        {
            ITextSymbol pTSym = ((m_ipBaseTextElement.Symbol as IClone).Clone()) as ITextSymbol;
            pTSym.Angle = angle;
            m_ipBaseTextElement.Symbol = pTSym;
            ElementChanged();
        }

        public ITextSymbol QuerySymbol()
        {
            return (m_ipBaseTextElement as ITextElementAdmin).QuerySymbol();
        }

        public bool SuspendReadOnlyMode
        {
            get
            {
                return (m_ipBaseTextElement as ITextElementAdmin).SuspendReadOnlyMode;
            }
            set
            {
                (m_ipBaseTextElement as ITextElementAdmin).SuspendReadOnlyMode = value;
            }
        }

        public void UpdateTextPath()
        {
            (m_ipBaseTextElement as ITextElementAdmin).UpdateTextPath();
        }

        /// <summary>
        /// Margins here belong to the wrapped element; segment balloons take their margins from
        /// each AeroSignText instead.
        /// </summary>
        public double BottomMargin
        {
            get
            {
                return (m_ipBaseTextElement as ITextMargins).BottomMargin;
            }
            set
            {
                (m_ipBaseTextElement as ITextMargins).BottomMargin = value;
            }
        }

        public double LeftMargin
        {
            get
            {
                return (m_ipBaseTextElement as ITextMargins).LeftMargin;
            }
            set
            {
                (m_ipBaseTextElement as ITextMargins).LeftMargin = value;
            }
        }

        public void PutMargins(double Left, double Top, double Right, double Bottom)
        {
            (m_ipBaseTextElement as ITextMargins).PutMargins(Left, Top, Right, Bottom);
        }

        public void QueryMargins(out double Left, out double Top, out double Right, out double Bottom)
        {
            (m_ipBaseTextElement as ITextMargins).QueryMargins(out Left, out Top, out Right, out Bottom);
        }

        public double RightMargin
        {
            get
            {
                return (m_ipBaseTextElement as ITextMargins).RightMargin;
            }
            set
            {
                (m_ipBaseTextElement as ITextMargins).RightMargin = value;
            }
        }

        public double TopMargin
        {
            get
            {
                return (m_ipBaseTextElement as ITextMargins).TopMargin;
            }
            set
            {
                (m_ipBaseTextElement as ITextMargins).TopMargin = value;
            }
        }

        /// <summary>
        /// The getter returns the cached display's spatial reference, or null with no display, and
        /// ignores the stored field. The setter signals a change only when it receives a different
        /// object reference.
        /// </summary>
        ISpatialReference IGraphicElement.SpatialReference
        {
            get
            {
                if (this.CachedDisplay != null)
                    return CachedDisplay.DisplayTransformation.SpatialReference;
                else
                    return null;
            }
            set
            {
                if (value != m_ipSpatialReference)
                {
                    m_ipSpatialReference = value;
                    ElementChanged();
                }
            }
        }
    }
}
