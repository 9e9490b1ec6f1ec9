// Stand-in for the vendor's feature builder function utilities coclass: geodesic circles, buffered segments, arcs and
// azimuth-azimuth intersections, built point by point through the spatial library passed in (its Forward and
// Inverse), on the host's geometry.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public class FBFunctionUtilitiesClass : IFBFunctionUtilities
    {
        /// <summary>The largest angle (radians) between two vertices of a circle or arc.</summary>
        private const double MaxArcStep = Math.PI / 90.0;

        public IFBEnvironment Environment { get; set; }

        public IFBGeometry BuildGeodesicCircle(IFBSpatialLibrary ipSpatialLibrary, ref IFBParameterList ipParameterList,
            ISpatialReference ipSpatialReference, string sName, string sLabel, string sDescription)
        {
            IFBParameter ipCenter = ipParameterList.GetParameterByName(FBGeometryPropertiesHelperClass.CenterPointName);
            IFBParameter ipRadius = ipParameterList.GetParameterByName(FBGeometryPropertiesHelperClass.RadiusName);
            IFBPointProperties ipCenterPoint = ipCenter.Value as IFBPointProperties;
            double dRadius = Convert.ToDouble(ipRadius.Value);
            pltsFBLinearUnits eUnits = UnitsOf(ipRadius);

            List<IPoint> points = new List<IPoint>();
            int iSteps = (int)Math.Ceiling(2 * Math.PI / MaxArcStep);
            for (int i = 0; i < iSteps; i++)
                points.Add(ipSpatialLibrary.Forward(ipCenterPoint.Point, 2 * Math.PI * i / iSteps, dRadius, esriDirectionUnits.esriDURadians, eUnits));
            IPolygon ipPolygon = (IPolygon)Build(new PolygonClass(), points, ipCenterPoint.Point.SpatialReference);
            ipPolygon.Close();

            IFBGeometry ipResult = Result(FBLibraryUtilities.MatchProjection(ipPolygon, ipSpatialReference), pltsFBGeometryType.pltsFBGeometryTypePolygon,
                sName, sLabel, sDescription, ipParameterList);
            ipResult.PointProperties.Add(ipCenterPoint);
            return ipResult;
        }

        public IFBGeometry FBGeodesicBufferSegment(IFBSpatialLibrary ipSpatialLibrary, ref IFBParameterList ipParameterList,
            ISpatialReference ipSpatialReference, string sName, string sLabel, string sDescription)
        {
            IFBPointProperties ipFrom = ipParameterList.GetParameterByName(FBGeometryPropertiesHelperClass.FromPointName).Value as IFBPointProperties;
            IFBPointProperties ipTo = ipParameterList.GetParameterByName(FBGeometryPropertiesHelperClass.ToPointName).Value as IFBPointProperties;
            IFBParameter ipLeftParameter = ipParameterList.GetParameterByName(FBGeometryPropertiesHelperClass.LeftBufferName);
            double dLeft = Convert.ToDouble(ipLeftParameter.Value);
            double dRight = Convert.ToDouble(ipParameterList.GetParameterByName(FBGeometryPropertiesHelperClass.RightBufferName).Value);
            pltsFBBufferEndType eEndType = (pltsFBBufferEndType)ipParameterList.GetParameterByName(FBGeometryPropertiesHelperClass.EndTypeName).Value;
            pltsFBLinearUnits eUnits = UnitsOf(ipLeftParameter);

            IPoint ipStart = ipFrom.Point, ipEnd = ipTo.Point;
            double dAzimuth, dBackAzimuth, dDistance;
            ipSpatialLibrary.Inverse(ipStart, ipEnd, out dAzimuth, out dBackAzimuth, out dDistance, esriDirectionUnits.esriDURadians, eUnits);
            if (eEndType == pltsFBBufferEndType.pltsFBBufferEndTypeSquare)
            {
                // Square ends reach past each end point by half the corridor width.
                double dExtension = (dLeft + dRight) / 2;
                ipStart = ipSpatialLibrary.Forward(ipFrom.Point, dAzimuth + Math.PI, dExtension, esriDirectionUnits.esriDURadians, eUnits);
                ipEnd = ipSpatialLibrary.Forward(ipTo.Point, dBackAzimuth + Math.PI, dExtension, esriDirectionUnits.esriDURadians, eUnits);
                ipSpatialLibrary.Inverse(ipStart, ipEnd, out dAzimuth, out dBackAzimuth, out dDistance, esriDirectionUnits.esriDURadians, eUnits);
            }

            int iSteps = Math.Max(1, Math.Min(1000, (int)Math.Ceiling(dDistance * GeodesyUtilitiesClass.MetersPer(eUnits) / SegmentLength)));
            List<IPoint> leftSide = new List<IPoint>(), rightSide = new List<IPoint>();
            List<double> azimuths = new List<double>();
            for (int i = 0; i <= iSteps; i++)
            {
                IPoint ipCenter = i == 0 ? ipStart : i == iSteps ? ipEnd
                    : ipSpatialLibrary.Forward(ipStart, dAzimuth, dDistance * i / iSteps, esriDirectionUnits.esriDURadians, eUnits);
                double dLocalAzimuth, dBack, dRest;
                if (i < iSteps)
                    ipSpatialLibrary.Inverse(ipCenter, ipEnd, out dLocalAzimuth, out dBack, out dRest, esriDirectionUnits.esriDURadians, eUnits);
                else
                    dLocalAzimuth = dBackAzimuth + Math.PI;
                azimuths.Add(dLocalAzimuth);
                leftSide.Add(ipSpatialLibrary.Forward(ipCenter, dLocalAzimuth - Math.PI / 2, dLeft, esriDirectionUnits.esriDURadians, eUnits));
                rightSide.Add(ipSpatialLibrary.Forward(ipCenter, dLocalAzimuth + Math.PI / 2, dRight, esriDirectionUnits.esriDURadians, eUnits));
            }

            List<IPoint> ring = new List<IPoint>(leftSide);
            if (eEndType == pltsFBBufferEndType.pltsFBetRound)
                ring.AddRange(Cap(ipSpatialLibrary, ipEnd, azimuths[iSteps], dLeft, dRight, eUnits));
            for (int i = rightSide.Count - 1; i >= 0; i--)
                ring.Add(rightSide[i]);
            if (eEndType == pltsFBBufferEndType.pltsFBetRound)
                ring.AddRange(Cap(ipSpatialLibrary, ipStart, azimuths[0] + Math.PI, dRight, dLeft, eUnits));
            IPolygon ipPolygon = (IPolygon)Build(new PolygonClass(), ring, ipFrom.Point.SpatialReference);
            ipPolygon.Close();

            IFBGeometry ipResult = Result(FBLibraryUtilities.MatchProjection(ipPolygon, ipSpatialReference), pltsFBGeometryType.pltsFBGeometryTypePolygon,
                sName, sLabel, sDescription, ipParameterList);
            ipResult.PointProperties.Add(ipFrom);
            ipResult.PointProperties.Add(ipTo);
            return ipResult;
        }

        /// <summary>The half circle round an end, from the side left of the heading to the side right of it (the radius
        /// going from the one buffer to the other).</summary>
        private static IEnumerable<IPoint> Cap(IFBSpatialLibrary ipSpatialLibrary, IPoint ipCenter, double dHeading, double dFromRadius, double dToRadius, pltsFBLinearUnits eUnits)
        {
            int iSteps = (int)Math.Ceiling(Math.PI / MaxArcStep);
            for (int i = 1; i < iSteps; i++)
            {
                double dFraction = (double)i / iSteps;
                yield return ipSpatialLibrary.Forward(ipCenter, dHeading - Math.PI / 2 + Math.PI * dFraction,
                    dFromRadius + (dToRadius - dFromRadius) * dFraction, esriDirectionUnits.esriDURadians, eUnits);
            }
        }

        /// <summary>The segment buffered with the environment's spatial library and linear units.</summary>
        public IFBGeometry FBBufferSegment(IFBPointProperties ipFromPoint, IFBPointProperties ipToPoint, double dRightBuffer, double dLeftBuffer, pltsFBBufferEndType eEndType)
        {
            FBEnvironmentClass oEnvironment = Environment as FBEnvironmentClass;
            if (oEnvironment == null || oEnvironment.SpatialLibrary == null)
                throw new InvalidOperationException("The feature builder environment has no spatial library.");
            IFBGeometryPropertiesHelper ipHelper = new FBGeometryPropertiesHelperClass();
            IFBParameterList ipParameters = ipHelper.CreateBufferedSegmentParameters2(ipFromPoint, ipToPoint, dLeftBuffer, dRightBuffer, eEndType,
                esriDirectionUnits.esriDURadians, oEnvironment.LinearUnits);
            return FBGeodesicBufferSegment(oEnvironment.SpatialLibrary, ref ipParameters, ipFromPoint.Point.SpatialReference, "", "", "");
        }

        /// <summary>The lines from the two points along their azimuths to where the azimuths meet (none when they don't
        /// meet within the cutoff).</summary>
        public IFBGeometryCollection AzimuthAzimuth(IFBSpatialLibrary ipSpatialLibrary, ref IFBParameterList ipParameterList,
            ISpatialReference ipSpatialReference, string sName, string sLabel, string sDescription)
        {
            IFBPointProperties ipPoint1 = ipParameterList.GetParameterByName(FBAzimuthAzimuthClass.Point1Name).Value as IFBPointProperties;
            IFBPointProperties ipPoint2 = ipParameterList.GetParameterByName(FBAzimuthAzimuthClass.Point2Name).Value as IFBPointProperties;
            double dAzimuth1 = Convert.ToDouble(ipParameterList.GetParameterByName(FBAzimuthAzimuthClass.Azimuth1Name).Value);
            double dAzimuth2 = Convert.ToDouble(ipParameterList.GetParameterByName(FBAzimuthAzimuthClass.Azimuth2Name).Value);
            double dCutoff = Convert.ToDouble(ipParameterList.GetParameterByName(Constants.SpatialCutoff).Value);

            IFBGeometryCollection ipResult = new FBGeometryCollectionClass();
            IPoint ipIntersection = ipSpatialLibrary.AzimuthIntersection(ipPoint1.Point, ipPoint2.Point, dAzimuth1, dAzimuth2, 0, dCutoff,
                pltsFBArcType.pltsDEFAULT, esriDirectionUnits.esriDURadians);
            if (ipIntersection == null || ipIntersection.IsEmpty)
                return ipResult;
            ipIntersection.SpatialReference = ipPoint1.Point.SpatialReference;
            ipResult.Add(Result(FBLibraryUtilities.MatchProjection(GeodesicLine(ipSpatialLibrary, ipPoint1.Point, ipIntersection), ipSpatialReference),
                pltsFBGeometryType.esriFBGTPolyline, sName, sLabel, sDescription, ipParameterList));
            ipResult.Add(Result(FBLibraryUtilities.MatchProjection(GeodesicLine(ipSpatialLibrary, ipIntersection, ipPoint2.Point), ipSpatialReference),
                pltsFBGeometryType.esriFBGTPolyline, sName, sLabel, sDescription, ipParameterList));
            return ipResult;
        }

        /// <summary>The arc round the center at the radius (meters), from one azimuth to the other (radians), clockwise
        /// (azimuth growing) or not.</summary>
        public IPolyline BuildArc(bool bClockwise, double dFromAzimuth, double dToAzimuth, double dRadius, IPoint ipCenterPoint, IFBSpatialLibrary ipSpatialLibrary)
        {
            IGeodesyUtilities ipGeodesy = new GeodesyUtilitiesClass();
            double dSweep = ipGeodesy.NormalizeRadians0To2pi(bClockwise ? dToAzimuth - dFromAzimuth : dFromAzimuth - dToAzimuth);
            int iSteps = Math.Max(1, (int)Math.Ceiling(dSweep / MaxArcStep));
            List<IPoint> points = new List<IPoint>();
            for (int i = 0; i <= iSteps; i++)
            {
                double dAzimuth = dFromAzimuth + (bClockwise ? 1 : -1) * dSweep * i / iSteps;
                points.Add(ipSpatialLibrary.Forward(ipCenterPoint, dAzimuth, dRadius, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLinearUnitsMeters));
            }
            return (IPolyline)Build(new PolylineClass(), points, ipCenterPoint.SpatialReference);
        }

        /// <summary>The azimuths the environment adjusts: none here. Each azimuth of the list (InAzimuthN) is named, with no
        /// adjusted value.</summary>
        public void GetAdjustedAzimuths(IFBParameterList ipParameterList, out IPropertySet ipAzimuths)
        {
            ipAzimuths = new PropertySetClass();
            for (int i = 0; ipParameterList != null && i < ipParameterList.Count; i++)
            {
                string sName = ipParameterList.GetParameter(i).Name;
                if (sName != null && sName.StartsWith("InAzimuth", StringComparison.OrdinalIgnoreCase))
                    ipAzimuths.SetProperty(sName, null);
            }
        }

        private double SegmentLength
        {
            get
            {
                IFBGeometrySettings ipSettings = Environment as IFBGeometrySettings;
                return ipSettings != null && ipSettings.SegmentLength > 0 ? ipSettings.SegmentLength : FBEnvironmentClass.DefaultSegmentLength;
            }
        }

        private IPolyline GeodesicLine(IFBSpatialLibrary ipSpatialLibrary, IPoint ipFrom, IPoint ipTo)
        {
            double dAzimuth, dBack, dDistance;
            ipSpatialLibrary.Inverse(ipFrom, ipTo, out dAzimuth, out dBack, out dDistance, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLinearUnitsMeters);
            int iSteps = Math.Max(1, Math.Min(1000, (int)Math.Ceiling(dDistance / SegmentLength)));
            List<IPoint> points = new List<IPoint> { ipFrom };
            for (int i = 1; i < iSteps; i++)
                points.Add(ipSpatialLibrary.Forward(ipFrom, dAzimuth, dDistance * i / iSteps, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsFBLinearUnitsMeters));
            points.Add(ipTo);
            return (IPolyline)Build(new PolylineClass(), points, ipFrom.SpatialReference);
        }

        private static IGeometry Build(IPointCollection ipPoints, IEnumerable<IPoint> points, ISpatialReference ipSpatialReference)
        {
            object missing = Type.Missing;
            foreach (IPoint ipPoint in points)
                ipPoints.AddPoint(ipPoint, ref missing, ref missing);
            IGeometry ipGeometry = (IGeometry)ipPoints;
            ipGeometry.SpatialReference = ipSpatialReference;
            return ipGeometry;
        }

        private IFBGeometry Result(IGeometry ipShape, pltsFBGeometryType eType, string sName, string sLabel, string sDescription, IFBParameterList ipParameterList)
        {
            IFBGeometry ipResult = new FBGeometryClass();
            ipResult.Environment = Environment;
            ipResult.Shape = ipShape;
            ipResult.GeometryType = eType;
            ipResult.Name = sName;
            ipResult.Label = sLabel;
            ipResult.Description = sDescription;
            ipResult.Parameters = ipParameterList;
            return ipResult;
        }

        private static pltsFBLinearUnits UnitsOf(IFBParameter ipParameter)
        {
            FBParameterClass oParameter = ipParameter as FBParameterClass;
            return oParameter == null ? pltsFBLinearUnits.pltsFBLinearUnitsMeters : oParameter.LinearUnits;
        }
    }
}
