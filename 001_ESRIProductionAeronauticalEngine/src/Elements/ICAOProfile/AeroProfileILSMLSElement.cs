/*
 * Builds and persists a closed polygon for an ICAO profile drawing. The polygon is a wedge running
 * from a runway corner out to a localizer or antenna point. Constrain reads the antenna (role fix)
 * element, the runway element and a width from a property set, and passes them to GetGeometry.
 * GetGeometry picks the runway corner from the profile direction and the wedge shape from the
 * display style, both set earlier through the write-only properties. The ElementGeometry setter
 * then stores the result on the wrapped polygon element and refreshes this element's bounds. Save
 * and Load stream the fill symbol, polygon element, direction and display style, with a version
 * number so that older streams still load.
 */
using System;
using System.Xml.Schema;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("B9AD4389-3780-4361-8527-E7373E071EB0")]
    [ComVisible(true)]
    public class AeroProfileILSMLSElement : AeroProfileBaseElement
    {
        /// <summary>
        /// Version number written by Save; Load reads the display style only when the stored
        /// version is 1 or higher.
        /// </summary>
        private Int32 m_iVersion = 1;
        private IFillSymbol m_ipFillSymbol = null;
        private IPolygonElement m_ipPolygonElement = null;
        private ProfileDirectionEnum m_eProfileDirection = ProfileDirectionEnum.LeftToRight;
        /// <summary>
        /// Across is also the value kept after loading a version-0 stream, because that stream has
        /// no display-style field.
        /// </summary>
        private aeroProfileLocalizerDisplayStyle m_eDisplayStyle =
            aeroProfileLocalizerDisplayStyle.aeroPLDSAcross;

        public AeroProfileILSMLSElement()
        {
            // Both constructors mark the element as not editable.
            IsEditable = false;
        }
        public AeroProfileILSMLSElement(string sGFID)
            : base(sGFID)
        {
            IsEditable = false;
        }
        public override void Save(IStream pstm, int fClearDirty)
        {
            // The base state is written first, then these fields in a fixed order that Load must
            // read back in exactly the same sequence.
            base.Save(pstm, fClearDirty);
            try
            {
                m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipFillSymbol as IPersist);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipPolygonElement as IPersist);
                m_oPersistStreamHelper.SaveInt32(pstm, (int)m_eProfileDirection);
                m_oPersistStreamHelper.SaveInt32(pstm, (int)m_eDisplayStyle);
            }
            catch (Exception ex)
            {
                // Exceptions are passed to ExceptionHandler and not rethrown, so a failed save
                // returns normally and the stream may be only partly written.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        public override void Load(IStream pstm)
        {
            base.Load(pstm);
            try
            {
                Int32 iVersion = m_oPersistStreamHelper.ReadInt32(pstm);

                // Fields are read cumulatively by version: version 0 gives symbol, polygon element
                // and direction, and version 1 adds the display style.
                if (iVersion >= 0)
                {
                    m_ipFillSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IFillSymbol;
                    m_ipPolygonElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IPolygonElement;
                    m_eProfileDirection = (ProfileDirectionEnum)m_oPersistStreamHelper.ReadInt32(pstm);
                }
                if (iVersion >= 1)
                {
                    m_eDisplayStyle = (aeroProfileLocalizerDisplayStyle)m_oPersistStreamHelper.ReadInt32(pstm);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        public override void BuildElement()
        {
            base.BuildElement();
            try
            {
                ((m_ipPolygonElement as IFillShapeElement)).Symbol = m_ipFillSymbol;
                Add(m_ipPolygonElement as IElement);

                // This element's Geometry becomes the bounding envelope that QueryBounds reports
                // for CachedDisplay, covering the added polygon.
                IEnvelope oEnvelope = new EnvelopeClass() as IEnvelope;
                QueryBounds(CachedDisplay, oEnvelope);
                this.Geometry = oEnvelope;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        public IGeometry GetGeometry(IGeometryConstrainerElement oRoleElement, IGeometryConstrainerElement oRunwayElement, double dWidth)
        {
            // The antenna position is the role element's geometry read as a point; the runway
            // geometry is read as a polygon and only its envelope is used.
            IPoint ipAntennaLocation = oRoleElement.ElementGeometry as IPoint;
            IPoint ipRunwayLocation;
            // LeftToRight anchors the wedge on the runway envelope's upper-left corner; any other
            // direction uses the upper-right corner.
            if (m_eProfileDirection == ProfileDirectionEnum.LeftToRight)
            {
                ipRunwayLocation = (oRunwayElement.ElementGeometry as IPolygon).Envelope.UpperLeft;
            }
            else
            {
                ipRunwayLocation = (oRunwayElement.ElementGeometry as IPolygon).Envelope.UpperRight;
            }

            // The line from the runway corner to the antenna is the reference direction for the
            // perpendicular offsets below.
            ILine oAntennaToThresholdLine = new LineClass();
            oAntennaToThresholdLine.FromPoint = ipRunwayLocation;
            oAntennaToThresholdLine.ToPoint = ipAntennaLocation;

            IConstructPoint2 ipOrthogonalTopPoint = new PointClass();
            // In Across style the top point lies dWidth from the antenna, perpendicular to the
            // runway-to-antenna line.
            if (m_eDisplayStyle == aeroProfileLocalizerDisplayStyle.aeroPLDSAcross)
            {
                ipOrthogonalTopPoint.ConstructPerpendicular(oAntennaToThresholdLine as ISegment,
                    esriSegmentExtension.esriNoExtension, ipAntennaLocation, dWidth, true);
            }
            else
            {
                // In the other style the offsets ignore the line: angle 0 gives a point dWidth
                // along the positive x direction from the antenna.
                ipOrthogonalTopPoint.ConstructAngleDistance(ipAntennaLocation, 0, dWidth);
            }

            IConstructPoint2 ipOrthogonalBottomPoint = new PointClass();
            if (m_eDisplayStyle == aeroProfileLocalizerDisplayStyle.aeroPLDSAcross)
            {
                // Passing -dWidth puts the bottom point on the opposite side of the line from the
                // top point.
                ipOrthogonalBottomPoint.ConstructPerpendicular(oAntennaToThresholdLine as ISegment,
                    esriSegmentExtension.esriNoExtension, ipAntennaLocation, -1 * dWidth, true);
            }
            else
            {
                // An angle of 180 degrees puts the bottom point dWidth along the negative x
                // direction, opposite the top point.
                ipOrthogonalBottomPoint.ConstructAngleDistance(ipAntennaLocation, MathUtilities.DegreesToRadians(180), dWidth);
            }

            // The ring runs corner, bottom, (antenna), top, corner. For example, a corner at
            // (0,10), an antenna at (100,10) and a width of 5 in Across style give the points
            // (100,5) and (100,15), which make a thin wedge widening toward the antenna.
            IPointCollection ipPointCollection = new PolygonClass();
            ipPointCollection.AddPoint(ipRunwayLocation, System.Type.Missing, System.Type.Missing);
            ipPointCollection.AddPoint(ipOrthogonalBottomPoint as IPoint, System.Type.Missing, System.Type.Missing);
            if (m_eDisplayStyle == aeroProfileLocalizerDisplayStyle.aeroPLDSAcross)
            {
                // Only Across style adds the antenna itself as a vertex between the bottom and top
                // points; the other style gives a triangle.
                ipPointCollection.AddPoint(ipAntennaLocation, System.Type.Missing, System.Type.Missing);
            }
            ipPointCollection.AddPoint(ipOrthogonalTopPoint as IPoint, System.Type.Missing, System.Type.Missing);
            ipPointCollection.AddPoint(ipRunwayLocation, System.Type.Missing, System.Type.Missing);
            (ipPointCollection as IPolygon).Close();

            return ipPointCollection as IGeometry;
        }
        /// <summary>
        /// Reads and writes go through the wrapped polygon element; the setter also recomputes this
        /// element's bounds the same way BuildElement does.
        /// </summary>
        public override IGeometry ElementGeometry
        {
            get
            {
                return (m_ipPolygonElement as IElement).Geometry;
            }
            set
            {
                (m_ipPolygonElement as IElement).Geometry = value;
                IEnvelope oEnvelope = new EnvelopeClass() as IEnvelope;
                QueryBounds(CachedDisplay, oEnvelope);
                this.Geometry = oEnvelope;
            }
        }
        public override IElement Element
        {
            get { return m_ipPolygonElement as IElement; }
        }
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
        /// <summary>
        /// The geometry is rebuilt only when RoleFix, Runway and Width are all present; if any is
        /// missing, the call does nothing.
        /// </summary>
        public override void  Constrain(IPropertySet2 ipParameters)
        {
            if (GeometryConstrainer.PropertyExists(ipParameters, "RoleFix")
                && GeometryConstrainer.PropertyExists(ipParameters, "Runway")
                && GeometryConstrainer.PropertyExists(ipParameters, "Width"))
            {

                IGeometryConstrainerElement oRoleFixElement =
                    ipParameters.GetProperty("RoleFix") as IGeometryConstrainerElement;
                IGeometryConstrainerElement oRunwayElement =
                    ipParameters.GetProperty("Runway") as IGeometryConstrainerElement;
                double dWidth = Convert.ToDouble(ipParameters.GetProperty("Width"));

                IGeometry oGeometry = GetGeometry(oRoleFixElement, oRunwayElement, dWidth);

                this.ElementGeometry = oGeometry;
            }
        }
        public override string DisplayName
        {
            get
            {
                // The getter always returns the engine's fixed ILS/MLS name, whatever value was
                // passed to the setter.
                return AeronauticalEngine.ProfileILSMLSName;
            }
            set
            {
                base.DisplayName = value;
            }
        }
        /// <summary>
        /// Write-only; GetGeometry reads it, so set it before Constrain to get the intended runway
        /// corner.
        /// </summary>
        public ProfileDirectionEnum ProfileDirection
        {
            set { m_eProfileDirection = value; }
        }
        /// <summary>
        /// Write-only; GetGeometry reads it to choose between the Across wedge and the angle-based
        /// triangle.
        /// </summary>
        public aeroProfileLocalizerDisplayStyle LocalizerDisplayStyle
        {
            set { m_eDisplayStyle = value; }
        }
    }
}
