/*
 * Defines two profile graphic elements, each wrapping one line element drawn with a cartographic
 * line symbol. The leg-fix element also carries procedure leg fix data, which supplies its display
 * name and is persisted with it. The leg-path element can reshape its line into a straight segment
 * or a Bezier curve between the same end points. Both set their own outer geometry to the bounds
 * of their contents on the cached display, and they recompute it when ElementGeometry is set or
 * BuildElement runs. Save writes the base data, a version integer and the member objects in a
 * fixed order, and Load reads them back in that same order.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Elements;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
    /// <summary>
    /// COM-visible element for a procedure leg fix. It draws its line element and takes its display
    /// name from ProcedureLedData.
    /// </summary>
    [Guid("2DBEEE73-6A29-4244-B7FC-53E2025FF6A4")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AeroProfileProcedureLegFixElement : AeroProfileBaseElement
    {
        #region Variables
        /// <summary>
        /// Leg fix data that supplies DisplayName; it is persisted between the version and the line
        /// symbol.
        /// </summary>
        private AeroProfileProcedureLegFixData m_oProcedureLedData;
        /// <summary>
        /// Version integer written by Save right after the base data. Load stops when it reads a
        /// negative value.
        /// </summary>
        private int m_iVersion = 0;
        /// <summary>
        /// Symbol applied to the line when the element is visible. It is also the source that is
        /// cloned for the hidden look.
        /// </summary>
        private ICartographicLineSymbol m_ipLineSymbol = null;
        /// <summary>
        /// The drawn line. Its geometry is what ElementGeometry returns, and BuildElement adds it
        /// to this element.
        /// </summary>
        private ILineElement m_ipLineElement = null;
        #endregion Variables
        #region Properties
        public override IGeometry ElementGeometry
        {
            get
            {
                return (this.m_ipLineElement as IElement).Geometry;
            }
            // Sets the inner line's geometry, then resets this element's own geometry to the
            // bounds of its contents on CachedDisplay, so the outer envelope follows the new line.
            set
            {
                (this.m_ipLineElement as IElement).Geometry = value;
                IEnvelope ipEnvelope = new EnvelopeClass();
                base.QueryBounds(CachedDisplay, ipEnvelope);
                (this as IElement).Geometry = ipEnvelope;
            }
        }

        public override IElement Element
        {
            get { return this.m_ipLineElement as IElement; }
        }

        public override string DisplayName
        {
            get
            {
                // Reads the name from ProcedureLedData, so a null data object makes this getter
                // throw. The setter only passes the value to the base.
                return this.ProcedureLedData.DisplayName;
            }
            set
            {
                base.DisplayName = value;
            }
        }
        public AeroProfileProcedureLegFixData ProcedureLedData
        {
            get
            {
                return m_oProcedureLedData;
            }
            set
            {
                m_oProcedureLedData = value;
            }
        }

        public ICartographicLineSymbol LineSymbol
        {
            get { return m_ipLineSymbol; }
            set { m_ipLineSymbol = value; }
        }

        public ILineElement LineElement
        {
            get { return m_ipLineElement; }
            set { m_ipLineElement = value; }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public AeroProfileProcedureLegFixElement() { }
        public AeroProfileProcedureLegFixElement(string sGFID) : base(sGFID) { }
        #endregion Constructors

        #region Persist Methods
        /// <summary>
        /// Save persist data
        /// </summary>
        /// <param name="pstm"></param>
        /// <param name="fClearDirty"></param>
        public override void Save(IStream pstm, int fClearDirty)
        {
            // Base data goes first, and Load also reads the base first, so the two orders match.
            base.Save(pstm, fClearDirty);

            // persisting version : must be always first
            try
            {
                m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);

                // Objects are written as data, then symbol, then line element, which is the order
                // Load reads them back; changing one order means changing the other.
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_oProcedureLedData);

                m_oPersistStreamHelper.SaveObjectSafely(pstm, this.m_ipLineSymbol as IPersist);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, this.m_ipLineElement as IPersist);
            }
            catch (Exception ex)
            {
                // Exceptions go to the handler and are not rethrown, so Save returns normally to
                // its caller.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        } // Save()

        /// <summary>
        /// Load All Data from Stream
        /// </summary>
        /// <param name="pstm"></param>
        public override void Load(IStream pstm)
        {
            base.Load(pstm);
            // if other persisted variable
            try
            {
                int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);
                // A negative version ends loading after the base data and leaves the three members
                // as they were.
                if (iVersion < 0)
                    return;
                else
                {
                    // Each 'as' cast gives null if the stored object has a different type.
                    this.m_oProcedureLedData = m_oPersistStreamHelper.ReadObjectSafely(pstm) as AeroProfileProcedureLegFixData;

                    this.m_ipLineSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ICartographicLineSymbol;
                    this.m_ipLineElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ILineElement;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        } // Load()
        #endregion Persist Methods

        #region IProfileElement Members
        public override void BuildElement()
        {
            base.BuildElement();
            try
            {
                // When visible and not hidden, the line uses the stored symbol. Otherwise it uses
                // a copy whose color is a null color, so the line keeps its place and extent but
                // paints nothing.
                if (this.IsVisible && !this.Hidden)
                {
                    this.m_ipLineElement.Symbol = this.m_ipLineSymbol;
                }
                else
                {
                    IRgbColor bgColor = new RgbColorClass();
                    bgColor.NullColor = true;

                    // Cloning keeps the shared LineSymbol unchanged, so the visible look comes
                    // back on the next build.
                    IClone clone = this.m_ipLineSymbol as IClone;
                    ILineSymbol lineSymbol = clone.Clone() as ILineSymbol;
                    lineSymbol.Color = (IColor)bgColor;
                    this.m_ipLineElement.Symbol = lineSymbol;
                }

                // The line is added before the bounds are taken, so the envelope below includes
                // it.
                this.Add(this.m_ipLineElement as IElement);

                // The outer geometry becomes the bounds of this element's contents on
                // CachedDisplay.
                IEnvelope ipEnvelope = new EnvelopeClass();
                base.QueryBounds(CachedDisplay, ipEnvelope);
                (this as IElement).Geometry = ipEnvelope;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion
    }

    /// <summary>
    /// COM-visible element for the path of a procedure leg. Unlike the fix element it holds no leg
    /// data, and it always draws with its stored symbol.
    /// </summary>
    [Guid("1C46F435-B707-49E7-8026-C61D07F87DC2")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AeroProfileProcedureLegPathElement : AeroProfileBaseElement
    {
        #region Variables
        /// <summary>
        /// Version integer written by Save right after the base data; Load stops when it reads a
        /// negative value.
        /// </summary>
        private int m_iVersion = 0;
        /// <summary>
        /// Symbol assigned to the line in BuildElement whatever the visibility.
        /// </summary>
        private ICartographicLineSymbol m_ipLineSymbol = null;
        /// <summary>
        /// The drawn line, whose geometry DrawStraight and DrawTurn read and replace.
        /// </summary>
        private ILineElement m_ipLineElement = null;
        #endregion Variables
        #region Properties
        public override IGeometry ElementGeometry
        {
            get
            {
                return (this.m_ipLineElement as IElement).Geometry;
            }
            // Works as in the fix element: it sets the line's geometry, then resets this element's
            // geometry to the bounds of its contents.
            set
            {
                (this.m_ipLineElement as IElement).Geometry = value;
                IEnvelope ipEnvelope = new EnvelopeClass();
                base.QueryBounds(CachedDisplay, ipEnvelope);
                (this as IElement).Geometry = ipEnvelope;
            }
        }

        public override IElement Element
        {
            get { return this.m_ipLineElement as IElement; }
        }

        public ICartographicLineSymbol LineSymbol
        {
            get { return m_ipLineSymbol; }
            set { m_ipLineSymbol = value; }
        }

        public ILineElement LineElement
        {
            get { return m_ipLineElement; }
            set { m_ipLineElement = value; }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public AeroProfileProcedureLegPathElement() { }
        public AeroProfileProcedureLegPathElement(string sGFID) : base(sGFID) { }
        #endregion Constructors

        #region Persist Methods
        /// <summary>
        /// Save persist data
        /// </summary>
        /// <param name="pstm"></param>
        /// <param name="fClearDirty"></param>
        public override void Save(IStream pstm, int fClearDirty)
        {
            base.Save(pstm, fClearDirty);
            // persisting version : must be always first
            try
            {
                m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);

                // Symbol first, then line element, which is the order Load reads them.
                m_oPersistStreamHelper.SaveObjectSafely(pstm, this.m_ipLineSymbol as IPersist);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, this.m_ipLineElement as IPersist);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        } // Save()

        /// <summary>
        /// Load All Data from Stream
        /// </summary>
        /// <param name="pstm"></param>
        public override void Load(IStream pstm)
        {
            base.Load(pstm);
            // if other persisted variable
            try
            {
                int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);
                // A negative version stops reading after the base data and leaves symbol and line
                // as they were.
                if (iVersion < 0)
                    return;
                else
                {
                    this.m_ipLineSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ICartographicLineSymbol;
                    this.m_ipLineElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ILineElement;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        } // Load()
        #endregion Persist Methods

        #region IProfileElement Members
        public override void BuildElement()
        {
            base.BuildElement();
            try
            {
                // There is no hidden-state branch here: the stored symbol is applied whatever
                // IsVisible and Hidden are.
                this.m_ipLineElement.Symbol = this.m_ipLineSymbol;

                this.Add(this.m_ipLineElement as IElement);

                IEnvelope ipEnvelope = new EnvelopeClass();
                base.QueryBounds(CachedDisplay, ipEnvelope);
                (this as IElement).Geometry = ipEnvelope;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion

        #region Drawing Methods
        /// <summary>
        /// Replaces the line with a two-point polyline from its current first point to its last
        /// point, dropping any vertices or curve between them. The assignment goes through
        /// ElementGeometry, so the outer bounds are refreshed too.
        /// </summary>
        public void DrawStraight()
        {
            IPolyline newPolyline = new PolylineClass();
            try
            {
                // Add the coords themselves to the polyline
                newPolyline.FromPoint = (((this.m_ipLineElement as IElement).Geometry as IPolyline).FromPoint);
                newPolyline.ToPoint = (((this.m_ipLineElement as IElement).Geometry as IPolyline).ToPoint);

                // Update the line element
                this.ElementGeometry = newPolyline;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Replaces the line with a Bezier curve that keeps the current end points and is steered
        /// through the midpoint between them. The new geometry is assigned through ElementGeometry,
        /// which also refreshes the bounds.
        /// </summary>
        public void DrawTurn()
        {
            IPolyline newPolyline = new PolylineClass();
            try
            {
                IPoint pFromPoint = (((this.m_ipLineElement as IElement).Geometry as IPolyline).FromPoint);
                IPoint pToPoint = (((this.m_ipLineElement as IElement).Geometry as IPolyline).ToPoint);
                IPoint pMidPoint = new PointClass();

                IPoint[] points = new IPoint[4];

                double dMidX;
                double dMidY;
                int iXDirection = 1;

                // In both branches the smaller X plus half the X gap equals the halfway X. For X
                // values 10 and 0, this gives 0 + 5 = 5.
                if (pFromPoint.X > pToPoint.X)
                    iXDirection = -1;

                if (iXDirection == 1)
                    dMidX = pFromPoint.X + Math.Abs((pFromPoint.X - pToPoint.X) / 2);
                else
                    dMidX = pToPoint.X + Math.Abs((pFromPoint.X - pToPoint.X) / 2);

                // The halfway Y uses the same rule of smaller value plus half the gap: Y values 8
                // and 2 give 2 + 3 = 5.
                if (pFromPoint.Y > pToPoint.Y)
                    dMidY = pToPoint.Y + (pFromPoint.Y - pToPoint.Y) / 2;
                else
                    dMidY = pFromPoint.Y + (pToPoint.Y - pFromPoint.Y) / 2;

                pMidPoint.PutCoords(dMidX, dMidY);

                //create a new bezier curves polyline containing the start anchor point, the control points, and the end anchor point
                newPolyline = CreateBezierCurveFromPoints(pFromPoint, pToPoint, pMidPoint);

                // update the line element
                this.ElementGeometry = newPolyline;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion

        /// <summary>
        /// Builds the curve with a Bezier feedback. It starts at the from point, moves to and adds
        /// the midpoint, then moves to and adds the end point, and Stop returns the finished
        /// polyline. If any step throws, the error is reported and null is returned.
        /// </summary>
        private IPolyline CreateBezierCurveFromPoints(IPoint pFromPoint, IPoint pToPoint, IPoint pMidPoint)
        {
            IPolyline pNewPolyline = new PolylineClass();            
            try
            {
                INewBezierCurveFeedback pNewBezierFeedback = new NewBezierCurveFeedbackClass();
                // The feedback is tied to the page layout's screen display, reached by casting the
                // layout to an active view.
                pNewBezierFeedback.Display = (ESRI.Production.Engine.DotNetArcApplicationProperties.PageLayout as IActiveView).ScreenDisplay;

                pNewBezierFeedback.Start(pFromPoint);
                pNewBezierFeedback.MoveTo(pMidPoint);
                pNewBezierFeedback.AddPoint(pMidPoint);
                pNewBezierFeedback.MoveTo(pToPoint);
                pNewBezierFeedback.AddPoint(pToPoint);
                pNewPolyline = pNewBezierFeedback.Stop();

                pNewBezierFeedback = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                return null;
            }

            //Return bezier curves polyline
            return pNewPolyline;
        }
    }
}
