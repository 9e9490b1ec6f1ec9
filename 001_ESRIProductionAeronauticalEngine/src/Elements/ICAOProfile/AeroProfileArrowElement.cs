/*
 * Draws one marker as a composite graphic element on a profile, acting as a heading arrowhead or
 * an ident mark depending on TextElementType. The caller supplies the marker element and symbol,
 * and the marker element must be set before BuildElement or the ElementGeometry setter runs,
 * because both use it directly. Both of those end by making the element's own Geometry equal to
 * the composite's bounds. The setter also moves the marker and, when a procedure-leg path is
 * linked, turns the symbol to the nearest path segment's angle. Save and Load persist marker,
 * symbol, path and rotation offset under a version number.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine.Utilities;

using ESRI.Production.Engine;

using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.AnalysisTools;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.DataSourcesGDB;


namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("5E9C1282-DE4B-463A-B596-7453044E792E")]
    public class AeroProfileArrowElement : AeroProfileBaseElement
    {
        /// <summary>
        /// Format version written by Save. Load reads version-1 fields only when the stored number
        /// is at least 1, so a new persisted field needs a higher number and a matching guarded
        /// read.
        /// </summary>
        private int m_iVersion = 1;
        // the triangle shaped thingy at the end of the heading vectors.
        private IMarkerElement m_ipMarkerElement = null;

        /// <summary>
        /// BuildElement fills this from the marker element when it is null and the element is
        /// visible; the ElementGeometry setter writes its Angle.
        /// </summary>
        private IMarkerSymbol m_ipMarkerSymbol = null;

        private AeroProfileProcedureLegPathElement m_oPathElement = null;
        private double m_dRotationOffset = 0;

        private AeroProfileTextElementTypeEnum m_enumTypeOfThisElement = AeroProfileTextElementTypeEnum.Heading;

        public AeroProfileArrowElement()
        {
            m_blnCanRotate = true;
        }

        public AeroProfileArrowElement(string sGFID)
            : base(sGFID)
        {
            m_blnCanRotate = true;
        }

        /// <summary>
        /// The getter always returns AeronauticalEngine.ProfileHeadingArrowName, so a value given
        /// to the setter is passed to the base but never read back through this property.
        /// </summary>
        public override string DisplayName 
        {
            get
            {
                return AeronauticalEngine.ProfileHeadingArrowName;
            }
            set
            {
                base.DisplayName = value;
            }
        }

        public AeroProfileProcedureLegPathElement PathElement
        {
            set
            {
                m_oPathElement = value;
            }
        }

        public override IGeometry ElementGeometry
        {
            get
            {
                IGeometry ipGeometry = null;
                // Ident yields the marker's own geometry and Heading yields the composite's
                // Geometry, the bounds set by BuildElement or the setter. Any other type yields
                // null.
                switch (m_enumTypeOfThisElement)
                {
                    case AeroProfileTextElementTypeEnum.Ident:
                        ipGeometry = (m_ipMarkerElement as IElement).Geometry;
                        break;
                    case AeroProfileTextElementTypeEnum.Heading:
                        ipGeometry = base.Geometry;
                        break;                    
                }

                return ipGeometry;
            }
            set
            {
                IEnvelope ipEnv = new EnvelopeClass() as IEnvelope;
                switch (m_enumTypeOfThisElement)
                {
                    // Ident places the marker at the given geometry unchanged.
                    case AeroProfileTextElementTypeEnum.Ident:
                        (m_ipMarkerElement as IElement).Geometry = value;
                        QueryBounds(CachedDisplay, ipEnv);
                        this.Geometry = ipEnv;
                        break;
                    case AeroProfileTextElementTypeEnum.Heading:

                        // Heading uses the centroid of value's envelope, so an envelope from (0,0)
                        // to (10,4) puts the marker at (5,2) whatever shape was passed.
                        IEnvelope ipTempEnv = new EnvelopeClass();
                        value.QueryEnvelope(ipTempEnv);
                        (m_ipMarkerElement as IElement).Geometry = (ipTempEnv as IArea).Centroid;

                        // After the marker moves, the composite bounds are queried again so this
                        // element's Geometry keeps matching what is drawn.
                        QueryBounds(CachedDisplay, ipEnv);
                        this.Geometry = ipEnv;
                        break;
                    
                }

                // Rotation is updated only when a path is linked and its geometry is a segment
                // collection; otherwise the symbol keeps its previous angle.
                if (m_oPathElement != null && m_oPathElement.ElementGeometry is ISegmentCollection)
                {
                    ISegmentCollection ipPathSC = m_oPathElement.ElementGeometry as ISegmentCollection;
                    ISegment ipClosestSegment = GeometryConstrainer.FindClosestSegment(ipPathSC, (ipEnv as IArea).Centroid);
                    if (ipClosestSegment != null)
                    {
                        if (ipClosestSegment is ILine3)
                        {
                            // ILine3.Angle is in radians and the symbol angle is in degrees. A
                            // segment at PI/4 gives 45, and one pointing along negative x gives
                            // 180. A closest segment that is not a line leaves the angle
                            // unchanged.
                            m_ipMarkerSymbol.Angle = 180.00 * ((ipClosestSegment as ILine3).Angle) / Math.PI;
                        }
                    }
                }
            }
        }

        public override ESRI.ArcGIS.Carto.IElement Element
        {
            get
            {
                return this;
            }
        }

        public IMarkerElement MarkerElement
        {
            get
            {
                return m_ipMarkerElement;
            }
            set
            {
                m_ipMarkerElement = value;
            }
        }

        public IMarkerSymbol MarkerSymbol
        {
            get
            {
                return m_ipMarkerSymbol;
            }
            set
            {
                m_ipMarkerSymbol = value;
            }
        }

        public AeroProfileTextElementTypeEnum TextElementType
        {
            get
            {
                return m_enumTypeOfThisElement;
            }
            set
            {
                m_enumTypeOfThisElement = value;
            }
        }

        public double RotationOffset
        {
            set
            {
                m_dRotationOffset = value;
            }
        }

        #region IPersistence implementation

        /// <summary>
        /// Writes the base state first, then the version and four fields in a fixed order that Load
        /// must read back identically. Failures go to ExceptionHandler instead of propagating.
        /// </summary>
        public override void Save(IStream pstm, int fClearDirty)
        {
            base.Save(pstm, fClearDirty);

            try
            {
                m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);

                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipMarkerElement as IPersist);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipMarkerSymbol as IPersist);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_oPathElement);
                m_oPersistStreamHelper.SaveDouble(pstm, m_dRotationOffset);
            }
            catch (Exception ee)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ee);
            }
        }

        public override void Load(IStream pstm)
        {
            base.Load(pstm);

            try
            {
                // A version-0 stream holds only the marker and symbol; version 1 adds the path
                // element and rotation offset after them.
                int versionIndex = m_oPersistStreamHelper.ReadInt32(pstm);

                if (versionIndex >= 0)
                {
                    m_ipMarkerElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IMarkerElement;
                    m_ipMarkerSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IMarkerSymbol;
                }
                if (versionIndex >= 1)
                {
                    m_oPathElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as AeroProfileProcedureLegPathElement;
                    m_dRotationOffset = m_oPersistStreamHelper.ReadDouble(pstm);
                }
            }
            catch (Exception ee)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ee);
            }
        }

        #endregion

        /// <summary>
        /// Runs the base build first, then settles the marker's symbol before adding the marker, so
        /// the bounds queried at the end include the symbolized marker.
        /// </summary>
        public override void BuildElement()
        {
            base.BuildElement();
            try
            {
                

                // A null symbol on a visible element is taken from the marker element in the next
                // branch.
                if (m_ipMarkerSymbol != null)
                {
                    m_ipMarkerElement.Symbol = m_ipMarkerSymbol;
                }

                // Copy over the marker symbol from the template, if it exists (it won't if we are creating a new one.
                if (IsVisible)
                {
                    if (m_ipMarkerSymbol == null)
                        m_ipMarkerSymbol = m_ipMarkerElement.Symbol;
                    m_ipMarkerElement.Symbol = m_ipMarkerSymbol;
                }
                else
                {
                    // A hidden element still gets a size-3 circle with a null colour, so it draws
                    // nothing but keeps an extent for the bounds query below. m_ipMarkerSymbol
                    // itself is left untouched.
                    IRgbColor ipColor = new RgbColorClass();
                    ipColor.NullColor = true;

                    ISimpleMarkerSymbol ipMarkerSymbol = DisplayUtilities.Symbol_BuildMarkerSymbol(3, esriSimpleMarkerStyle.esriSMSCircle, 0, 0, 0);
                    ipMarkerSymbol.Color = ipColor;
                    m_ipMarkerElement.Symbol = ipMarkerSymbol;
                }

                // Add the elements to this composite.
                Add(m_ipMarkerElement as IElement);
                // Now that the elements contained in this composite have been built (they have geometry), query this composite's Bounds
                // and assign it to this element's geometry (Otherwise, the envelope is just a zero polygon at the middle of the destination
                // anchor.

                IEnvelope ipCompositeEnv = new EnvelopeClass() as IEnvelope;
                QueryBounds(CachedDisplay, ipCompositeEnv);
                this.Geometry = ipCompositeEnv;
            }
            catch (Exception ee)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ee);
            }
        }
    }
}
