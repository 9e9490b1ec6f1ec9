using System;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using System.Xml.Serialization;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile 
{
	/// <summary>
	/// Summary description for AeroProfileTray.
	/// </summary>
	[Guid("314EDA47-AD48-46D0-BD55-A7FF05CE205F")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
    public class AeroProfileTrayElement : AeroProfileBaseElement
    {
        #region Private Variables
       
        //private store the current version of the AeroTrayElement
		private int m_iVersion = 0;		
        //private store the symbol that should be used for the line element
        private ICartographicLineSymbol m_ipLineSymbol = null;
        //private store the line element
		private ILineElement m_ipLineElement = null;	
		
		#endregion

        #region Override Accessors
        /// <summary>
        /// Gets or sets the ElementGeometry of the AeroTrayElement
        /// </summary>
        public override IGeometry ElementGeometry
        {
            // Throws if no line element has been set or loaded.
            get
            {
                return (m_ipLineElement as IElement).Geometry;
            }
            set
            {
                (m_ipLineElement as IElement).Geometry = value;

                // The cached envelope is recomputed from the display so it reflects the moved line
                // and its symbol width.
                IEnvelope ipEnvelope = new EnvelopeClass();
                QueryBounds(this.CachedDisplay, ipEnvelope);
                Geometry = ipEnvelope;
            }
        }
        /// <summary>
        /// Gets the line element.  Used when building elements to grab AeroTrayElement properties,
        /// </summary>
        public override IElement Element
        {
            get
            {
                // Returns null when the line element is unset, since the cast of a null reference
                // gives null.
                return m_ipLineElement as IElement;
            }
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Gets or sets the LineSymbol of the AeroTrayElement
        /// </summary>
        public ICartographicLineSymbol LineSymbol
        {
            // Applied to the line only in BuildElement, so changes show after the next build.
            get { return m_ipLineSymbol; }
            set { m_ipLineSymbol = value; }
        }

        /// <summary>
        /// Gets or sets the line element of the AeroTrayElement
        /// </summary>
        public ILineElement LineElement
        {
            get
            {
                return m_ipLineElement;
            }
            set
            {
                m_ipLineElement = value;
            }
        }	
		
		#endregion

        #region Constructors (2)

        /// <summary>
        /// Constructor for AeroProfileTrayElement
        /// </summary>
        public AeroProfileTrayElement()
        {
            // The tray is a fixed baseline, so it is marked not editable in both constructors.
            base.DisplayName = AeronauticalEngine.ProfileTrayElementName;
            base.IsEditable = false;

        }

        /// <summary>
        /// Constructor for AeroProfileTrayElement, requires guid
        /// </summary>
        public AeroProfileTrayElement(string sGFID)
            : base(sGFID)
        {
            base.DisplayName = AeronauticalEngine.ProfileTrayElementName;
            base.IsEditable = false;
        }

        #endregion

        #region IPersist and IPersistStream Members

        /// <summary>
        /// Saves the AeroTrayElement to the datastore
        /// </summary>
        /// <param name="pstm"></param>
        /// <param name="fClearDirty"></param>
        public override void Save(IStream pstm, int fClearDirty)
        {
            // The base data goes first; Load reads back base, version, line symbol, then line
            // element in that order.
            base.Save(pstm, fClearDirty);
            try
            {
                //save the version
                m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
                //save the line symbol
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipLineSymbol as IPersist );
                //save the line element
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipLineElement as IPersist);
            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed, so the caller sees no failure from a partial
                // save.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Loads the AeroTrayElement from the datastore
        /// </summary>
        /// <param name="pstm"></param>
        public override void Load(IStream pstm)
        {
            base.Load (pstm);
            try
            {
                //get the version
                int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);
                // All versions from zero up read the same two objects; new fields must follow them
                // under a later version check.
                if (iVersion >= 0)
                {
                    //get the line symbol
                    m_ipLineSymbol  = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ICartographicLineSymbol ;
                    //get the line element
                    m_ipLineElement  = m_oPersistStreamHelper.ReadObjectSafely( pstm) as ILineElement ;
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
        /// Builds the AeroTrayElement, and adds the line element to the element container
        /// </summary>
        public override void BuildElement()
        {
            // Base build runs first; the line is added after it.
            base.BuildElement();

            try
            {
                //set the line element symbol
                m_ipLineElement.Symbol = m_ipLineSymbol;
                //add the line element to the element container
                Add(m_ipLineElement as IElement);

                //update the geometry
                IEnvelope ipEnvelope = new EnvelopeClass();
                // Bounds are taken after the add so they cover the line as drawn with its symbol.
                QueryBounds(this.CachedDisplay, ipEnvelope);
                Geometry = ipEnvelope;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        #endregion

        
       

    }//end class AeroProfileTrayElement
}//end namespace
