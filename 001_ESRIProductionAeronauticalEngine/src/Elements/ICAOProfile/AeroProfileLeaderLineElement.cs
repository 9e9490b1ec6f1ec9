/*
 * Builds and persists a profile leader line that joins an antenna (role fix) point to an altitude
 * point, with a zigzag break in the middle. Constrain takes both points from a property set and
 * passes them to ReDrawJaggedLeaderLine. That method places four vertices at fractions of the
 * straight line between the points, offsetting the middle two to opposite sides. The
 * ElementGeometry setter then stores the polyline on the wrapped line element and recomputes this
 * element's bounds. Save and Load stream the line symbol and line element after the base state,
 * with a version number.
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
    [Guid("19E6899D-E2B0-4CBC-A55F-8FF503E9BF86")]
    [ComVisible(true)]
    public class AeroProfileLeaderLineElement : AeroProfileBaseElement
    {
        /// <summary>
        /// Written by Save; Load reads both objects for any non-negative stored version.
        /// </summary>
        private Int32 m_iVersion = 0;
        private ICartographicLineSymbol m_ipLeaderLineSymbol = null;
        private ILineElement m_ipLeaderLineElement = null;
        private string m_sDisplayName = "";

        public AeroProfileLeaderLineElement()
        {
            IsEditable = false;
        }
        public AeroProfileLeaderLineElement(string sGFID)
            : base(sGFID)
        {
            IsEditable = false;
        }
        public override void Save(IStream pstm, int fClearDirty)
        {
            // The base state is written first, then the version, symbol and line element, which is
            // the order Load reads them back in.
            base.Save(pstm, fClearDirty);
            try
            {
                m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipLeaderLineSymbol as IPersist);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipLeaderLineElement as IPersist);
            }
            catch (Exception ex)
            {
                // Exceptions are handed to ExceptionHandler and not rethrown, so Save returns
                // normally even if writing fails.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        public override void Load(IStream pstm)
        {
            base.Load(pstm);
            try
            {
                Int32 iVersion = m_oPersistStreamHelper.ReadInt32(pstm);

                // Any non-negative version reads both objects; a negative version leaves the
                // fields as they were.
                if (iVersion >= 0)
                {
                    m_ipLeaderLineSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ICartographicLineSymbol;
                    m_ipLeaderLineElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ILineElement;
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
                // The stored line element is added and the envelope from QueryBounds on
                // CachedDisplay becomes this element's Geometry.
                Add(m_ipLeaderLineElement as IElement);

                IEnvelope oEnvelope = new EnvelopeClass() as IEnvelope;
                QueryBounds(CachedDisplay, oEnvelope);
                this.Geometry = oEnvelope;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Every vertex is derived from the straight start-to-end line. For example, start (0,0)
        /// and end (100,0) give (5,0), a point near (55,0) shifted 0.03 to one side, a point near
        /// (45,0) shifted to the other side, and (95,0), so the path steps forward, back, then
        /// forward again.
        /// </summary>
        private IGeometry ReDrawJaggedLeaderLine(IPoint ipStartPoint, IPoint ipEndPoint)
        {
            ILine oAntennaPosToZeroPosLine = new LineClass();
            oAntennaPosToZeroPosLine.FromPoint = ipStartPoint;
            oAntennaPosToZeroPosLine.ToPoint = ipEndPoint;

            IConstructPoint2 ipFirstPoint = new PointClass();
            // With the ratio flag set, 0.05 means 5 percent of the way from the start point, which
            // leaves a gap at each end.
            ipFirstPoint.ConstructAlong((ICurve)oAntennaPosToZeroPosLine,
                esriSegmentExtension.esriNoExtension, 0.05, true);

            IConstructPoint2 ipFirstOrthogonalPoint = new PointClass();
            // The first offset base is at 55 percent and the second at 45 percent; this reversed
            // order is what makes the line fold back into a zigzag.
            ipFirstOrthogonalPoint.ConstructAlong((ICurve)oAntennaPosToZeroPosLine,
                esriSegmentExtension.esriNoExtension, 0.55, true);

            IConstructPoint2 ipSecondOrthogonalPoint = new PointClass();
            ipSecondOrthogonalPoint.ConstructAlong((ICurve)oAntennaPosToZeroPosLine,
                esriSegmentExtension.esriNoExtension, 0.45, true);

            IConstructPoint2 ipThirdPoint = new PointClass();
            // Offset 0.03 perpendicular to the line at the 55 percent point; the fourth point uses
            // -0.03 at 45 percent, so it lands on the other side.
            ipThirdPoint.ConstructPerpendicular(oAntennaPosToZeroPosLine as ISegment, esriSegmentExtension.esriNoExtension,
                ipFirstOrthogonalPoint as IPoint, 0.03, true);

            IConstructPoint2 ipFourthPoint = new PointClass();
            ipFourthPoint.ConstructPerpendicular(oAntennaPosToZeroPosLine as ISegment, esriSegmentExtension.esriNoExtension,
                ipSecondOrthogonalPoint as IPoint, -0.03, true);

            IConstructPoint2 ipFifthPoint = new PointClass();
            ipFifthPoint.ConstructAlong((ICurve)oAntennaPosToZeroPosLine,
                esriSegmentExtension.esriNoExtension, 0.95, true);

            // An open polyline with four vertices: the 5 percent point, the two offset points,
            // then the 95 percent point.
            IPointCollection ipPointCollection = new PolylineClass();
            ipPointCollection.AddPoint(ipFirstPoint as IPoint, System.Type.Missing, System.Type.Missing);
            ipPointCollection.AddPoint(ipThirdPoint as IPoint, System.Type.Missing, System.Type.Missing);
            ipPointCollection.AddPoint(ipFourthPoint as IPoint, System.Type.Missing, System.Type.Missing);
            ipPointCollection.AddPoint(ipFifthPoint as IPoint, System.Type.Missing, System.Type.Missing);

            return ipPointCollection as IGeometry;
        }
        public override IGeometry ElementGeometry
        {
            get
            {
                return (m_ipLeaderLineElement as IElement).Geometry;
            }
            // The setter writes through to the wrapped line element and recomputes bounds, as
            // BuildElement does.
            set
            {
                (m_ipLeaderLineElement as IElement).Geometry = value;
                IEnvelope oEnvelope = new EnvelopeClass() as IEnvelope;
                QueryBounds(CachedDisplay, oEnvelope);
                this.Geometry = oEnvelope;
            }
        }
        public override IElement Element
        {
            get { return m_ipLeaderLineElement as IElement; }
        }
        public ICartographicLineSymbol LeaderLineSymbol
        {
            get { return m_ipLeaderLineSymbol; }
            set { m_ipLeaderLineSymbol = value; }
        }
        public ILineElement LeaderLineElement
        {
            get { return m_ipLeaderLineElement; }
            set { m_ipLeaderLineElement = value; }
        }
        public override void Constrain(IPropertySet2 ipParameters)
        {
            // The geometry is redrawn only when both RoleFix and Altitude are present; otherwise
            // the call leaves the current geometry unchanged.
            if (GeometryConstrainer.PropertyExists(ipParameters, "RoleFix")
                && GeometryConstrainer.PropertyExists(ipParameters, "Altitude"))
            {

                IGeometryConstrainerElement oRoleFixElement =
                    ipParameters.GetProperty("RoleFix") as IGeometryConstrainerElement;
                IGeometryConstrainerElement oAltitudeElement =
                    ipParameters.GetProperty("Altitude") as IGeometryConstrainerElement;

                // Both elements' geometries are read as points: the antenna becomes the start of
                // the leader line and the altitude element its end.
                IPoint ipAntennaLocation = oRoleFixElement.ElementGeometry as IPoint;
                IPoint ipAltitudeElement = oAltitudeElement.ElementGeometry as IPoint;

                this.ElementGeometry = ReDrawJaggedLeaderLine(ipAntennaLocation, ipAltitudeElement);
            }
        }
    }
}
