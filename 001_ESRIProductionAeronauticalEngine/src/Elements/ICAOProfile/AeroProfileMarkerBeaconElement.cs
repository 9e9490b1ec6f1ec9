/*
 * Represents a non-editable marker beacon on a profile as a filled polygon, with a beacon type
 * that is saved alongside it. Constrain reads a Fix element and a Width from a property set and
 * turns them into a triangle through GetGeometry. Assigning ElementGeometry then refreshes the
 * envelope held in Geometry. Save and Load stream the fill symbol, polygon element and beacon type
 * in that order. BuildElement puts the symbol on the polygon, adds the polygon and takes its
 * bounds.
 */
namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
    using System;
    using System.Runtime.InteropServices;
    using ESRI.ArcGIS.Display;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.Geometry;
    using ESRI.Production.Aeronautical.Engine.Interfaces;
    using ESRI.Production.Aeronautical.Engine.Utilities;
    using ESRI.Production.Engine;
    using ESRI.ArcGIS.esriSystem;

    [Guid("A23C9185-EDCD-4FA2-9208-F9894FA11CBF"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class AeroProfileMarkerBeaconElement : AeroProfileBaseElement
    {
        #region Member Variables

        /// <remarks>Version 0: Initial version</remarks>
        private int m_iVersion = 0;

        private IFillSymbol m_ipFillSymbol = null;
        private IPolygonElement m_ipPolygonElement = null;
        private string m_sDisplayName = "";
        aeroProfileMarkerBeaconType m_eMarkerBeaconType = aeroProfileMarkerBeaconType.aeroPMBRadioMarkerBeacon;

        #endregion

        #region Constructor and Destructor
        /// <summary>
		/// Constructor.
		/// </summary>
		public AeroProfileMarkerBeaconElement()
		{
			base.IsEditable = false;
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public AeroProfileMarkerBeaconElement(string sGFID) : base(sGFID)
        {
            base.IsEditable = false;
        }
        #endregion

        #region Support Methods
        /// <summary>
        /// Builds a triangle with its apex at the start of the fix line and its base across the
        /// line's end, dWidth out on each side. Example: a fix from (0,0) to (10,0) with dWidth 2
        /// gives corners at (0,0), (10,2) and (10,-2), a base 4 wide. Only the polyline's two end
        /// points are used, so intermediate vertices are ignored, and the fix geometry must be a
        /// polyline.
        /// </summary>
        public IGeometry GetGeometry(IGeometryConstrainerElement oFixElement, double dWidth)
        {

            //Get the line
            IPolyline ipPolyline = oFixElement.ElementGeometry as IPolyline;
            ILine ipLine = new LineClass();

            ipLine.FromPoint = ipPolyline.FromPoint;
            ipLine.ToPoint = ipPolyline.ToPoint;

            IConstructPoint2 ipPoint1 = new ESRI.ArcGIS.Geometry.PointClass();
            // Offsets a point perpendicular to the line at its ToPoint. The second call uses the
            // negated width to land on the opposite side.
            ipPoint1.ConstructPerpendicular((ISegment)ipLine, esriSegmentExtension.esriNoExtension, ipPolyline.ToPoint, dWidth, true);

            IConstructPoint2 ipPoint2 = new ESRI.ArcGIS.Geometry.PointClass();
            ipPoint2.ConstructPerpendicular((ISegment)ipLine, esriSegmentExtension.esriNoExtension, ipPolyline.ToPoint, dWidth * -1.0, true);

            ESRI.ArcGIS.Geometry.IPointCollection ipPointCollection = new ESRI.ArcGIS.Geometry.PolygonClass();
            ipPointCollection.AddPoint(ipPolyline.FromPoint);
            ipPointCollection.AddPoint(ipPoint2 as IPoint);
            ipPointCollection.AddPoint(ipPoint1 as IPoint);
            // Repeating FromPoint closes the ring back at the apex.
            ipPointCollection.AddPoint(ipPolyline.FromPoint);




            return ipPointCollection as IGeometry;
        }
        #endregion Support Methods


        #region Overriden MetadataElement Methods

        public override void Save(IStream pstm, int fClearDirty)
        {
            base.Save(pstm, fClearDirty);

            try
            {
                // The write order must stay matched to Load. The beacon type is stored as its
                // integer value.
                m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipFillSymbol as IPersist);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipPolygonElement as IPersist);
                m_oPersistStreamHelper.SaveInt32(pstm, (int)m_eMarkerBeaconType);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public override void Load(IStream pstm)
        {
            base.Load(pstm);

            try
            {
                Int32 version = m_oPersistStreamHelper.ReadInt32(pstm);
                if (version >= 0)
                {
                    m_ipFillSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IFillSymbol;
                    m_ipPolygonElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IPolygonElement;
                    // Reads back the integer written by Save and casts it to the enum.
                    m_eMarkerBeaconType = (aeroProfileMarkerBeaconType)m_oPersistStreamHelper.ReadInt32(pstm);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
        #endregion Overriden MetadataElement Methods

        public override void BuildElement()
        {
            base.BuildElement();

            try
            {
                //Build symbol layers
                (m_ipPolygonElement as IFillShapeElement).Symbol = m_ipFillSymbol;
                // BuildElement needs FillSymbol and PolygonElement set first, either through the
                // properties or by Load. Failures go to the handler.
                Add(m_ipPolygonElement as IElement);

                IEnvelope ipEnvelope = new EnvelopeClass();
                QueryBounds(CachedDisplay, ipEnvelope);
                Geometry = ipEnvelope;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        #region IAeroProfileBaseElement Implementation

        public override IGeometry ElementGeometry
        {
            get
            {
                return (m_ipPolygonElement as IElement).Geometry;
            }
            set
            {
                (m_ipPolygonElement as IElement).Geometry = value;
                // Bounds are refreshed after each shape change so that Geometry matches the new
                // polygon.
                IEnvelope ipEnvelope = new EnvelopeClass();
                QueryBounds(CachedDisplay, ipEnvelope);
                Geometry = ipEnvelope;
            }
        }

        public override IElement Element
        {
            get { return m_ipPolygonElement as IElement; }
        }

        public override void Constrain(IPropertySet2 ipParameters)
        {
            // Does nothing unless both Fix and Width are present, which leaves the current shape
            // in place.
            if (GeometryConstrainer.PropertyExists(ipParameters, "Fix") && GeometryConstrainer.PropertyExists(ipParameters, "Width"))
            {
                IGeometryConstrainerElement ipLine = ipParameters.GetProperty("Fix") as IGeometryConstrainerElement;
                double dLineWidth = Convert.ToDouble(ipParameters.GetProperty("Width"));
                ElementGeometry = GetGeometry(ipLine, dLineWidth);
            }
        }

        public override string DisplayName
        {
            // Always returns the engine's marker beacon name. A value that is set goes to the base
            // and is not read back here.
            get => AeronauticalEngine.ProfileMarkerBeaconName;
            set => base.DisplayName = value;
        }
        #endregion

        #region IAeroProfileMarkerBeaconElement Implementation

        public IFillSymbol FillSymbol
        {
            get { return m_ipFillSymbol; }
            set { m_ipFillSymbol = value; }
        }

        public IPolygonElement PolygonElement
        {
            get { return m_ipPolygonElement; }
            set { m_ipPolygonElement = value; }
        }

        public aeroProfileMarkerBeaconType MarkerBeaconType
        {
            // Setter only. The value is kept for Save and defaults to aeroPMBRadioMarkerBeacon.
            set => m_eMarkerBeaconType = value;
        }
        #endregion
    }
}
