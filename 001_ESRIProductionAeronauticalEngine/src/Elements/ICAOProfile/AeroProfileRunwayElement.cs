using System;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile 
{  
	/// <summary>
	/// Summary description for AeroProfileRunwayElement.
	/// </summary>
	[Guid("6E12F560-8BC5-4726-BF12-170A04B88381")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
    public class AeroProfileRunwayElement : AeroProfileBaseElement
	{
		#region Private Variables
		//private store the current version of the class.  Not serializable
		private int m_iVersion = 0;
		//private store the polygon element
		private IPolygonElement m_ipPointCollection = null;
        // private store the percentage that should be used for the airport margins
        private double m_dMarginOffsetPercent = 0.0;
		//private store the symbol that should be used for the runway element
		private IFillSymbol m_ipFillSymbol = null;		
		#endregion
		#region Override Accessors
		/// <summary>
		/// Gets or set a value for the name to be displayed in the TOC
		/// </summary>
		public override string DisplayName 
		{
			// The name always comes from the engine resource, so a value passed to the setter is
			// stored in the base but never read back through this getter.
			get { return AeronauticalEngine.ProfileRunwayElementName; }           
			set { base.DisplayName	= value; }
		}
		/// <summary>
		/// Gets or sets the ElementGeometry of the element
		/// </summary>
		public override IGeometry ElementGeometry 
		{
            get
            {
                // Reads straight through the polygon element, so this throws if PointCollection
                // has not been set or loaded.
                return (m_ipPointCollection as IElement).Geometry;
            }
            set
            {
                (m_ipPointCollection as IElement).Geometry = value;

                // The element's own bounds are recomputed from the display after the shape moves,
                // so selection and redraw follow the new polygon rather than the old envelope.
                IEnvelope ipEnvelope = new EnvelopeClass();
                QueryBounds(this.CachedDisplay, ipEnvelope);
                Geometry = ipEnvelope;
            }
		}
		/// <summary>
		/// Gets the polygon element.  Used when building elements to grab element properties,
		/// </summary>
		public override IElement Element 
		{
            get
            {
                return m_ipPointCollection as IElement;
            }
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the MarginOffsetPercent
		/// </summary>
		public double MarginOffsetPercent 
		{
            get { return m_dMarginOffsetPercent; }
            set { m_dMarginOffsetPercent = value; }
		}
		
		/// <summary>
		/// Gets or sets the FillSymbol
		/// </summary>
		public IFillSymbol FillSymbol 
		{
            get
            {
                return m_ipFillSymbol;
            }
            set
            {
                m_ipFillSymbol = value;
            }

		}

		/// <summary>
		/// Gets or sets the PointCollection
		/// </summary>
		public IPolygonElement PointCollection 
		{
            get
            {
                return m_ipPointCollection;
            }
            set
            {
                m_ipPointCollection = value;
            }
		}
	
        
	

		#endregion

        #region Constructors 

        /// <summary>
        /// Default Constructor for Aero Profile Runway Element
        /// </summary>
        public AeroProfileRunwayElement()
        {
            base.DisplayName = AeronauticalEngine.ProfileRunwayElementName;
        }

        /// <summary>
        /// Constructor for Aero Profile Runway Element, requires guid
        /// </summary>
        public AeroProfileRunwayElement(string sGFID)
            : base(sGFID)
        {
            base.DisplayName = AeronauticalEngine.ProfileRunwayElementName;
        }
        #endregion

        #region IPersist and IPersistStream Members
        /// <summary>
        /// Saves the element to the data store
        /// </summary>
        /// <param name="pstm"></param>
        /// <param name="fClearDirty"></param>
        public override void Save(IStream pstm, int fClearDirty)
        {
            // The base class writes its data first; Load must read in the same order, base then
            // version, then symbol, then polygon.
            base.Save(pstm, fClearDirty);
            try
            {
                //save the version
                m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
                //save the fill symbol
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipFillSymbol as IPersist);
                //save the polygon element
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipPointCollection as IPersist);
            }
            catch (Exception ex)
            {
                // Failures are reported and swallowed, so a partly written stream can result
                // without the caller being told.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Loads the element from the  data store
        /// </summary>
        /// <param name="pstm"></param>
        public override void Load(IStream pstm)
        {
            base.Load(pstm);
            try
            {
                //get the version
                int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);
                // Any version from zero up reads the same two objects; a later version that
                // appends fields must read them after these, under its own version check.
                if (iVersion >= 0)
                {

                    //get the fill symbol
                    m_ipFillSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IFillSymbol;
                    //get the polygon element
                    m_ipPointCollection = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IPolygonElement;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
        #endregion

      
        #region IAeroProfileElement Members
        /// <summary>
        /// Builds the element, adding the fill symbol to the polygon element
        /// </summary>
        public override void BuildElement()
        {
            // The base build runs before this element adds its polygon, so the polygon is layered
            // on whatever the base prepared.
            base.BuildElement();

            try
            {
                (m_ipPointCollection as IFillShapeElement).Symbol = m_ipFillSymbol;
                // The fill symbol is pushed onto the polygon just before it is added, so a
                // FillSymbol change takes effect only on the next build.
                Add(m_ipPointCollection as IElement);

                // Bounds come from the display after the add, so they include the symbol's drawn
                // extent, not just the raw polygon.
                IEnvelope ipEnvelope = new EnvelopeClass();
                QueryBounds(this.CachedDisplay, ipEnvelope);
                Geometry = ipEnvelope;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
        #endregion

      }//end class AeroProfileRunwayElement
}//end namespace
