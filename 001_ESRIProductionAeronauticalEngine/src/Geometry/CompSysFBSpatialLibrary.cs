/*
 * Performs geodetic constructions by calling a native library through P/Invoke, and exposes them
 * to COM as a primary feature-builder spatial library. These cover forward and inverse solutions,
 * circle, azimuth and segment intersections, perpendicular fixes, and meridian or parallel
 * crossings. Each public method first saves the first input point's spatial reference. It then
 * projects the inputs to a GRS 1980 geographic system as west-positive radians (PointToLatLon),
 * converts angles to radians and distances to meters, calls the native routine with the
 * GRS80_WGS84 ellipsoid code, and maps each result back to degrees in the saved reference
 * (LonLatToPoint). The static constructor loads the native library and fills the shared statics
 * that every method needs. Errors go to ExceptionHandler, and the method then returns its default:
 * null, an empty multipoint or -999.
 */
namespace ESRI.Production.Aeronautical.Engine.Geometry
{
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Geometry;
    using ESRI.Production.Engine;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    [ProgId("ESRI.Production.Aeronautical.Engine.Geometry.CompSysFBSpatialLibrary"), Guid("d0749651-ecb0-41c2-b759-dbf28d55cd43"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public sealed class CompSysFBSpatialLibrary : IFBSpatialLibrary
    {

        // Definitions for easier direct reference
        const int CompSysLongCorrFactor = -1;

        /// <summary>
        /// Ellipsoid code passed as the ISPHE or ISPHER argument of every native call. The static
        /// constructor sets it to 8, the same value as CompSysWrapper.Ellipsoid.GRS80_WGS84.
        /// </summary>
        static int GRS80_WGS84;

        /// <summary>
        /// P/Invoke declarations for the native entry points. The ref parameters are outputs the
        /// native code fills, and the callers below zero them first and pass angles in radians and
        /// distances in meters.
        /// </summary>
        internal class CompSysWrapper
        {
            /// <summary>
            /// Library file name shared by every DllImport below. On Windows, CanRun looks for this
            /// same file name in the COMPSYS21 folder.
            /// </summary>
            public const string CompSysDLL = "radm32.dll";

            [DllImport(CompSysDLL, EntryPoint = "dmstof")]
            public static extern void DMStoRad(double Degs, double Mins, double Secs, ref double Angle);
            [DllImport(CompSysDLL, EntryPoint = "ftodms")]
            public static extern void RadtoDMS(double angle, ref int Degs, ref int Mins, ref double Secs);
            /// <summary>
            /// Used by Forward, which supplies the start latitude and longitude, the azimuth AZ12
            /// and the distance DIS12, and reads the end point back from Lat2 and Lon2.
            /// </summary>
            [DllImport(CompSysDLL, EntryPoint = "forwar")]
            public static extern void Forward(double Lat1, double Lon1, ref double Lat2, ref double Lon2, double AZ12, ref double AZ21, double DIS12, int ISPHE, ref int ISTAT);
            [DllImport(CompSysDLL, EntryPoint = "invers")]
            public static extern void Inverse(double Lat1, double Lon1, double Lat2, double Lon2, ref double AZ12, ref double AZ21, ref double DIS12, int ISPHE, ref int ISTAT);
            [DllImport(CompSysDLL, EntryPoint = "segseg")]
            public static extern void SegmentIntersection(double Lat1, double Lon1, double Lat2, double Lon2, double Lat3, double Lon3, double Lat4, double Lon4, ref double Lat5, ref double Lon5, int ISPHE, ref int ISTAT1, ref int ISTAT2);
            [DllImport(CompSysDLL, EntryPoint = "xbrgbr")]
            public static extern void AzimuthIntersection(double Lat1, double Lon1, double Lat2, double Lon2, ref double Lat3, ref double Lon3, double AZ13, double AZ23, ref double AZ31, ref double AZ32, ref double DIS13, ref double DIS23, int ISPHE);
            [DllImport(CompSysDLL, EntryPoint = "segdis")]
            public static extern void SegmentDistance(double Lat1, double Lon1, double Lat2, double Lon2, ref double Lat3, ref double Lon3, double DIS13, int ISPHE, ref int ISTAT1, int ISTAT2);
            [DllImport(CompSysDLL, EntryPoint = "cirbrg")]
            public static extern void CircleAzimuthIntersect(double dLat1, double dLon1, double dLat2, double dLon2, ref double dLat3, ref double dLon3, ref double dLat4, ref double dLon4, double AZ23, double RADIUS, int ISPHER, int IER, double DISCV, ref int INTSW);
            [DllImport(CompSysDLL, EntryPoint = "circir")]
            public static extern void CircleIntersection(double Lat1, double Lon1, double Lat2, double Lon2, ref double Lat3, ref double Lon3, ref double Lat4, ref double Lon4, double RAD1, double RAD2, int ISPHE, ref int ISTAT1, ref int ISTAT2);
            [DllImport(CompSysDLL, EntryPoint = "xsgbr")]
            public static extern void SegmentAzimuthIntersect(double Lat1, double Lon1, double Lat2, double Lon2, double Lat3, double Lon3, double AZ34, ref double Lat4, ref double Lon4, ref int ISTATUS, int ISPHE);

            /// <summary>
            /// Integer ellipsoid codes. The shown code uses only the value 8, and does so through
            /// the GRS80_WGS84 field rather than through this enum.
            /// </summary>
            public enum Ellipsoid
            {
                AIRY = 0,
                BESSEL = 1,
                CLARK_1858 = 2,
                CLARK_1866 = 3,
                CLARK_1880 = 4,
                EVEREST = 5,
                FISCHER = 6,
                INTERNATIONAL = 7,
                GRS80_WGS84 = 8
            }

        }

        private const string m_strName = "CompSys Feature Builder Library";
        /// <summary>
        /// Geographic GRS 1980 reference, set once in the static constructor. LonLatToPoint assigns
        /// it to each new result point before projecting, so the degrees written there are read as
        /// GRS 1980 coordinates.
        /// </summary>
        static ISpatialReference CompSysSpatialReference;
        /// <summary>
        /// Shared converter for angles and distances that every public method relies on. If the
        /// static constructor fails to create it, each later call throws inside its own try and
        /// returns its default result.
        /// </summary>
        static IGeodesyUtilities m_ipGeodesyUtilities;
        IFBEnvironment m_ipFBEnvironment;

        #region Class Registration Code

        /// <summary>
        /// Called during COM registration to list this class in the feature-builder spatial library
        /// component category.
        /// </summary>
        [ComRegisterFunction()]
        private static void Reg(String regKey)
        {
            // Register this component as an FBSpatialLibrary
            FBSpatialLibraryComponentCategory.Register(regKey);
        }

        /// <summary>
        /// Called during COM unregistration to remove the class from the same component category.
        /// </summary>
        [ComUnregisterFunction()]
        private static void Unreg(String regKey)
        {
            // Unregister this component as an FBSpatialLibrary
            FBSpatialLibraryComponentCategory.UnRegister(regKey);
        }

        #endregion

        /// <summary>
        /// Runs once, before the first use of the class, so the native library and the shared
        /// statics are ready before any instance method runs.
        /// </summary>
        static CompSysFBSpatialLibrary()
        {
            // The native library is found before the first call into it (see NativeGeodesyLoader).
            ESRI.Production.Aeronautical.Engine.Utilities.NativeGeodesyLoader.EnsureLoaded();
            // The inner catch only writes a message, so a failure creating the converter or the
            // GRS 1980 reference leaves those statics null while type initialisation still
            // completes.
            try
            {
                // Hard code the ellipsoid value rather than using
                // the enum from the Production Toolkit interop assembly
                GRS80_WGS84 = 8;

                // Create CompSys spatial reference
                try
                {
                    // Created before the spatial reference, so if this line throws,
                    // CompSysSpatialReference is left null as well.
                    m_ipGeodesyUtilities = new GeodesyUtilitiesClass();
                    CompSysSpatialReference = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_GRS1980);
                }
                catch (Exception escg)
                {
                    ExceptionHandler.WriteMessage(typeof(CompSysFBSpatialLibrary).Namespace, escg.Message);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(typeof(CompSysFBSpatialLibrary).Namespace, ex);
            }
        }

        #region IFBSpatialLibrary Members

        public string Name
        {
            get
            {
                // Pass back name of this library
                return m_strName;
            }
        }

        public pltsFBSpatialLibraryType Type
        {
            get
            {
                // Primary Library
                return pltsFBSpatialLibraryType.pltsFBPrimaryLibrary;
            }
        }

        /// <summary>
        /// On Unix, returns whether the native library loads. On Windows, returns true only when
        /// the COMPSYS21 folder exists under the 32-bit Program Files directory and contains
        /// radm32.dll; a folder without that file gives false.
        /// </summary>
        public bool CanRun()
        {
            // Off Windows the CompSys entry points come from the stand-in native library
            // (libaerogeodesy.so); it can run when that library loads.
            if (System.Environment.OSVersion.Platform == PlatformID.Unix)
            {
                return ESRI.Production.Aeronautical.Engine.Utilities.NativeGeodesyLoader.EnsureLoaded();
            }
            // Can not run on systems that do not have CompSys installed
            string stCompSysDir = ProgramFilesx86() + @"\COMPSYS21\";
            bool dirExists = Directory.Exists(stCompSysDir);
            if (dirExists)
            {
                // Same file name as CompSysWrapper.CompSysDLL.
                if (File.Exists(System.IO.Path.Combine(stCompSysDir, "radm32.dll")))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reports eleven operations as supported. The rhumb-line methods are not listed and throw
        /// if called, and any other value returns false.
        /// </summary>
        public bool SupportsMethod(pltsFBSpatialLibraryMethods enumFBLibraryMethod)
        {
            switch (enumFBLibraryMethod)
            {
                case pltsFBSpatialLibraryMethods.pltsRunCircleAzimuthIntersect:
                case pltsFBSpatialLibraryMethods.pltsRunSegmentAzimuthIntersect:
                case pltsFBSpatialLibraryMethods.pltsRunSegmentDistance:
                case pltsFBSpatialLibraryMethods.pltsRunSegmentIntersection:
                case pltsFBSpatialLibraryMethods.pltsRunAzimuthIntersection:
                case pltsFBSpatialLibraryMethods.pltsRunForward:
                case pltsFBSpatialLibraryMethods.pltsRunInverse:
                case pltsFBSpatialLibraryMethods.pltsRunCircleIntersection:
                case pltsFBSpatialLibraryMethods.pltsRunPerpendicularFix:
                case pltsFBSpatialLibraryMethods.pltsRunLatitudeOnLongitudeAtSegment:
                case pltsFBSpatialLibraryMethods.pltsRunLongitudeOnLatitudeAtSegment:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the point reached from startPoint along the azimuth for the given distance, in
        /// startPoint's original spatial reference. Example: an azimuth of 90 in degrees goes to
        /// the native call as about 1.5708 radians, and a distance in kilometres is multiplied out
        /// to meters.
        /// </summary>
        public IPoint Forward(IPoint startPoint, double azimuth, double distance, esriDirectionUnits angleUnits, pltsFBLinearUnits distanceUnits)
        {
            // Stays null if any step below throws.
            IPoint ipStartPoint = null;

            try
            {
                // Save the starting point's spatial reference to use again later
                ISpatialReference spatRef = startPoint.SpatialReference;

                double lat; double lon;
                // Projects startPoint in place to GRS 1980, which changes the caller's geometry;
                // that is why spatRef is read before this call.
                PointToLatLon(startPoint, out lat, out lon);

                double lat2 = 0.0; double lon2 = 0.0; double AZ21 = 0.0;
                int ISTAT = 0;

                // Convert to radians
                azimuth = m_ipGeodesyUtilities.ConvertAngle(azimuth, angleUnits, esriDirectionUnits.esriDURadians);

                // Convert distance from unspecified linear units to meters (required by CompSys libraries)
                distance = m_ipGeodesyUtilities.ConvertDistance(distance, distanceUnits, pltsFBLinearUnits.pltsMeter);

                // The ellipsoid code goes in as ISPHE, and lat2 and lon2 come back in radians with
                // west-positive longitude.
                CompSysFBSpatialLibrary.CompSysWrapper.Forward(lat, lon, ref lat2, ref lon2, azimuth, ref AZ21, distance, GRS80_WGS84, ref ISTAT);
                // Converts the result back to east-positive degrees and projects it into the saved
                // spatial reference.
                LonLatToPoint(lon2, lat2, out ipStartPoint, spatRef);
            }
            catch (System.Exception ex)
            {
                // Notify the ExceptionHandler of the exception
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            // Return new point
            return ipStartPoint;
        }

        /// <summary>
        /// Computes both azimuths and the distance between two points. The native routine works in
        /// radians and meters, and the results are converted to the requested angleUnits and
        /// distanceUnits.
        /// </summary>
        public void Inverse(IPoint point1, IPoint point2, out double azimuth1to2, out double azimuth2to1, out double distance, esriDirectionUnits angleUnits, pltsFBLinearUnits distanceUnits)
        {
            // Initialize the return values
            azimuth1to2 = -999;
            azimuth2to1 = -999;
            distance = -999;

            // If anything below throws, the caller receives the -999 values set above for all
            // three outputs.
            try
            {
                int ISTAT = 0;

                double AZ12 = 0.0;
                double AZ21 = 0.0;
                double DIS12 = 0.0;

                double lat1; double lon1; double lat2; double lon2;

                // Both inputs are projected in place to GRS 1980, and PerpendicularFix relies on
                // this for point1.
                PointToLatLon(point1, out lat1, out lon1);
                PointToLatLon(point2, out lat2, out lon2);


                CompSysFBSpatialLibrary.CompSysWrapper.Inverse(lat1, lon1, lat2, lon2, ref AZ12, ref AZ21, ref DIS12, GRS80_WGS84, ref ISTAT);


                // Example: an AZ12 of about 0.7854 radians becomes 45 when angleUnits is degrees.
                azimuth1to2 = m_ipGeodesyUtilities.ConvertAngle(AZ12, esriDirectionUnits.esriDURadians, angleUnits);
                azimuth2to1 = m_ipGeodesyUtilities.ConvertAngle(AZ21, esriDirectionUnits.esriDURadians, angleUnits);
                distance = m_ipGeodesyUtilities.ConvertDistance(DIS12, pltsFBLinearUnits.pltsMeter, distanceUnits);

                return;
            }
            catch (System.Exception ex)
            {
                // Notify the ExceptionHandler of the exception
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                return;
            }
        }

        /// <summary>
        /// Intersects a circle of radius1 around point1 with a circle of radius2 around point2.
        /// Returns zero, one or two points in a multipoint carrying point1's original spatial
        /// reference.
        /// </summary>
        public IPointCollection CircleIntersection(IPoint point1, IPoint point2, double radius1, double radius2, pltsFBLinearUnits distanceUnits)
        {
            // Created before the try, so a failure returns an empty collection rather than null.
            IPointCollection ipPoints = new MultipointClass() as IPointCollection;

            try
            {
                // Save the starting point's spatial reference to use again later
                ISpatialReference spatRef = point1.SpatialReference;
                double lat1; double lon1; double lat2; double lon2;

                PointToLatLon(point1, out lat1, out lon1);
                PointToLatLon(point2, out lat2, out lon2);

                int ISTAT1, ISTAT2;
                ISTAT1 = 0; ISTAT2 = 0;

                double LAT3, LON3, LAT4, LON4;
                LAT3 = 0.0; LON3 = 0.0; LAT4 = 0.0; LON4 = 0.0;

                // Convert radius values from unspecified linear units to meters (required by CompSys libraries)
                radius1 = m_ipGeodesyUtilities.ConvertDistance(radius1, distanceUnits, pltsFBLinearUnits.pltsMeter);
                radius2 = m_ipGeodesyUtilities.ConvertDistance(radius2, distanceUnits, pltsFBLinearUnits.pltsMeter);

                CompSysFBSpatialLibrary.CompSysWrapper.CircleIntersection(lat1, lon1, lat2, lon2, ref LAT3, ref LON3, ref LAT4, ref LON4, radius1, radius2, GRS80_WGS84, ref ISTAT1, ref ISTAT2);

                // Convert resulting points to points in the original spatial reference
                object m_objTypeMissing = System.Type.Missing;

                IPoint ipPoint1, ipPoint2;
                IMultipoint ipMultiPoint = ipPoints as IMultipoint;
                // Set before any point is added, so the collection uses the same reference the
                // results are projected into.
                ipMultiPoint.SpatialReference = spatRef;
                #region Determine how built points and add them to IPointCollection
                // ISTAT1 decides how many results are kept. A value of 1, 4 or 7 adds nothing, 2
                // or 5 adds only LAT3/LON3, and any other value, including 0, adds LAT3/LON3 and
                // then LAT4/LON4.
                switch (ISTAT1)
                {
                    case 1:
                    case 4:
                    case 7:
                        break;
                    case 2:
                    case 5:
                        LonLatToPoint(LON3, LAT3, out ipPoint1, spatRef);
                        ipPoints.AddPoint(ipPoint1, ref m_objTypeMissing, ref m_objTypeMissing);
                        break;
                    default:
                        LonLatToPoint(LON3, LAT3, out ipPoint1, spatRef);
                        LonLatToPoint(LON4, LAT4, out ipPoint2, spatRef);
                        ipPoints.AddPoint(ipPoint1, ref m_objTypeMissing, ref m_objTypeMissing);
                        ipPoints.AddPoint(ipPoint2, ref m_objTypeMissing, ref m_objTypeMissing);
                        break;
                }
                #endregion
            }
            catch (System.Exception ex)
            {
                // Notify the ExceptionHandler of the exception
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return ipPoints;
        }

        /// <summary>
        /// Finds where a line from point3, turned a quarter turn from the point1-to-point2
        /// direction, meets the line through point1 and point2. The result is in point1's original
        /// spatial reference.
        /// </summary>
        public IPoint PerpendicularFix(IPoint point1, IPoint point2, IPoint point3, bool allowExtension)
        {
            IPoint ipFix = null;

            try
            {
                // Save the starting point's spatial reference to use again later
                ISpatialReference spatRef = point1.SpatialReference;

                double azimuth12; double azimuth21; double dist12;
                // Called with radians and meters, so azimuth12 can be used directly. Example: an
                // azimuth12 of 0 gives a perpendicular azimuth of about 1.5708 radians.
                Inverse(point1, point2, out azimuth12, out azimuth21, out dist12, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsMeter);

                // Get the perpendicular azimuth and with this get the perpendicular end point
                double dblPerpAzimuth = Math.PI / 2.0 + azimuth12;
                // Passing esriDURadians means the computed azimuth reaches the native call
                // unchanged.
                IPoint ipEndpoint = SegmentAzimuthIntersect(point1, point2, point3, dblPerpAzimuth, 0, 0, pltsFBArcType.pltsDEFAULT, esriDirectionUnits.esriDURadians, pltsFBLinearUnits.pltsMeter, true);

                // ipEndpoint is a point in the CompSys reference, since Inverse projected point1 in
                // place; it is projected back into spatRef.
                ipFix = ipEndpoint;
                ipFix.Project(spatRef);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return ipFix;
        }

        /// <summary>
        /// Returns, in degrees, the latitude where the line through point1 and point2 crosses the
        /// given longitude. angleUnits applies only to the input longitude.
        /// </summary>
        public double LatitudeOnLongitudeAtSegment(IPoint point1, IPoint point2, double longitude, esriDirectionUnits angleUnits, bool allowExtension)
        {
            // -999 is returned if any step throws.
            double latitude = -999;

            try
            {

                double lat1; double lon1; double lat2; double lon2;

                PointToLatLon(point1, out lat1, out lon1);
                PointToLatLon(point2, out lat2, out lon2);

                int ISTAT1 = 0, ISTAT2 = 0;

                // A short meridian segment, one degree either side of the equator
                double meridianLat1 = -Math.PI / 180.0;
                double meridianLat2 = Math.PI / 180.0;

                double LAT3 = 0.0, LON3 = 0.0;

                // Convert the angle value from the specified angular units to radians
                // (required by the CompSys libraries)
                longitude = m_ipGeodesyUtilities.ConvertAngle(longitude, angleUnits, esriDirectionUnits.esriDURadians) * CompSysLongCorrFactor;

                // The longitude was negated through CompSysLongCorrFactor to match PointToLatLon's
                // west-positive values; for example, 10 degrees east becomes about -0.1745
                // radians. Segment 1-2 is then intersected with the short meridian segment at that
                // longitude.
                CompSysFBSpatialLibrary.CompSysWrapper.SegmentIntersection(lat1, lon1, lat2, lon2,
                    meridianLat1, longitude, meridianLat2, longitude,
                    ref LAT3, ref LON3, GRS80_WGS84, ref ISTAT1, ref ISTAT2);

                // LAT3 is converted to degrees whatever angleUnits was.
                latitude = m_ipGeodesyUtilities.ConvertAngle(LAT3, esriDirectionUnits.esriDURadians, esriDirectionUnits.esriDUDegrees);
            }
            catch (System.Exception ex)
            {
                // Notify the ExceptionHandler of the exception
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return latitude;
        }

        /// <summary>
        /// Returns, in east-positive degrees, the longitude where the line through point1 and
        /// point2 crosses the given latitude. -999 is returned on failure.
        /// </summary>
        public double LongitudeOnLatitudeAtSegment(IPoint point1, IPoint point2, double latitude, esriDirectionUnits angleUnits, bool allowExtension)
        {
            double longitude = -999;

            try
            {


                double lat1, lon1;

                // Projects point1 in place; point2 is projected the same way below.
                PointToLatLon(point1, out lat1, out lon1);

                double lat2, lon2;
                PointToLatLon(point2, out lat2, out lon2);

                int ISTAT1 = 0, ISTAT2 = 0;

                // A short parallel segment, one degree either side of the first point's longitude
                double parallelLon1 = lon1 + Math.PI / 180.0;
                // Example: with lon1 of 0.5 radians, the parallel runs from about 0.5175 to 0.4825
                // radians at the target latitude.
                double parallelLon2 = lon1 - Math.PI / 180.0;

                double LAT3 = 0.0, LON3 = 0.0;

                // Convert the angle value from the specified angular units to radians
                // (required by the CompSys libraries)
                latitude = m_ipGeodesyUtilities.ConvertAngle(latitude, angleUnits, esriDirectionUnits.esriDURadians);

                // Intersects segment 1-2 with the parallel segment built above.
                CompSysFBSpatialLibrary.CompSysWrapper.SegmentIntersection(lat1, lon1, lat2, lon2,
                    latitude, parallelLon1, latitude, parallelLon2,
                    ref LAT3, ref LON3, GRS80_WGS84, ref ISTAT1, ref ISTAT2);

                // Multiplying by CompSysLongCorrFactor turns the west-positive result back to
                // east-positive. Example: an LON3 of 0.1745 radians returns about -10.
                longitude = m_ipGeodesyUtilities.ConvertAngle(LON3, esriDirectionUnits.esriDURadians, esriDirectionUnits.esriDUDegrees) * CompSysLongCorrFactor;
            }
            catch (System.Exception ex)
            {
                // Notify the ExceptionHandler of the exception
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return longitude;
        }

        /// <summary>
        /// Finds where a line from ipPoint1 at dblAzimuth1to3 and a line from ipPoint2 at
        /// dblAzimuth2to3 meet. Both azimuths are converted from enumAngleUnits to radians, and the
        /// result is in ipPoint1's original spatial reference.
        /// </summary>
        public IPoint AzimuthIntersection(IPoint ipPoint1, IPoint ipPoint2, double dblAzimuth1to3, double dblAzimuth2to3, double dblInterval, double dblCutoff, pltsFBArcType eArcType, esriDirectionUnits enumAngleUnits)
        {
            IPoint ipPoint3 = null;
            try
            {
                // Save the starting point's spatial reference to use again later
                ISpatialReference spatRef = ipPoint1.SpatialReference;
                double lat1; double lon1; double lat2; double lon2; double lat3;
                double lon3, AZ31, AZ32, DIS13, DIS23;

                PointToLatLon(ipPoint1, out lat1, out lon1);

                PointToLatLon(ipPoint2, out lat2, out lon2);



                // Outputs are zeroed before being passed by ref, because C# requires ref arguments
                // to be definitely assigned.
                lat3 = 0.0; lon3 = 0.0; AZ31 = 0.0; AZ32 = 0.0; DIS13 = 0.0; DIS23 = 0.0;

                // Convert the angle values from the specified angular units to radians
                // (required by the CompSys libraries)
                dblAzimuth1to3 = m_ipGeodesyUtilities.ConvertAngle(dblAzimuth1to3, enumAngleUnits, esriDirectionUnits.esriDURadians);
                dblAzimuth2to3 = m_ipGeodesyUtilities.ConvertAngle(dblAzimuth2to3, enumAngleUnits, esriDirectionUnits.esriDURadians);

                // The point is built only from lat3 and lon3; the back azimuths and distances are
                // filled by the native call.
                CompSysFBSpatialLibrary.CompSysWrapper.AzimuthIntersection(lat1, lon1, lat2, lon2, ref lat3, ref lon3, dblAzimuth1to3, dblAzimuth2to3, ref AZ31, ref AZ32, ref DIS13, ref DIS23, GRS80_WGS84);

                // Convert resulting point to the feature's spat-ref
                LonLatToPoint(lon3, lat3, out ipPoint3, spatRef);

                // Return the point
                return ipPoint3;
            }
            catch (System.Exception ex)
            {
                // Notify the ExceptionHandler of the exception
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                return ipPoint3;
            }

        }

        /// <summary>
        /// Passes two points, an azimuth from the second point and a radius in meters to the native
        /// routine. Its two result points are collected in a multipoint in ipPoint1's original
        /// spatial reference.
        /// </summary>
        public IPointCollection CircleAzimuthIntersect(IPoint ipPoint1, IPoint ipPoint2, double dblAzimuth2to3, double dblRadius, double dblInterval, double dblCutoff, pltsFBArcType eArcType, esriDirectionUnits enumAngleUnits, pltsFBLinearUnits enumDistanceUnits)
        {
            // Created before the try, so a failure returns an empty collection rather than null.
            IPointCollection pReturnCollection = new MultipointClass() as IPointCollection;
            try
            {
                // Save the starting point's spatial reference to use again later
                ISpatialReference spatRef = ipPoint1.SpatialReference;
                double lat1; double lon1; double lat2; double lon2; double lat3; double lon3; double lat4; double lon4;

                PointToLatLon(ipPoint1, out lat1, out lon1);
                PointToLatLon(ipPoint2, out lat2, out lon2);




                int IER, INTSW;
                // IER is passed by value, so INTSW is the only status that comes back from the
                // native call.
                IER = 0; INTSW = 0;

                lat3 = 0.0; lon3 = 0.0; lat4 = 0.0; lon4 = 0.0;

                // Convert the angle values from the specified angular units to radians
                // (required by the CompSys libraries)
                dblAzimuth2to3 = m_ipGeodesyUtilities.ConvertAngle(dblAzimuth2to3, enumAngleUnits, esriDirectionUnits.esriDURadians);

                // Convert distance value from unspecified linear units to meters (required by CompSys libraries)
                dblRadius = m_ipGeodesyUtilities.ConvertDistance(dblRadius, enumDistanceUnits, ESRI.Production.Engine.pltsFBLinearUnits.pltsMeter);

                // Discovery constant passed to the CompSys library
                double DISCV = 1852;


                CompSysFBSpatialLibrary.CompSysWrapper.CircleAzimuthIntersect(lat1, lon1, lat2, lon2, ref lat3, ref lon3, ref lat4, ref lon4, dblAzimuth2to3, dblRadius, GRS80_WGS84, IER, DISCV, ref INTSW);

                // Convert resulting points to points in the original spatial reference
                object m_objTypeMissing = System.Type.Missing;

                IPoint pReturnPoint1, pReturnPoint2;
                IMultipoint multipnt = pReturnCollection as IMultipoint;
                multipnt.SpatialReference = spatRef;

                #region Create and Add Points
                // An INTSW of 0 adds no points. Any other value adds lat3/lon3 and then lat4/lon4,
                // so the collection holds either zero or two points.
                if (INTSW == 0)
                {
                }
                else
                {
                    LonLatToPoint(lon3, lat3, out pReturnPoint1, spatRef);
                    LonLatToPoint(lon4, lat4, out pReturnPoint2, spatRef);

                    pReturnCollection.AddPoint(pReturnPoint1, ref m_objTypeMissing, ref m_objTypeMissing);
                    pReturnCollection.AddPoint(pReturnPoint2, ref m_objTypeMissing, ref m_objTypeMissing);
                }
                #endregion


                return pReturnCollection;
            }
            catch (System.Exception ex)
            {
                // Notify the ExceptionHandler of the exception
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                return pReturnCollection;
            }
        }

        /// <summary>
        /// Finds where a line from ipPoint3 at dblAzimuth3to4 meets the line through ipPoint1 and
        /// ipPoint2. PerpendicularFix calls it with radians so that no angle conversion takes
        /// place.
        /// </summary>
        public IPoint SegmentAzimuthIntersect(IPoint ipPoint1, IPoint ipPoint2, IPoint ipPoint3, double dblAzimuth3to4, double dblInterval, double dblCutoff, pltsFBArcType eArcType, esriDirectionUnits enumAngleUnits, pltsFBLinearUnits enumDistanceUnits, bool blnAllowExtension)
        {
            IPoint pReturnPoint = null;
            try
            {
                // Save the starting point's spatial reference to use again later
                ISpatialReference spatRef = ipPoint1.SpatialReference;
                double lat1; double lon1; double lat2; double lon2; double lat3; double lon3;

                PointToLatLon(ipPoint1, out lat1, out lon1);
                PointToLatLon(ipPoint2, out lat2, out lon2);
                // All three inputs are projected in place to GRS 1980.
                PointToLatLon(ipPoint3, out lat3, out lon3);

                int ISTATUS = 0; double lat4 = 0.0; double lon4 = 0.0;

                // Convert the angle values from the specified angular units to radians
                // (required by the CompSys libraries)
                dblAzimuth3to4 = m_ipGeodesyUtilities.ConvertAngle(dblAzimuth3to4, enumAngleUnits, esriDirectionUnits.esriDURadians);

                // Unlike most of the wrappers, this one takes the status argument before the
                // ellipsoid code.
                CompSysFBSpatialLibrary.CompSysWrapper.SegmentAzimuthIntersect(lat1, lon1, lat2, lon2, lat3, lon3, dblAzimuth3to4, ref lat4, ref lon4, ref ISTATUS, GRS80_WGS84);

                LonLatToPoint(lon4, lat4, out pReturnPoint, spatRef);

                // Return the point
                return pReturnPoint;
            }
            catch (System.Exception ex)
            {
                // Notify the ExceptionHandler of the exception
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                return pReturnPoint;
            }
        }

        /// <summary>
        /// Asks the native routine for the point at dblDistance1to3 on the segment from ipPoint1 to
        /// ipPoint2. The distance is converted to meters first, so 2 kilometres become 2000.
        /// </summary>
        public IPoint SegmentDistance(IPoint ipPoint1, IPoint ipPoint2, double dblDistance1to3, pltsFBArcType eArcType, pltsFBLinearUnits enumDistanceUnits, bool blnAllowExtension)
        {
            IPoint ipPoint3 = null;
            try
            {
                // Save the starting point's spatial reference to use again later
                ISpatialReference spatRef = ipPoint1.SpatialReference;
                double lat1; double lon1; double lat2; double lon2; double lat3; double lon3;

                PointToLatLon(ipPoint1, out lat1, out lon1);
                PointToLatLon(ipPoint2, out lat2, out lon2);

                int ISTAT1 = 0; int ISTAT2 = 0;
                lat3 = 0.0; lon3 = 0.0;

                // Convert distance value from unspecified linear units to meters (required by CompSys libraries)
                dblDistance1to3 = m_ipGeodesyUtilities.ConvertDistance(dblDistance1to3, enumDistanceUnits, pltsFBLinearUnits.pltsMeter);
                // ISTAT1 comes back by ref, while ISTAT2 goes in by value, as the wrapper
                // declares.
                CompSysFBSpatialLibrary.CompSysWrapper.SegmentDistance(lat1, lon1, lat2, lon2, ref lat3, ref lon3, dblDistance1to3, GRS80_WGS84, ref ISTAT1, ISTAT2);

                LonLatToPoint(lon3, lat3, out ipPoint3, spatRef);

                // Return the point
                return ipPoint3;
            }
            catch (System.Exception ex)
            {
                // Notify the ExceptionHandler of the exception
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                return ipPoint3;
            }
        }

        /// <summary>
        /// Intersects the line through ipPoint1 and ipPoint2 with the line through ipPoint3 and
        /// ipPoint4, and returns the crossing in ipPoint1's original spatial reference. No units
        /// are converted because only coordinates go in.
        /// </summary>
        public IPoint SegmentIntersection(IPoint ipPoint1, IPoint ipPoint2, IPoint ipPoint3, IPoint ipPoint4, bool blnAllowExtension, double dblInterval, double dblCutoff, pltsFBArcType eArcType)
        {
            IPoint ipPoint5 = null;
            try
            {
                // Save the starting point's spatial reference to use again later
                ISpatialReference spatRef = ipPoint1.SpatialReference;
                double lat1; double lon1; double lat2; double lon2; double lat3; double lon3; double lat4; double lon4;


                PointToLatLon(ipPoint1, out lat1, out lon1);
                PointToLatLon(ipPoint2, out lat2, out lon2);
                PointToLatLon(ipPoint3, out lat3, out lon3);
                // All four inputs are projected in place to GRS 1980.
                PointToLatLon(ipPoint4, out lat4, out lon4);

                double lat5 = 0.0, lon5 = 0.0;
                int ISTAT1 = 0, ISTAT2 = 0;

                CompSysFBSpatialLibrary.CompSysWrapper.SegmentIntersection(lat1, lon1, lat2, lon2, lat3, lon3, lat4, lon4, ref lat5, ref lon5, GRS80_WGS84, ref ISTAT1, ref ISTAT2);

                LonLatToPoint(lon5, lat5, out ipPoint5, spatRef);

                // Return the point
                return ipPoint5;
            }
            catch (System.Exception ex)
            {
                // Notify the ExceptionHandler of the exception
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                return ipPoint5;
            }
        }

        public IFBEnvironment Environment
        {
            set
            {
                m_ipFBEnvironment = value;
            }
        }

        /// <summary>
        /// Neither rhumb-line method is listed by SupportsMethod, so callers that check it first
        /// never reach these.
        /// </summary>
        public IPoint GetRhumbLineEndPoint(IPoint ipStartPoint, double dblAzimuth, double dblDistance, esriDirectionUnits enumAngularUnits, pltsFBLinearUnits enumDistanceUnits)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void GetRhumbLineParameters(IPoint ipStartPoint, IPoint ipEndPoint, out double dblAzimuth, out double dblDistance, esriDirectionUnits enumAngularUnits, pltsFBLinearUnits enumDistanceUnits)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Simplify common Project code in this file.
        /// </summary>
        private void ProjectToCompSysCoordSys(ref IPoint point)
        {
            // Project to CompSys spatial reference
            point.Project(new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_GRS1980));
        }

        /// <summary>
        /// Projects point in place, which changes the caller's geometry, then returns radians.
        /// Example: an X of -77 degrees gives about -1.3439 radians, negated to 1.3439 for the
        /// west-positive native convention.
        /// </summary>
        private void PointToLatLon(IPoint point, out double lat, out double lon)
        {
            ProjectToCompSysCoordSys(ref point);
            lat = m_ipGeodesyUtilities.ConvertAngle(point.Y, esriDirectionUnits.esriDUDegrees, esriDirectionUnits.esriDURadians);
            // convention to have west as less than zero longitude, reverse that for CompSys
            lon = m_ipGeodesyUtilities.ConvertAngle(point.X, esriDirectionUnits.esriDUDegrees, esriDirectionUnits.esriDURadians) * -1;
        }
        
        /// <summary>
        /// Reverses PointToLatLon. It builds a new point in the GRS 1980 reference, converts
        /// radians to degrees with the longitude sign flipped back, then projects into
        /// spatialReference; for example, lon 1.3439 and lat 0.6807 give X of about -77 and Y of
        /// about 39.
        /// </summary>
        private void LonLatToPoint(double lon, double lat, out IPoint point, ISpatialReference spatialReference)
        {
            point = new PointClass();
            // The source reference must be set before PutCoords and Project, so that Project knows
            // which system the coordinates are in.
            point.SpatialReference = CompSysSpatialReference;

            point.PutCoords(
                    m_ipGeodesyUtilities.ConvertAngle(lon, esriDirectionUnits.esriDURadians, esriDirectionUnits.esriDUDegrees) * -1,
                    m_ipGeodesyUtilities.ConvertAngle(lat, esriDirectionUnits.esriDURadians, esriDirectionUnits.esriDUDegrees));

            point.Project(spatialReference);
        }

        #endregion

        /// <summary>
        /// Returns the 32-bit Program Files folder. A 64-bit process (8-byte IntPtr) or a 32-bit
        /// process under WOW64, where PROCESSOR_ARCHITEW6432 is set, reads ProgramFiles(x86);
        /// otherwise ProgramFiles is already that folder.
        /// </summary>
        private static string ProgramFilesx86()
        {
            if (8 == IntPtr.Size
                || (!String.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                return System.Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }

            return System.Environment.GetEnvironmentVariable("ProgramFiles");
        }
    }
}
