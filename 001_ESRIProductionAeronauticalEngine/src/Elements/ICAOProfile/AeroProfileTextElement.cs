using System;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using System.Xml.Serialization;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine.Utilities;
using System.Runtime.InteropServices;

namespace  ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
	/// <summary>
	/// Summary description for AeroProfileTextElement.
	/// </summary>
    [Guid("68538327-1A5E-4D98-847D-191989D0F411")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
    public class AeroProfileTextElement : AeroProfileBaseElement
	{
		#region private variables
		/// <summary>
		/// Stream format version two; Load reads the text symbol from version one on and the path
		/// and rotation offset from version two on.
		/// </summary>
		private int m_iVersion = 2;
		private ITextElement m_ipTextElement = null;
		private ICartographicLineSymbol m_ipAltitudeBarSymbol = null;
		private ILineElement m_ipAboveLineElement = null;
		private ILineElement m_ipBelowLineElement = null;
		private AltitudeBarEnum m_eAltitudeBar = AltitudeBarEnum.NONE;
        private AeroProfileTextElementTypeEnum m_enumTypeOfThisElement = AeroProfileTextElementTypeEnum.Ident;
        private AeroProfileProcedureLegPathElement m_oPathElement = null;
        /// <summary>
        /// Degrees added to the segment angle when the label is turned to follow the path.
        /// </summary>
        private double m_dRotationOffset = 0.0f;

        private ITextSymbol m_ipTextSymbol = null;

		#endregion

		#region overriden accessors
		/// <summary>
		/// Gets or sets the elementgeometry of the element
		/// </summary>
		public  override IGeometry ElementGeometry 
		{
            get
            {
                // Stays null for any type not listed below.
                IGeometry ipReturnGeometry = null;
                // Get envelope from text element if this is an ident, altitude, or distance element.  else it would be a title and 
                // we should get the geometry from the procedure element 
                switch (m_enumTypeOfThisElement)
                {
                    case AeroProfileTextElementTypeEnum.Ident:
                    case AeroProfileTextElementTypeEnum.Altitude:
                    case AeroProfileTextElementTypeEnum.Distance:
                        // Ident, altitude and distance labels are positioned by the text anchor
                        // itself.
                        ipReturnGeometry = (this.m_ipTextElement as IElement).Geometry;
                        break;
                    case AeroProfileTextElementTypeEnum.Heading:
                    case AeroProfileTextElementTypeEnum.Title:
                        // Heading and title labels report the element's envelope; the setter
                        // re-centres the text on that envelope.
                        ipReturnGeometry = this.Geometry;
                        break;
                    default:
                        break;
                }

                return ipReturnGeometry;
            }
            set
            {
                // Set the text element geometry from the new location in case this is the ident
                // and the others are not updated...
                switch (m_enumTypeOfThisElement)
                {
                    case AeroProfileTextElementTypeEnum.Ident:
                    case AeroProfileTextElementTypeEnum.Altitude:
                    case AeroProfileTextElementTypeEnum.Distance:
                        (this.m_ipTextElement as IElement).Geometry = value;
                        // The cached envelope is rebuilt from the text's drawn bounds so
                        // hit-testing follows the moved label.
                        Geometry = MapUtilities.GetTextBounds(this.m_ipTextElement, CachedDisplay);
                        break;
                    case AeroProfileTextElementTypeEnum.Heading:
                    case AeroProfileTextElementTypeEnum.Title:
                        IEnvelope ipEnvelope = new EnvelopeClass();
                        value.QueryEnvelope(ipEnvelope);
                        (this.m_ipTextElement as IElement).Geometry = (ipEnvelope as IArea).Centroid as IGeometry;
                        Geometry = MapUtilities.GetTextBounds(this.m_ipTextElement, CachedDisplay);
                        break;
                    default:
                        break;
                }

                // Rotation along the path only happens when a path is set and its geometry is made
                // of segments.
                if (this.m_oPathElement != null && 
                    (this.m_oPathElement as IGeometryConstrainerElement).ElementGeometry is ISegmentCollection)
                {
                    ISegmentCollection ipSeg = (this.m_oPathElement as IGeometryConstrainerElement).ElementGeometry as ISegmentCollection;
                    // The nearest segment to the label's new centre decides its angle, so dragging
                    // the label along the path re-aligns it with the leg it sits beside.
                    ISegment ipSegment = GeometryConstrainer.FindClosestSegment(ipSeg, (Geometry as IArea).Centroid);

                    if (ipSegment != null)
                    {
                        if (ipSegment is ILine3)
                        {
                            // Segment angle is in radians; for example a segment at 0.5236 rad
                            // gives 30 degrees, plus an offset of 90 gives 120.
                            m_ipTextSymbol.Angle = (180 * (ipSegment as ILine3).Angle / Math.PI) + m_dRotationOffset;
                        }
                    }
                }

                // Any free rotation is cleared, since the angle now comes only from the path
                // segment.
                m_dRotationAngle = 0;
            }
		}
		/// <summary>
		/// Gets the ElementObject.  In this case return this, since we inherit from Element itself
		/// </summary>
		public override IElement Element 
		{
			get { return this;}
		}
		#endregion

		#region Accessors
		/// <summary>
		/// Gets or set the TextElement for the Aero Profile Text Element
		/// </summary>
		public ITextElement TextElement 
		{
            get { return m_ipTextElement; }
            set 
            { 
                m_ipTextElement = value;
                // Taking the symbol from the element here means a later TextSymbol assignment
                // overrides it; setting null throws.
                m_ipTextSymbol = m_ipTextElement.Symbol;
            }
		}
		/// <summary>
		/// Gets or sets the TextSymbol for the TextElement
		/// </summary>
		public ITextSymbol TextSymbol 
		{
			get { return m_ipTextSymbol;}
			set { m_ipTextSymbol = value;}
		}
		/// <summary>
		/// Gets or set a value for the name to be displayed in the TOC
		/// </summary>
		public override string DisplayName 
		{
            get 
            {
                switch (m_enumTypeOfThisElement)
                {
                    case AeroProfileTextElementTypeEnum.Ident:
                        return AeronauticalEngine.ProfileIdentName;
                    case AeroProfileTextElementTypeEnum.Altitude:
                        return AeronauticalEngine.ProfileAltitudeName;
                    case AeroProfileTextElementTypeEnum.Heading:
                        return AeronauticalEngine.ProfileHeadingName;
                    case AeroProfileTextElementTypeEnum.Distance:
                        return AeronauticalEngine.ProfileDistanceName;
                    case AeroProfileTextElementTypeEnum.Title:
                        return AeronauticalEngine.ProfileTitleName;
                    default:
                        break;
                }
                // Unknown types fall back to the altitude name.
                return AeronauticalEngine.ProfileAltitudeName;
            }
			set { base.DisplayName	= value; }
		}
		/// <summary>
		/// Gets or set the AltitudeBarSymbol for the altitude bar above and below the text element
		/// </summary>
		public ICartographicLineSymbol AltitudeBarSymbol 
		{
			get { return m_ipAltitudeBarSymbol; }
			set { m_ipAltitudeBarSymbol = value; }
		}
		/// <summary>
		/// Gets or sets the AboveLineElement for the altitude bar
		/// </summary>
		public ILineElement AboveLineElement 
		{
			get { return m_ipAboveLineElement; }
			set { m_ipAboveLineElement = value; }
		}
		/// <summary>
		/// Gets or sets the BellowLineElement for the altitude bar
		/// </summary>
		public ILineElement BelowLineElement 
		{
			get { return m_ipBelowLineElement; }
			set { m_ipBelowLineElement = value; }
		}
		/// <summary>
		/// Gets or sets the AltitudeBar flag for the altitude bar
		/// </summary>
		public AltitudeBarEnum AltitudeBar 
		{
            get { return m_eAltitudeBar; }
            set 
            { 
                m_eAltitudeBar = value;
                //If there are bars, we can't rotate them
                this.m_blnCanRotate = !(value != AltitudeBarEnum.NONE);
            }
		}

       
        /// <summary>
        /// Gets or sets the element type for this text label
        /// </summary>
        public AeroProfileTextElementTypeEnum TextElementType
        {
            get { return m_enumTypeOfThisElement; }
            set { m_enumTypeOfThisElement = value; }
        }

	    /// <summary>
	    /// Set the path to reference in the case of rotation
	    /// </summary>
        public AeroProfileProcedureLegPathElement PathElement
        {
            set { m_oPathElement = value; }
        }

        /// <summary>
        /// Set the rotation offset in degrees (for ForeAt and Intersecting text)
        /// </summary>
        public double RotationOffset
        {
            set { m_dRotationOffset = value; }
        }
		#endregion

        #region Constructors (2)

        /// <summary>
        /// Constructor for the Aero Profile Text Element - Requires Guid (sGFID)
        /// </summary>
        /// <param name="sGFID">Globally Unique Identifier</param>
        public AeroProfileTextElement(string sGFID)
            : base(sGFID)
        {
            // Labels start rotatable; choosing an altitude bar later turns this off.
            this.m_blnCanRotate = true;
        }

        /// <summary>
        /// Default constructor for AeroProfileTextElement
        /// </summary>
        public AeroProfileTextElement()
        {
            this.m_blnCanRotate = true;
        }

        #endregion

       
        #region IPersist and IPersistStream Members
        /// <summary>
        /// Saves the element to a stream of bytes
        /// </summary>
        /// <param name="pstm"></param>
        /// <param name="fClearDirty"></param>
        public override void Save(IStream pstm, int fClearDirty)
        {
            // Field order here must match Load exactly: base, version, text, bar symbol, above,
            // below, bar flag, type, text symbol, path, offset.
            base.Save(pstm, fClearDirty);
            try
            {
                //save the current version
                m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);

                //save the text element
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipTextElement as IPersist);
                //save the altitude bar symbol
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipAltitudeBarSymbol as IPersist);
                //save the above line text element
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipAboveLineElement as IPersist);
                //save the bellow line text element
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipBelowLineElement as IPersist);
                //save the altitude bar
                m_oPersistStreamHelper.SaveInt32(pstm, (int)m_eAltitudeBar);
                //save the type of element
                m_oPersistStreamHelper.SaveInt32(pstm, (int)m_enumTypeOfThisElement);

                // Falls back to the element's own symbol so the version one field is never left
                // unwritten.
                if (m_ipTextSymbol == null)
                {
                    m_ipTextSymbol = m_ipTextElement.Symbol;
                }
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipTextSymbol as IPersist);

                //save path if text is opening element (for rotation)
                m_oPersistStreamHelper.SaveObjectSafely(pstm, (IPersist)m_oPathElement);
                //save rotation offset 
                m_oPersistStreamHelper.SaveDouble(pstm, m_dRotationOffset);
                
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Loads the element, reading the data from the ArcMap infrastructure
        /// </summary>
        /// <param name="pstm"></param>
        public override void Load(IStream pstm)
        {
            // Older streams stop after the fields of their version, so each block below reads only
            // what that version wrote.
            base.Load(pstm);
            try
            {
                //get the version
                int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);
                if (iVersion >= 0)
                {

                    //get the text element
                    m_ipTextElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ITextElement;
                    //get the altitude bar symbol
                    m_ipAltitudeBarSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ICartographicLineSymbol;
                    //get the above line text element
                    m_ipAboveLineElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ILineElement;
                    //get the below line text element
                    m_ipBelowLineElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ILineElement;
                    //get the altimitude bar enum
                    m_eAltitudeBar = (AltitudeBarEnum)m_oPersistStreamHelper.ReadInt32(pstm);
                    //get the type of element
                    m_enumTypeOfThisElement = (AeroProfileTextElementTypeEnum)m_oPersistStreamHelper.ReadInt32(pstm);
                }
                //V0 
                if (iVersion == 0)
                {
                    // Version zero streams carry no separate symbol, so it is taken from the
                    // loaded text element.
                    m_ipTextSymbol = m_ipTextElement.Symbol;
                }
                //V1
                if (iVersion >= 1)
                {
                    //Get the text symbol
                    m_ipTextSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ITextSymbol;

                }

                //V2
                if (iVersion >= 2)
                {
                    //Get the procedure path element
                    m_oPathElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as AeroProfileProcedureLegPathElement;
                    // Offset is stored right after the path and must stay in that position.
                    m_dRotationOffset = m_oPersistStreamHelper.ReadDouble(pstm);
                }

            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed; fields read before the failure keep their new
                // values.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
        #endregion

        #region IAeroProfileElement Members

       
        /// <summary>
        /// Builds the element by adding the symbols and geometries to the ArcMap infrastructure
        /// </summary>
        public override void BuildElement()
        {
            // Base build runs first so the bars and text are added after whatever it sets up.
            base.BuildElement();
            try
            {
                // If the text is empty or -999, mark it as "empty"
                if (!(!string.IsNullOrEmpty(m_ipTextElement.Text) && 
                    !string.Equals(m_ipTextElement.Text, "empty")) ||
                    string.Equals(m_ipTextElement.Text, "-999"))
                {
                    // Null, empty and "-999" texts are all normalised to the "empty" marker, so
                    // the visibility test below only has to recognise one form.
                    m_ipTextElement.Text = "empty";                    
                }

                // Get the envelope of the text
                IEnvelope ipEnv = MapUtilities.GetTextBounds(m_ipTextElement, CachedDisplay);

                // Get the altitude flags, determine if we need to add the up and/or bottom bars, 
                // also graph the text itself
                if (IsVisible && !Hidden && !string.IsNullOrEmpty(m_ipTextElement.Text) && 
                     !string.Equals(m_ipTextElement.Text, "empty") && !string.Equals(m_ipTextElement.Text,"-999")) 
                {
                    // If this is the above flag or both flags, we need to add the top bar
                    if (AltitudeBarEnum.ABOVE == m_eAltitudeBar || AltitudeBarEnum.BOTH == m_eAltitudeBar) 
                    {
                        // Create the above point and the above point collection
                        IPoint ipAbovePoint = new PointClass();
                        // The top bar runs across the full width of the text envelope at its upper
                        // edge.
                        IPoint ipAbovePoint2 = new PointClass();
                        IPolyline ipAbovePolyLine = new PolylineClass();

                        // Positions of the top bar
                        ipAbovePoint.X = ipEnv.XMin;
                        ipAbovePoint.Y = ipEnv.YMax;
                        ipAbovePoint2.X = ipEnv.XMax;
                        ipAbovePoint2.Y = ipEnv.YMax;

                        // The collection stuff for the text
                        ipAbovePolyLine.FromPoint = ipAbovePoint;
                        ipAbovePolyLine.ToPoint = ipAbovePoint2;

                        // Build the upper bar
                        m_ipAboveLineElement = new LineElementClass();
                        (m_ipAboveLineElement as IElement).Geometry = ipAbovePolyLine;
                        // Bars are rebuilt on every build, replacing any stored or loaded bar
                        // elements.
                        m_ipAboveLineElement.Symbol = m_ipAltitudeBarSymbol;
                        Add(m_ipAboveLineElement as IElement);
                    }

                    // If this is the bellow flag or both flags, we need to add the bottom bar.
                    if (AltitudeBarEnum.BELOW == m_eAltitudeBar || AltitudeBarEnum.BOTH == m_eAltitudeBar) 
                    {
                        // Create the below point and the below point collection
                        IPoint ipBelowPoint = new PointClass();
                        // The bottom bar mirrors the top one along the lower edge of the envelope.
                        IPoint ipBelowPoint2 = new PointClass();
                        IPolyline ipBelowPolyLine = new PolylineClass();

                        // Set the location of the bottom bar
                        ipBelowPoint.X = ipEnv.XMin;
                        ipBelowPoint.Y = ipEnv.YMin;
                        ipBelowPoint2.X = ipEnv.XMax;
                        ipBelowPoint2.Y = ipEnv.YMin;

                        // The collection stuff for the text
                        ipBelowPolyLine.FromPoint = ipBelowPoint;
                        ipBelowPolyLine.ToPoint = ipBelowPoint2;

                        // Build the lower bar
                        m_ipBelowLineElement = new LineElementClass();
                        (m_ipBelowLineElement as IElement).Geometry = ipBelowPolyLine;
                        m_ipBelowLineElement.Symbol = m_ipAltitudeBarSymbol;
                        Add(m_ipBelowLineElement as IElement);
                    }
                    //add the text symbol
                    m_ipTextElement.Symbol = m_ipTextSymbol;
                }
                else
                {
                    // Hidden or empty labels are still added, but drawn with a null colour so they
                    // keep their place and bounds without showing.
                    IRgbColor ipRGBColor = new RgbColorClass() { NullColor = true };

                    // Clone the original symbol
                    IClone ipSourceClone = (IClone)m_ipTextSymbol;
                    // The symbol is cloned so the stored TextSymbol keeps its colour and mask for
                    // when the label becomes visible again.
                    ITextSymbol ipNewTextSymbol = ipSourceClone.Clone() as ITextSymbol;
                    ipNewTextSymbol.Color = ipRGBColor;
                    
                    // Remove the mask
                    IMask ipMask = ipNewTextSymbol as IMask;
                    // The mask is dropped too, otherwise an invisible label would still blank out
                    // what lies beneath it.
                    ipMask.MaskStyle = esriMaskStyle.esriMSNone;
                
                    // Assign this new symbol to our detached part    
                    m_ipTextElement.Symbol = ipNewTextSymbol;
                }
                
                
                //add the text elemnt to the ax
                Add(m_ipTextElement as IElement);

                //update the geometry
                Geometry = ipEnv;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        #endregion

       

    }//end class AeroProfileTextElement
}//end namespace
