using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Nautical.Common.Utilities
{
    // Geo utilities
    public static class GeometryUtility
    {
        /// <summary>
        /// Lazily yields parts by index; GeometryCount is read on every step, so the collection
        /// must not change during enumeration.
        /// </summary>
        public static IEnumerable<IGeometry> GetGeometries(this IGeometryCollection geometryCollection)
        {
            for (int i = 0; i < geometryCollection.GeometryCount; i++)
            {
                IGeometry geometry = geometryCollection.Geometry[i];
                yield return geometry;
            }
        }

        /// <summary>
        /// Convert value from inUnits to outUnits
        /// </summary>
        /// <param name="value"></param>
        /// <param name="inUnits"></param>
        /// <param name="outUnits"></param>
        public static double ConvertUnit(double value, esriUnits inUnits, esriUnits outUnits)
        {
            // Converts only between the linear or angular units that the unit converter accepts.
            IUnitConverter ipUnitConverter = new UnitConverter();
            return ipUnitConverter.ConvertUnits(value, inUnits, outUnits);
        }

        /// <summary>
        /// Convert value from inUnits to spatial reference base unit.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="inUnits"></param>
        /// <param name="outUnits"></param>
        public static double ConvertUnit(this double value, esriUnits inUnits, ISpatialReference outSpatialReference)
        {
            // A null or unrecognised spatial reference returns the value unchanged, so the result
            // is then still in inUnits.
            if (outSpatialReference != null)
                if (outSpatialReference is IProjectedCoordinateSystem)
                {
                    ILinearUnit outLinearUnit = ((IProjectedCoordinateSystem)outSpatialReference).CoordinateUnit;
                    // Example: 1000 m into a coordinate system in feet (0.3048 m per unit) gives
                    // about 3280.84.
                    return ConvertUnit(value, inUnits, esriUnits.esriMeters) / outLinearUnit.MetersPerUnit;
                }
                else if (outSpatialReference is IGeographicCoordinateSystem)
                {
                    IAngularUnit outAngularUnit = (outSpatialReference as IGeographicCoordinateSystem).CoordinateUnit;
                    return ConvertUnit(value, inUnits, esriUnits.esriDecimalDegrees) / ((180 / Math.PI) * outAngularUnit.RadiansPerUnit);
                }

            return value;
        }

        /// <summary>
        /// Convert value from spatial reference base unit to outUnits.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="inUnits"></param>
        /// <param name="outUnits"></param>
        public static double ConvertUnit(double value, ISpatialReference inSpatialReference, esriUnits outUnits)
        {
            // Projected systems are first converted as though the value were in meters and then
            // scaled by the meters per unit.
            if (inSpatialReference != null)
                if (inSpatialReference is IProjectedCoordinateSystem)
                {
                    ILinearUnit inLinearUnit = ((IProjectedCoordinateSystem)inSpatialReference).CoordinateUnit;
                    return ConvertUnit(value, esriUnits.esriMeters, outUnits) * inLinearUnit.MetersPerUnit;
                }
                else if (inSpatialReference is IGeographicCoordinateSystem)
                {
                    IAngularUnit inAngularUnit = (inSpatialReference as IGeographicCoordinateSystem).CoordinateUnit;
                    return ConvertUnit(value, esriUnits.esriDecimalDegrees, outUnits) * ((180 / Math.PI) * inAngularUnit.RadiansPerUnit);
                }

            return value;
        }

        /// <summary>
        /// Deep copy through IClone so that edits such as Simplify or Project leave the caller's
        /// geometry untouched.
        /// </summary>
        public static IGeometry Clone(this IGeometry geometry)
        {
            return (IGeometry)((IClone)geometry).Clone();
        }

        public static IGeometry ProjectGeometry(this IGeometry geometry, ISpatialReference spatialReference)
        {
            // The input is never changed; the clone is the only thing assigned or projected.
            IGeometry clone = geometry.Clone();

            if (spatialReference != null)
            {
                // Make sure the spatial references are the same
                if (clone.SpatialReference == null)
                    clone.SpatialReference = spatialReference;
                else
                {
                    // Projection is skipped when the factory codes match. References without a
                    // code are compared by that value alone.
                    if (clone.SpatialReference.FactoryCode != spatialReference.FactoryCode)
                        clone.Project(spatialReference);
                }
            }

            return clone;
        }

        /// <summary>
        /// Get the Geometry by intersecting the two polygons input, return a polygon feature.
        /// </summary>
        /// <param name="polygon1"></param>
        /// <param name="polygon2"></param>
        /// <returns></returns>
        public static IPolygon GetGeometryIntersection(this IGeometry polygon1, IGeometry polygon2)
        {
            // Simplifies polygon1 in place, so the caller's geometry is modified. NoDimension asks
            // for a result with the same dimension as the input.
            ITopologicalOperator2 ipTopologicalOperator2 = (ITopologicalOperator2)polygon1;
            ipTopologicalOperator2.IsKnownSimple = false;
            ipTopologicalOperator2.Simplify();

            return (IPolygon)ipTopologicalOperator2.Intersect(polygon2, esriGeometryDimension.esriGeometryNoDimension);
        }

        /// <summary>
        /// Get the Geometry by Union to the source polygons.
        /// </summary>
        /// <param name="sourcePolygons"></param>
        /// <returns>Union geometry</returns>
        public static IGeometry GetGeometryUnion(List<IGeometry> sourcePolygons)
        {
            // if there is no polygon, return null.
            if (sourcePolygons.Count == 0)
                return null;

            // Use the first geometry as the dest union geometry
            // Union each polygon geometry to catch all.
            IGeometry unionGeometry = sourcePolygons[0].Clone();
            for (int i = 1; i < sourcePolygons.Count; i++)
            {
                IGeometry inGeometry = sourcePolygons[i];

                ITopologicalOperator2 topo = inGeometry as ITopologicalOperator2;
                // Items that do not support topological operations, such as points or envelopes,
                // are skipped silently.
                if (topo != null)
                {
                    // Simplify Geometry before altering
                    ITopologicalOperator2 ipTopologicalOperator2 = (ITopologicalOperator2)unionGeometry;
                    // IsKnownSimple is cleared so that Simplify really runs; Union expects a
                    // simple base geometry.
                    ipTopologicalOperator2.IsKnownSimple = false;
                    ipTopologicalOperator2.Simplify();

                    // Union to Geometry
                    unionGeometry = ipTopologicalOperator2.Union(inGeometry);
                }
            }

            return unionGeometry;
        }

        public static IGeometry Union(this IGeometry geometry1, IGeometry geometry2)
        {
            // If geometry2 does not support topological operations, geometry1 is returned as it
            // is.
            ITopologicalOperator2 topo = geometry2 as ITopologicalOperator2;
            if (topo != null)
            {
                // Simplify Geometry before altering
                ITopologicalOperator2 ipTopologicalOperator2 = (ITopologicalOperator2)geometry1;
                ipTopologicalOperator2.IsKnownSimple = false;
                ipTopologicalOperator2.Simplify();

                geometry1 = ipTopologicalOperator2.Union(geometry2);
            }

            return geometry1;
        }

        // Union the geometry with new geometries.
        public static IGeometry Union(this IGeometry geometry, IEnumerable<IGeometry> inputGeometries)
        {
            // Use the first geometry as the dest union geometry
            // Union each polygon geometry to catch all.
            IGeometry unionGeometry = geometry.Clone();

            foreach (IGeometry inGeometry in inputGeometries)
            {
                unionGeometry = unionGeometry.Union(inGeometry);
            }

            return unionGeometry;
        }

        // Union the first geometry with rest geometries.
        public static IGeometry Union(List<IGeometry> inputGeometries)
        {
            // if there is no polygon, return null.
            if (inputGeometries.Count == 0)
                return null;

            // Uses the same empty-list rule as GetGeometryUnion; the first item is cloned twice,
            // once here and once in the overload.
            return Union(inputGeometries[0].Clone(), inputGeometries.Skip(1));
        }

        /// <summary>
        /// Simplify the Geometry
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public static IGeometry Simplify(this IGeometry geometry)
        {
            // The clone is taken before the null check, so a null argument fails here rather than
            // being returned.
            geometry = (IGeometry)((IClone)geometry).Clone();

            // Empty geometries and those without topological operations come back as an unmodified
            // copy.
            if (geometry != null && !geometry.IsEmpty && geometry is ITopologicalOperator2)
            {
                ((ITopologicalOperator2)geometry).IsKnownSimple = false;
                ((ITopologicalOperator2)geometry).Simplify();
            }

            return geometry;
        }

        /// <summary>
        /// Get all marker geometry from the esri style file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static Dictionary<string, IGeometry> GetMarkerGeometryFromStyleFile(string fileName)
        {
            // Keys are item names; a style with two markers of the same name makes Add throw.
            Dictionary<string, IGeometry> markersDic = new Dictionary<string, IGeometry>();

            // open the style file in style gallery
            IStyleGallery ipStyleGallery = new StyleGallery();
            // The file must be registered with the gallery before its categories or items can be
            // read.
            ipStyleGallery.AddFile(fileName);
            ipStyleGallery.get_Categories(fileName);

            // get all the marker symbol items
            IEnumStyleGalleryItem ipEnumStyleGalleryItem = ipStyleGallery.get_Items("Representation Markers", fileName, "");

            // enum the marker symbols.
            IStyleGalleryItem ipStyleGalleryItem;
            // Only items in the "Representation Markers" category of this file are read.
            while ((ipStyleGalleryItem = ipEnumStyleGalleryItem.Next()) != null)
            {
                // get the name of the marker symbol.
                string strName = ipStyleGalleryItem.Name;

                // ipRepMaker is not used afterwards; the item is cast to IGraphicsOutline below,
                // which throws if the item does not support it.
                IRepresentationMarker ipRepMaker = ipStyleGalleryItem.Item as IRepresentationMarker;

                // get the geometry of the marker
                IGraphicsOutline ipGraphicsOutline = (IGraphicsOutline)ipStyleGalleryItem.Item;
                // Returns the marker's outline shape without styling, at its native size.
                IGeometry marker = ipGraphicsOutline.GetAllOutlineParts(esriOutlineType.esriLegendMarkerOutline, esriOutlineOption.esriOutlineOptionNone, 0, null);

                // normalize the marker to 5mm*5mm(100pt*100pt) size.
                ITransform2D ipTransform2D = (ITransform2D)marker;
                // Scales about the origin so both axes are divided by the height: the height
                // becomes 5 and the width 5·W/H, which keeps the aspect ratio. Example: a 20 × 10
                // outline becomes 10 × 5. A zero height divides by zero.
                ipTransform2D.Scale(
                    new PointClass
                    {
                        X = 0,
                        Y = 0
                    },
                    5 * ((marker.Envelope.Width) / (marker.Envelope.Height)) / (marker.Envelope.Width),
                    5 * (1 / (marker.Envelope.Height)));

                // put the normalized marker in dictionary.
                markersDic.Add(strName, marker);
            }

            // The gallery is released before return because it holds the style file open.
            DotNETUtility.Release(ipStyleGallery);
            return markersDic;
        }

        public static bool DoesPolygonOverlapAnyPartOfLine(this IPolygon polygon, IPolyline polyline)
        {
            IRelationalOperator ipRelationalOperatorTrackLine = polygon as IRelationalOperator;
            // True when the line lies fully inside or passes through the boundary; a line that
            // only touches the edge gives false.
            return (ipRelationalOperatorTrackLine.Contains(polyline) || ipRelationalOperatorTrackLine.Crosses(polyline));
        }
    }

    // Mathematics utilities
    public static class MathUtility
    {
        /// <summary>
        /// Millimetres per point: 1 pt is 1/72 inch, or about 0.3528 mm.
        /// </summary>
        public const float PT_IN_MILLIMETER = 0.3528f;

        public static double DegreesToRadian(double degrees)
        {
            return (degrees / 360) * 2 * Math.PI;
        }

        public static double RadianToDegrees(double radians)
        {
            return (360 / (2 * Math.PI)) * radians;
        }

        public static double MillimetersToPoints(double millimeters)
        {
            // Example: 10 mm gives about 28.35 pt.
            return millimeters / MathUtility.PT_IN_MILLIMETER;
        }

        /// <summary>
        /// Using the originalPoint as the original point and radius the radius to generate a point which the phi is angle to the centre of original point , X-axis
        /// </summary>
        /// <param name="originalPoint"></param>
        /// <param name="radius"></param>
        /// <param name="phi"></param>
        /// <returns></returns>
        public static IPoint GetCircularPoint(IPoint originalPoint, double radius, double phi)
        {
            return new PointClass
            {
                X = originalPoint.X + (radius * Math.Cos(phi)) ,
                Y = originalPoint.Y + (radius * Math.Sin(phi)),
                SpatialReference = originalPoint.SpatialReference
            };
        }

        /// <summary>
        /// Convert the value from pixel units to points units.
        /// </summary>
        /// <param name="value">value in pixel units.</param>
        /// <returns>value in points units</returns>
        public static double ConvertPixelToPoints(double value)
        {
            // 72 dpi / 96 dpi
            return value * (0.75);
        }

        /// <summary>
        /// Convert the value from other units to points units.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public static double ConvertUnitsToPoints(double valueInUnits, esriUnits units)
        {
            // Multipliers are points per unit at 72 pt per inch; units not listed are returned
            // unchanged.
            switch (units)
            {
                case esriUnits.esriInches:
                    return valueInUnits * 72;
                case esriUnits.esriCentimeters:
                    return valueInUnits * 28.3464567;
                case esriUnits.esriDecimeters:
                    return valueInUnits * 283.464567;
                case esriUnits.esriMillimeters:
                    return valueInUnits * 2.83464567;
                case esriUnits.esriMeters:
                    return valueInUnits * 2834.64567;
                case esriUnits.esriKilometers:
                    return valueInUnits * 2834645.67;
                case esriUnits.esriNauticalMiles:
                    return valueInUnits * 5249763.78;
                case esriUnits.esriMiles:
                    return valueInUnits * 4561920;
                case esriUnits.esriPoints:
                    return valueInUnits * 1;
                case esriUnits.esriFeet:
                    return valueInUnits * 864;
                case esriUnits.esriYards:
                    return valueInUnits * 2592;
                default:
                    return valueInUnits;
            }
        }

        /// <summary>
        /// Convert the value from points units to other units.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public static double ConvertPointsToUnits(double valueInPoints, esriUnits units)
        {
            // Divides by the same factors used in ConvertUnitsToPoints, so the two methods are
            // inverses for the listed units.
            switch (units)
            {
                case esriUnits.esriInches:
                    return valueInPoints / 72;
                case esriUnits.esriCentimeters:
                    return valueInPoints / 28.3464567;
                case esriUnits.esriDecimeters:
                    return valueInPoints / 283.464567;
                case esriUnits.esriMillimeters:
                    return valueInPoints / 2.83464567;
                case esriUnits.esriMeters:
                    return valueInPoints / 2834.64567;
                case esriUnits.esriKilometers:
                    return valueInPoints / 2834645.67;
                case esriUnits.esriNauticalMiles:
                    return valueInPoints / 5249763.78;
                case esriUnits.esriMiles:
                    return valueInPoints / 4561920;
                case esriUnits.esriPoints:
                    return valueInPoints;
                case esriUnits.esriFeet:
                    return valueInPoints / 864;
                case esriUnits.esriYards:
                    return valueInPoints / 2592;
                default:
                    return valueInPoints;
            }
        }

        /// <summary>
        /// Scalar projection of point2 onto the line point0→point1, as a fraction of that segment:
        /// 0 at point0, 1 at point1. Example: point0 (0,0), point1 (10,0), point2 (4,3) gives 0.4.
        /// Identical point0 and point1 divide by zero.
        /// </summary>
        public static double CalculateCoeff(this IPoint point0, IPoint point1, IPoint point2)
        {
            double numerator = ((point0.X - point2.X) * (point0.X - point1.X)) + ((point0.Y - point2.Y) * (point0.Y - point1.Y));
            double denominator = (Math.Pow((point1.X - point0.X), 2)) + (Math.Pow((point1.Y - point0.Y), 2));
            return numerator / denominator;
        }

        /// <summary>
        /// Create a point between the two points on the line.
        /// </summary>
        /// <param name="point0"></param>
        /// <param name="point1"></param>
        /// <param name="t">if t = 0, then the point is equal to point0, and else if t = 1,then the point is equal to point1</param>
        /// <returns></returns>
        public static IPoint CreatePoint(this IPoint point0, IPoint point1, double t)
        {
            // t outside 0..1 extrapolates beyond the segment; this pairs with CalculateCoeff to
            // find the foot of a perpendicular.
            double x = point0.X + t * (point1.X - point0.X);
            double y = point0.Y + t * (point1.Y - point0.Y);

            IPoint point2 = new PointClass
            {
                 SpatialReference = point0.SpatialReference
            };

            point2.PutCoords(x, y);

            return point2;
        }
    }

    public static class AppUtility
    {

        public static string GetExecutingLocation()
        {
            return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }
    }
}
