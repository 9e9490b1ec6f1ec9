/*
 * Builds a page-layout graphic made of a filled arrow polygon and a tagged, multi-line text label,
 * grouped into one element whose arrow points one of six ways. The constructor sets up default
 * black symbols, the label text, a unique element name and a first arrow whose envelope seeds the
 * stored geometry. BuildElement turns these fields into a cached group element. It places the
 * arrow against a corner of the stored envelope and the text relative to the arrow's centroid,
 * both by orientation, then moves the group to the insertion point and hands it to the base class.
 * The FillSymbol, Orientation and Text setters drop the cached group so the next build starts
 * fresh, and Save and Load write and read the state in one fixed order.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using stdole;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;

namespace ESRI.Production.Aviation.WelreTo.Map_Surround_Elements
{
    /// <summary>
    /// Summary description for ChartIndicator.cs
    /// </summary>
    [Guid("96E98B4C-4D70-403C-B8E3-9F83C656C79D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class ChartIndicator : AeroBaseElement, IChartIndicator, IElementGraphics
    {
        #region Member Variables
        //member variables
        IPLTSUtils m_pPLTSUtils = null;
        /// <summary>
        /// Cached group holding the arrow fill element and, when there is text, the text element;
        /// null means BuildElement must build it again from the current fields.
        /// </summary>
        private IGroupElement m_pElementCollection = null;
        /// <summary>
        /// Envelope in page units that anchors a newly built arrow and supplies the insertion point
        /// until Geometry is set; BuildElement replaces it with the built group's envelope.
        /// </summary>
        private IEnvelope m_pGeometry = null;
        private string m_name;
        private string m_type;
        /// <summary>
        /// Selection tracker for the element; the constructor locks it and turns its handles on.
        /// </summary>
        private ISelectionTracker m_pSelectionTracker;
        /// <summary>
        /// Held only so Save and Load can write and read it; nothing else in this class reads it.
        /// </summary>
        private object m_customProperty;
        private Boolean m_bLocked;
        /// <summary>
        /// Text offsets in meters, converted to page units with MetersToPage in BuildElement; the Y
        /// value equals the arrow's full height of 0.0052 m.
        /// </summary>
        private double m_dXShift;
        private double m_dYShift;
        /// <summary>
        /// Orientation code 1 to 6, labelled in the switches as tl, tc, tr, bl, bc and br; it
        /// selects the arrow rotation, the arrow's anchor corner and the text offset and alignment.
        /// </summary>
        private int m_lOrientation;
        /// <summary>
        /// Label text; it may hold FNT tags, which set the font and size of the part they enclose.
        /// </summary>
        private string m_sValue;
        private IFillSymbol m_pFillSymbol;
        private ISimpleLineSymbol m_pSimpleLineSym;
        /// <summary>
        /// Shared text symbol; BuildElement rewrites its alignment on every rebuild, and Save
        /// stores it with whatever alignment it last had.
        /// </summary>
        private ITextSymbol m_pTextSymbol = null;
        private IMxDocument pMxDoc;
        private IMap m_pMap;

        //Serialization constants
        private const int c_Version = 1;
        #endregion Member Variables

        #region Constructors
        public ChartIndicator()
        {
            try
            {
                // Without a page layout the constructor returns at once, so the utilities,
                // symbols, geometry and text all stay null.
                if (DotNetArcApplicationProperties.PageLayout == null)
                {
                    return;
                }

                // Created first because CreateBasicArrow and every symbol, color and unit call
                // below go through it.
                m_pPLTSUtils = new PLTSUtilsClass();
                m_pMap = DotNetArcApplicationProperties.FocusMap;
                pMxDoc = FrameworkUtilities.GetCurrentDocument() as IMxDocument;

                m_bLocked = false;
                // The name is chosen by scanning the chart indicators already in the active view,
                // so it matches none of them.
                m_name = NewElementName(pMxDoc);
                ElementName = m_name;
                // Orientation 1 is the default; CreateBasicArrow turns the arrow 90 degrees
                // counterclockwise for it.
                m_lOrientation = 1;
                m_type = "";

                if (pMxDoc.PageLayout != null)
                {
                    IPolygon pPolygon;
                    // Only the envelope of this first arrow is kept; it gives BuildElement an
                    // anchor and insertion point before the element has ever been placed.
                    pPolygon = this.CreateBasicArrow(pMxDoc, m_lOrientation);
                    m_pGeometry = pPolygon.Envelope;
                }

                // CMYK 0, 0, 0, 100 is solid black; it is applied to both the outline and the
                // fill, so the arrow is drawn as one black shape.
                ICmykColor pCmykColor = m_pPLTSUtils.Color_BuildCMYK(0, 0, 0, 100);

                // create symbols
                m_pSimpleLineSym = m_pPLTSUtils.Symbol_BuildLineSymbol(0.2, esriSimpleLineStyle.esriSLSSolid, 0, 0, 0) as ESRI.ArcGIS.Display.ISimpleLineSymbol;
                // The color passed to the builder is overridden here with the CMYK black.
                m_pSimpleLineSym.Color = pCmykColor;
                m_pFillSymbol = m_pPLTSUtils.Symbol_BuildFillSymbol(m_pSimpleLineSym as ESRI.ArcGIS.Display.ILineSymbol, esriSimpleFillStyle.esriSFSSolid, 0, 0, 0) as IFillSymbol;
                m_pFillSymbol.Color = pCmykColor;

                // text font definition
                IFontDisp pFontDisp = new stdole.StdFontClass() as IFontDisp;
                // Size 27 applies to the first text line only; the FNT tag in the text below sets
                // the remaining lines to size 9.
                pFontDisp.Size = Convert.ToDecimal(27);
                pFontDisp.Name = AeroDesktopUtilities.GetDefaultFontName("Tw Cen MT");

                // The default label is one large first line followed by three smaller lines
                // wrapped in one FNT tag, all separated by Environment.NewLine.
                m_sValue = "L - 1 " + Environment.NewLine + "<FNT name='" + AeroDesktopUtilities.GetDefaultFontName("Tw Cen MT") + "' size='9'>PANELS" + Environment.NewLine + "'ABCD'" + Environment.NewLine + "'1'= 34 NM</FNT>"; 
                m_pTextSymbol = new TextSymbolClass();
                m_pTextSymbol.Angle = 0;
                m_pTextSymbol.Font = pFontDisp;
                m_pTextSymbol.Text = m_sValue;
                // These alignments are only defaults; BuildElement sets them again from the
                // orientation each time it rebuilds.
                m_pTextSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHALeft;
                m_pTextSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVABaseline;

                // These are 0.0015 m and 0.0052 m; BuildElement converts them to page units and
                // multiplies them per orientation.
                m_dXShift = 0.0015;
                m_dYShift = 0.0052;

                // The tracker stays locked while still showing handles.
                m_pSelectionTracker = new EnvelopeTrackerClass();

                m_pSelectionTracker.Locked = true;
                m_pSelectionTracker.ShowHandles = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException((this.GetType()).Namespace, ex);
            }
        }
        #endregion Constructors

        #region ArcApplcationGallery functionality

        /// <summary>
        /// This is the method used to build the element given it's properties
        /// The buildElement method is user defined, meaning the developer needs to create the logic for
        /// how to construct the element with the element's propeties.
        /// </summary>
        public override void BuildElement()
        {
            // The base call runs before the page-layout check, so it happens even when the method
            // then returns early.
            base.BuildElement();
            try
            {
                if (DotNetArcApplicationProperties.PageLayout == null)
                {
                    return;
                }

                // when importing we may want to pass in the information for rebuildling the element
                IPoint pInsertionPoint = m_pGeometry.Envelope.LowerLeft;
                // A Geometry already set on the element takes precedence over the stored envelope,
                // so an element that was moved is rebuilt at its current lower-left corner.
                if (this.Geometry != null)
                {
                    pInsertionPoint = this.Geometry.Envelope.LowerLeft;
                }

                IElement pElement = null;

                // The arrow and text are rebuilt only while the cache is empty. FillSymbol,
                // Orientation and Text clear the cache through FreeElementCache, but setting
                // TextSymbol does not, so its changes show only after something else clears it.
                if (m_pElementCollection == null)
                {
                    // create geometry
                    IMxDocument pMxDoc = FrameworkUtilities.GetCurrentDocument() as IMxDocument;

                    double dXShift, dYShift;
                    // The shifts are converted on every rebuild because the conversion is made
                    // against the current page.
                    dXShift = m_pPLTSUtils.MetersToPage(m_dXShift, pMxDoc.PageLayout.Page);
                    dYShift = m_pPLTSUtils.MetersToPage(m_dYShift, pMxDoc.PageLayout.Page);

                    // A fresh arrow is built near the origin on every rebuild and then moved; the
                    // stored envelope supplies only the anchor.
                    IPolygon pPolygon = this.CreateBasicArrow(pMxDoc, m_lOrientation);

                    ITransform2D pTransform2D;
                    pTransform2D = pPolygon as ITransform2D;

                    // Each case moves the arrow so that its envelope edges line up with edges of
                    // the stored envelope; for orientation 1, the arrow's left edge goes to XMin
                    // and its top edge to YMax, so it sits in the top-left corner.
                    switch (m_lOrientation)
                    {
                        case 1:// tl
                            pTransform2D.Move(m_pGeometry.Envelope.XMin - pPolygon.Envelope.XMin, m_pGeometry.Envelope.YMax - pPolygon.Envelope.YMax);
                            break;
                        case 2:// tc
                            pTransform2D.Move(m_pGeometry.Envelope.XMin - pPolygon.Envelope.XMin, m_pGeometry.Envelope.YMax - pPolygon.Envelope.YMax);
                            break;
                        case 3:// tr
                            pTransform2D.Move(m_pGeometry.Envelope.XMax - pPolygon.Envelope.XMax, m_pGeometry.Envelope.YMax - pPolygon.Envelope.YMax);
                            break;
                        case 4:// bl
                            pTransform2D.Move(m_pGeometry.Envelope.XMin - pPolygon.Envelope.XMin, m_pGeometry.Envelope.YMin - pPolygon.Envelope.YMin);
                            break;
                        case 5:// bc
                            pTransform2D.Move(m_pGeometry.Envelope.XMax - pPolygon.Envelope.XMin, m_pGeometry.Envelope.YMax - pPolygon.Envelope.YMin);
                            break;
                        case 6:// br
                            pTransform2D.Move(m_pGeometry.Envelope.XMin - pPolygon.Envelope.XMin, m_pGeometry.Envelope.YMin - pPolygon.Envelope.YMin);
                            break;
                    }

                    IFillShapeElement pFillShapeElement;
                    // The moved polygon becomes a fill element drawn with the current fill symbol.
                    pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSymbol) as IFillShapeElement;

                    // create group element
                    m_pElementCollection = new GroupElementClass();

                    // add the fill element, later add the text element
                    m_pElementCollection.AddElement(pFillShapeElement as IElement);

                    // position the text element - this is done here just in case the user typed new text
                    double dCentroidX, dCentroidY;
                    IPoint pTextPoint = new PointClass();
                    IArea pArea = pPolygon as IArea;
                    // The text anchor is the arrow's centroid plus multiples of the shifts. For
                    // orientation 1 it lies 2 × 0.0015 = 0.003 m to the right of the centroid and
                    // 0.0052 m above it, before conversion to page units. Cases 3, 5 and 6
                    // right-align the text and the others left-align it.
                    switch (m_lOrientation)
                    {
                        case 1: // tl
                            dCentroidX = pArea.Centroid.X + (2 * dXShift);
                            dCentroidY = pArea.Centroid.Y + (dYShift);
                            pTextPoint.PutCoords(dCentroidX, dCentroidY);
                            m_pTextSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHALeft;
                            m_pTextSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVABaseline;
                            break;
                        case 2: // tc
                            dCentroidX = pArea.Centroid.X + (4 * dXShift);
                            dCentroidY = pArea.Centroid.Y + (dYShift / 2);
                            pTextPoint.PutCoords(dCentroidX, dCentroidY);
                            m_pTextSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHALeft;
                            m_pTextSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVABaseline;
                            break;
                        case 3: // tr
                            dCentroidX = pArea.Centroid.X - (dXShift);
                            dCentroidY = pArea.Centroid.Y + (dYShift);
                            pTextPoint.PutCoords(dCentroidX, dCentroidY);
                            m_pTextSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHARight;
                            m_pTextSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVABaseline;
                            break;
                        case 4: // bl
                            dCentroidX = pArea.Centroid.X + (4 * dXShift);
                            dCentroidY = pArea.Centroid.Y + (0);
                            pTextPoint.PutCoords(dCentroidX, dCentroidY);
                            m_pTextSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHALeft;
                            // Only orientation 4 uses top alignment, so its text hangs below the
                            // anchor instead of sitting on a baseline.
                            m_pTextSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVATop;
                            break;
                        case 5: // bc
                            dCentroidX = pArea.Centroid.X - (3 * dXShift);
                            dCentroidY = pArea.Centroid.Y + (dYShift / 2);
                            pTextPoint.PutCoords(dCentroidX, dCentroidY);
                            m_pTextSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHARight;
                            m_pTextSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVABaseline;
                            break;
                        case 6: // br
                            dCentroidX = pArea.Centroid.X - (4 * dXShift);
                            dCentroidY = pArea.Centroid.Y + (4 * dYShift);
                            pTextPoint.PutCoords(dCentroidX, dCentroidY);
                            m_pTextSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHARight;
                            m_pTextSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVABaseline;
                            break;
                    }

                    // create text element
                    if (m_sValue.Length > 0)
                    {
                        // An empty label leaves the group with only the arrow element.
                        ITextElement pTextElement;
                        pTextElement = m_pPLTSUtils.Element_BuildTextElement(pTextPoint, m_pTextSymbol,
                                                                    m_sValue, 0) as ITextElement;

                        // after after text element with no treatment of it's lead/trailing white space
                        // since we have template text for these elements with the white space that's expected
                        m_pElementCollection.AddElement(pTextElement as IElement);
                    }
                }

                // create element from the collection
                pElement = m_pElementCollection as IElement;

                // The bounds are queried from the base class's cached display, so they reflect the
                // drawn extent and not only the raw geometry.
                IEnvelope pBounds = new EnvelopeClass() as IEnvelope;
                (m_pElementCollection as IElement).QueryBounds(base.CachedDisplay, pBounds);

                // move the element to the insertion point
                ITransform2D pElementTransform = pElement as ITransform2D;
                // Moving by the difference between the insertion point and the group's lower-left
                // corner puts that corner exactly on the point; a group at (2, 3) with an
                // insertion point of (5, 1) moves by (3, -2).
                pElementTransform.Move(pInsertionPoint.X - pElement.Geometry.Envelope.XMin, pInsertionPoint.Y - pElement.Geometry.Envelope.YMin);
                (m_pElementCollection as IElement).QueryBounds(base.CachedDisplay, pBounds);

                // m_pGeometry keeps the group's geometry envelope, while Geometry receives the
                // display bounds queried after the move.
                m_pGeometry = pElement.Geometry.Envelope;
                this.Geometry = pBounds as IGeometry;

                // The group is added to the base element on every call, including when the cached
                // group is reused without a rebuild.
                base.Add(m_pElementCollection as IElement);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException((this.GetType()).Namespace, ex);
            }
        }
        #endregion ArcApplcationGallery functionality

        #region Base overrides
        public override void Load(IStream pstm)
        {
            try
            {
                // Base class state comes first in the stream, matching the order Save writes.
                base.Load(pstm);
                int iVersion;
                // Fields are read in exactly the order Save writes them, so adding or reordering a
                // field needs the same change in both methods; a version of zero or less leaves
                // every field as the constructor set it.
                iVersion = m_oPersistStreamHelper.ReadInt32(pstm);

                if (iVersion > 0)
                {
                    m_pGeometry = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IEnvelope;
                    m_name = m_oPersistStreamHelper.ReadString(pstm);
                    m_type = m_oPersistStreamHelper.ReadString(pstm);
                    m_customProperty = m_oPersistStreamHelper.ReadObjectSafely(pstm);
                    m_bLocked = m_oPersistStreamHelper.ReadBoolean(pstm);
                    m_lOrientation = m_oPersistStreamHelper.ReadInt32(pstm);
                    m_pFillSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IFillSymbol;
                    m_pTextSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ITextSymbol;
                    m_sValue = m_oPersistStreamHelper.ReadString(pstm);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException((this.GetType()).Namespace, ex);
            }
        }

        public override void Save(IStream pstm, int fClearDirty)
        {
            try
            {
                base.Save(pstm, fClearDirty);
                // c_Version is written first so that Load can tell whether the fields follow. The
                // line symbol, shifts and selection tracker are not written, so after Load they
                // keep whatever the constructor set.
                m_oPersistStreamHelper.SaveInt32(pstm, c_Version);
                // The as cast yields null for any member that does not implement IPersist, and
                // that null is what gets passed to the helper.
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_pGeometry as IPersist);
                m_oPersistStreamHelper.SaveString(pstm, m_name);
                m_oPersistStreamHelper.SaveString(pstm, m_type);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_customProperty as IPersist);
                m_oPersistStreamHelper.SaveBoolean(pstm, m_bLocked);
                m_oPersistStreamHelper.SaveInt32(pstm, m_lOrientation);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_pFillSymbol as IPersist);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_pTextSymbol as IPersist);
                m_oPersistStreamHelper.SaveString(pstm, m_sValue);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException((this.GetType()).Namespace, ex);
            }
        }

        #endregion Base overrides

        #region Private methods
        /// <summary>
        /// Splits the text at each carriage return, runs every piece through RemoveTagsFromLine and
        /// joins the results with a carriage return. For "A\rB", the scan reaches index 2, takes
        /// "A" as a line, keeps "B" as the rest, and the tail step appends "\r" plus the processed
        /// "B".
        /// </summary>
        private string RemoveTags(string sString)
        {
            try
            {
                string sStrLine;	// String of the copied line of a text element
                string sReturn = string.Empty;// New String with all of the tags removed.
                bool blnLastLine = false;

                string sln = sString;

                for (int index = 1, loopTo = sString.Length; index <= loopTo; index++)
                {
                    // The test looks at the last character of the first index characters, which is
                    // the character at position index - 1.
                    if (sln.Substring(0, index).Substring(sln.Substring(0, index).Length - 1) == "\r")
                    {
                        sStrLine = sln.Substring(0, index - 1);
                        if (blnLastLine == false)
                            sReturn += RemoveTagsFromLine(sStrLine);
                        else
                            sReturn = sReturn + "\r" + RemoveTagsFromLine(sStrLine);
                        // The remainder is the loopTo - index characters after the carriage
                        // return; setting index to 0 makes the loop's increment restart the scan
                        // at 1 on the shorter string.
                        sln = sln.Substring(sln.Length - (loopTo - index));
                        index = 0;
                        loopTo = sln.Length;
                        // The flag records that a piece has already been emitted, so every later
                        // piece is prefixed with a carriage return and the first one is not.
                        blnLastLine = true;
                    }
                }
                // The text after the last carriage return, or the whole text when there was none,
                // is processed here.
                sStrLine = RemoveTagsFromLine(sln);
                if (blnLastLine == false)
                    sReturn += sStrLine;
                else
                    sReturn = sReturn + "\r" + sStrLine;
                return sReturn;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException((this.GetType()).Namespace, ex);
                // On failure the result is an empty string, not the input.
                return string.Empty;
            }
        }

        private string RemoveTagsFromLine(string sstr)
        {
            try
            {
                IClone pCloneable;
                pCloneable = m_pTextSymbol as IClone;
                ITextSymbol pTextSymbol;

                // The parser works on a clone, so setting its text never changes the element's own
                // m_pTextSymbol.
                pTextSymbol = pCloneable.Clone() as ITextSymbol;

                ITextParser pParser = new SimpleTextParserClass();
                pParser.TextSymbol = pTextSymbol;
                pParser.Text = sstr;
                bool bHasTag = false;
                pParser.HasTags(bHasTag);
                if (bHasTag)
                {
                    pParser.Reset();
                    pParser.Next();
                }
                else
                {
                    pTextSymbol.Text = sstr;
                }
                // The result is read from the clone's text, which the else branch sets to the line
                // unchanged.
                return pTextSymbol.Text;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException((this.GetType()).Namespace, ex);
                return string.Empty;
            }
        }


        private string NewElementName(IMxDocument pMxDoc)
        {
            try
            {
                IGraphicsContainer pGraphicsContainer;
                pGraphicsContainer = pMxDoc.ActiveView.GraphicsContainer;
                Boolean bFinished = false;
                Int32 i = 0;
                Boolean bNameExist = false;
                object Obj;
                IElementProperties pElementProperties;
                string sName = string.Empty;
                // Tries the resource name first, then that name with 2, 3 and so on appended,
                // until no chart indicator in the view has exactly that name; if the bare name and
                // the name with 2 are both taken, the result ends in 3.
                while (!bFinished)
                {
                    i += 1;
                    if (i == 1)
                    {
                        sName = Properties.Resources.ChartIndicator;
                    }
                    else
                    {
                        sName = Properties.Resources.ChartIndicator + i.ToString();
                    }
                    // Reset rewinds the container so that each candidate name is checked against
                    // all of its elements.
                    pGraphicsContainer.Reset();
                    while ((Obj = pGraphicsContainer.Next()) != null)
                    {
                        // Only elements that implement IChartIndicator are compared, so other
                        // graphics with the same name do not block a candidate.
                        if (Obj is IChartIndicator)
                        {
                            pElementProperties = (IElementProperties)Obj;
                            bNameExist = pElementProperties.Name.CompareTo(sName) == 0;
                            if (bNameExist)
                            {
                                break;
                            }
                        }
                    }
                    bFinished = !bNameExist;
                }
                return sName;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException((this.GetType()).Namespace, ex);
                return string.Empty;
            }
        }

        private void FreeElementCache()
        {
            try
            {
                // Dropping the group makes the next BuildElement or AddElementGraphics build a new
                // one from the current fields; the old elements are not removed from anywhere
                // here.
                m_pElementCollection = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException((this.GetType()).Namespace, ex);
            }
        }

        #endregion Private methods

        #region IElementGraphics Members

        /// <summary>
        /// Adds the arrow and the text, as plain elements, to the active view's graphics container.
        /// </summary>
        public void AddElementGraphics()
        {
            try
            {
                // Builds first when the cache is empty, because the loop below reads the group's
                // children.
                if (m_pElementCollection == null)
                {
                    BuildElement();
                }
                IMxDocument pMxDocument = FrameworkUtilities.GetCurrentDocument() as IMxDocument;
                IGraphicsContainer pGraphicsContainer = pMxDocument.ActiveView.GraphicsContainer;
                for (int i = 0; i < m_pElementCollection.ElementCount; i++)
                {
                    // Each child is added on its own, so the view receives the arrow and the text
                    // as separate elements rather than this element.
                    pGraphicsContainer.AddElement(m_pElementCollection.get_Element(i), 0);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException((this.GetType()).Namespace, ex);
            }
        }

        #endregion

        #region IChartIndicator Members

        public IFillSymbol FillSymbol
        {
            get
            {
                return this.m_pFillSymbol;
            }
            set
            {
                // A null value is ignored, which keeps both the current symbol and the cached
                // group.
                if (value != null)
                {
                    this.m_pFillSymbol = value;

                    // how to manage element cache
                    FreeElementCache();
                }
            }
        }

        public int Orientation
        {
            get
            {
                return this.m_lOrientation;
            }
            set
            {
                // Values outside 1 to 6 are ignored without an error, since every orientation
                // switch in the class handles only those codes.
                if (value >= 1 && value <= 6)
                {
                    this.m_lOrientation = value;
                    FreeElementCache();
                }
            }
        }


        public IPolygon CreateBasicArrow(IMxDocument pMxDoc, int lOrientation)
        {
            try
            {
                // The seven vertices, in meters, trace an upward arrow. The shaft runs 0.007 m
                // wide and 0.00175 m tall from the origin, and the shoulders span -0.00175 to
                // 0.00875 m. The tip sits at (0.0035, 0.0052), so the whole shape is 0.0105 m wide
                // and 0.0052 m tall.
                double dX1 = 0, dY1 = 0;
                double dX2 = 0, dY2 = 0.00175;
                double dX3 = -0.00175, dY3 = 0.00175;
                double dX4 = 0.0035, dY4 = 0.0052;
                double dX5 = 0.00875, dY5 = 0.00175;
                double dX6 = 0.007, dY6 = 0.00175;
                double dX7 = 0.007, dY7 = 0;

                // Each coordinate is converted against the current page with MetersToPage before
                // the polygon is built.
                dX1 = m_pPLTSUtils.MetersToPage(dX1, pMxDoc.PageLayout.Page);
                dX2 = m_pPLTSUtils.MetersToPage(dX2, pMxDoc.PageLayout.Page);
                dX3 = m_pPLTSUtils.MetersToPage(dX3, pMxDoc.PageLayout.Page);
                dX4 = m_pPLTSUtils.MetersToPage(dX4, pMxDoc.PageLayout.Page);
                dX5 = m_pPLTSUtils.MetersToPage(dX5, pMxDoc.PageLayout.Page);
                dX6 = m_pPLTSUtils.MetersToPage(dX6, pMxDoc.PageLayout.Page);
                dX7 = m_pPLTSUtils.MetersToPage(dX7, pMxDoc.PageLayout.Page);
                dY1 = m_pPLTSUtils.MetersToPage(dY1, pMxDoc.PageLayout.Page);
                dY2 = m_pPLTSUtils.MetersToPage(dY2, pMxDoc.PageLayout.Page);
                dY3 = m_pPLTSUtils.MetersToPage(dY3, pMxDoc.PageLayout.Page);
                dY4 = m_pPLTSUtils.MetersToPage(dY4, pMxDoc.PageLayout.Page);
                dY5 = m_pPLTSUtils.MetersToPage(dY5, pMxDoc.PageLayout.Page);
                dY6 = m_pPLTSUtils.MetersToPage(dY6, pMxDoc.PageLayout.Page);
                dY7 = m_pPLTSUtils.MetersToPage(dY7, pMxDoc.PageLayout.Page);

                IPointCollection pPointCollection = new PolygonClass();
                IPoint pPoint;

                // point 1
                pPoint = new PointClass();
                pPoint.PutCoords(dX1, dY1);
                pPointCollection.AddPoint(pPoint, System.Type.Missing, System.Type.Missing);

                // point 2
                pPoint = new PointClass();
                pPoint.PutCoords(dX2, dY2);
                pPointCollection.AddPoint(pPoint, System.Type.Missing, System.Type.Missing);

                // point 3
                pPoint = new PointClass();
                pPoint.PutCoords(dX3, dY3);
                pPointCollection.AddPoint(pPoint, System.Type.Missing, System.Type.Missing);

                // point 4
                pPoint = new PointClass();
                pPoint.PutCoords(dX4, dY4);
                pPointCollection.AddPoint(pPoint, System.Type.Missing, System.Type.Missing);

                // point 5
                pPoint = new PointClass();
                pPoint.PutCoords(dX5, dY5);
                pPointCollection.AddPoint(pPoint, System.Type.Missing, System.Type.Missing);

                // point 6
                pPoint = new PointClass();
                pPoint.PutCoords(dX6, dY6);
                pPointCollection.AddPoint(pPoint, System.Type.Missing, System.Type.Missing);

                // point 7
                pPoint = new PointClass();
                pPoint.PutCoords(dX7, dY7);
                pPointCollection.AddPoint(pPoint, System.Type.Missing, System.Type.Missing);

                
                IPolygon pPolygon;
                pPolygon = pPointCollection as IPolygon;

                // The polygon is simplified before its centroid is read for the rotations below.
                pPolygon.SimplifyPreserveFromTo();

                ITransform2D pTransform2D;
                pTransform2D = pPolygon as ITransform2D;

                IArea pArea;
                pArea = pPolygon as IArea;



                // Rotation is about the centroid, so the arrow turns in place: orientation 1
                // points it left, 3 points it right, and 4 and 6 point it down. Orientations 2 and
                // 5 have no case and keep it pointing up.
                switch (lOrientation)
                {
                    case 1: // tl
                        // rotate 90 degrees CCW
                        pTransform2D.Rotate(pArea.Centroid, m_pPLTSUtils.DegreesToRadians(90));
                        break;
                    case 3: // tr
                        // rotate 90 degrees CW
                        pTransform2D.Rotate(pArea.Centroid, m_pPLTSUtils.DegreesToRadians(-90));
                        break;
                    case 4: // bl
                        // rotate 180 degrees
                        pTransform2D.Rotate(pArea.Centroid, m_pPLTSUtils.DegreesToRadians(180));
                        break;
                    case 6: // br
                        // rotate 180 degrees
                        pTransform2D.Rotate(pArea.Centroid, m_pPLTSUtils.DegreesToRadians(180));
                        break;
                }
                return pPolygon;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException((this.GetType()).Namespace, ex);
                // Returns null on failure, so a caller that reads the result's Envelope fails
                // inside its own try block.
                return null;
            }
        }

        public bool ScaleText
        {
            get
            {
                // Always reports false, and the setter ignores every assignment.
                return false;
            }
            set
            {

            }
        }

        public ITextSymbol TextSymbol
        {
            get
            {
                return this.m_pTextSymbol;
            }
            set
            {
                // The symbol is stored by reference, without cloning.
                this.m_pTextSymbol = value;
            }
        }

        public string Text
        {
            get
            {
                return this.m_sValue;
            }
            set
            {
                // The cache is cleared here, so the new text appears when the group is rebuilt.
                this.m_sValue = value;
                FreeElementCache();
            }
        }
        #endregion IChartIndicator Members
    }
}
