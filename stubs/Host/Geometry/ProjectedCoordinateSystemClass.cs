// Stand-in for the host's ProjectedCoordinateSystem coclass: a projection of a geographic system, with its
// parameters and linear unit; ProjNET does the projecting.
using System;
using System.Collections.Generic;
using System.Text;
using ProjNet.CoordinateSystems;

namespace ESRI.ArcGIS.Geometry
{
    public class ProjectedCoordinateSystemClass : SpatialReferenceBase, IProjectedCoordinateSystem3, ProjectedCoordinateSystem,
        IProjectedCoordinateSystemEdit
    {
        internal GeographicCoordinateSystemClass m_gcs = SpatialReferences.CreateGeographic(4326);
        internal ProjectionClass m_projection = new ProjectionClass(43004);
        internal LinearUnitClass m_unit = new LinearUnitClass(9001);
        internal Dictionary<string, double> m_parameters = new Dictionary<string, double>();
        internal bool m_auxiliarySphere;
        private CoordinateSystem m_system;
        private string m_systemWkt;

        internal override double DefaultResolution
        {
            get { return 0.0001 / m_unit.m_perUnit; }
        }

        internal override void DefaultDomain(out double xmin, out double xmax, out double ymin, out double ymax)
        {
            // Around the projection's horizon (the world's extent in this system).
            double r = 2.0e7 / m_unit.m_perUnit;
            xmin = -r * 2 + Parameter("False_Easting");
            ymin = -r * 2 + Parameter("False_Northing");
            xmax = xmin + 9007199254740990.0 * Resolution;
            ymax = ymin + 9007199254740990.0 * Resolution;
        }

        internal override SpatialReferenceBase NewEmpty()
        {
            return new ProjectedCoordinateSystemClass();
        }

        internal override void CopyTo(SpatialReferenceBase sr)
        {
            base.CopyTo(sr);
            ProjectedCoordinateSystemClass p = (ProjectedCoordinateSystemClass)sr;
            p.m_gcs = (GeographicCoordinateSystemClass)m_gcs.Clone();
            p.m_projection = m_projection;
            p.m_unit = m_unit;
            p.m_parameters = new Dictionary<string, double>(m_parameters);
            p.m_auxiliarySphere = m_auxiliarySphere;
        }

        internal double Parameter(string name)
        {
            double v;
            return m_parameters.TryGetValue(name, out v) ? v : 0;
        }

        /// <summary>The latitude of the projection's origin, whichever parameter carries it.</summary>
        internal double OriginLatitude
        {
            get
            {
                foreach (string n in new[] { "Latitude_Of_Origin", "Central_Parallel", "Latitude_Of_Center", "Standard_Parallel_1" })
                    if (m_parameters.ContainsKey(n))
                        return m_parameters[n];
                return 0;
            }
        }

        internal double OriginLongitude
        {
            get
            {
                foreach (string n in new[] { "Central_Meridian", "Longitude_Of_Origin", "Longitude_Of_Center" })
                    if (m_parameters.ContainsKey(n))
                        return m_parameters[n];
                return 0;
            }
        }

        internal override string Wkt
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("PROJCS[\"").Append(m_name).Append("\",").Append(m_gcs.GeogcsWkt);
                sb.Append(",PROJECTION[\"").Append(m_auxiliarySphere ? "Mercator_Auxiliary_Sphere" : m_projection.m_name).Append("\"]");
                foreach (KeyValuePair<string, double> p in m_parameters)
                    sb.Append(",PARAMETER[\"").Append(p.Key).Append("\",").Append(SpatialReferences.Num(p.Value)).Append("]");
                sb.Append(",UNIT[\"").Append(m_unit.m_name).Append("\",").Append(SpatialReferences.Num(m_unit.m_perUnit)).Append("]]");
                return sb.ToString();
            }
        }

        /// <summary>The definition as ProjNET reads it (its projection and parameter names).</summary>
        private string ProjNetWkt
        {
            get
            {
                string projection;
                List<KeyValuePair<string, double>> ps = new List<KeyValuePair<string, double>>();
                double lon = OriginLongitude, lat = OriginLatitude;
                // Projecting goes through ProjNET, which gets only the parameters mapped in this
                // switch plus the false easting and northing. Any other parameter the definition
                // holds is dropped for projecting in this stub, though it still shows in Wkt; a
                // second standard parallel is one example. The host's own projection honors such
                // parameters.
                switch (m_projection.m_name)
                {
                    case "Mercator":
                        projection = m_auxiliarySphere ? "Popular Visualisation Pseudo-Mercator" : "Mercator_2SP";
                        ps.Add(new KeyValuePair<string, double>("central_meridian", lon));
                        ps.Add(new KeyValuePair<string, double>("standard_parallel_1", Parameter("Standard_Parallel_1")));
                        break;
                    case "Transverse_Mercator":
                        projection = "Transverse_Mercator";
                        ps.Add(new KeyValuePair<string, double>("central_meridian", lon));
                        ps.Add(new KeyValuePair<string, double>("latitude_of_origin", lat));
                        ps.Add(new KeyValuePair<string, double>("scale_factor", m_parameters.ContainsKey("Scale_Factor") ? Parameter("Scale_Factor") : 1.0));
                        break;
                    case "Lambert_Azimuthal_Equal_Area":
                        projection = "Lambert_Azimuthal_Equal_Area";
                        ps.Add(new KeyValuePair<string, double>("longitude_of_center", lon));
                        ps.Add(new KeyValuePair<string, double>("latitude_of_center", lat));
                        break;
                    default:
                        projection = m_projection.m_name;
                        ps.Add(new KeyValuePair<string, double>("central_meridian", lon));
                        ps.Add(new KeyValuePair<string, double>("latitude_of_origin", lat));
                        break;
                }
                ps.Add(new KeyValuePair<string, double>("false_easting", Parameter("False_Easting")));
                ps.Add(new KeyValuePair<string, double>("false_northing", Parameter("False_Northing")));
                StringBuilder sb = new StringBuilder();
                sb.Append("PROJCS[\"").Append(m_name).Append("\",").Append(m_gcs.GeogcsWkt);
                sb.Append(",PROJECTION[\"").Append(projection).Append("\"]");
                foreach (KeyValuePair<string, double> p in ps)
                    sb.Append(",PARAMETER[\"").Append(p.Key).Append("\",").Append(SpatialReferences.Num(p.Value)).Append("]");
                sb.Append(",UNIT[\"").Append(m_unit.m_name).Append("\",").Append(SpatialReferences.Num(m_unit.m_perUnit)).Append("]]");
                return sb.ToString();
            }
        }

        internal override CoordinateSystem ProjNetSystem
        {
            get
            {
                string wkt = ProjNetWkt;
                if (m_system == null || m_systemWkt != wkt)
                {
                    m_system = SpatialReferences.FromWkt(wkt);
                    m_systemWkt = wkt;
                }
                return m_system;
            }
        }

        // ---- IProjectedCoordinateSystem ----
        public IGeographicCoordinateSystem GeographicCoordinateSystem
        {
            get { return m_gcs; }
        }

        public ILinearUnit CoordinateUnit
        {
            get { return m_unit; }
        }

        public IProjection Projection
        {
            get { return m_projection; }
        }

        // Not in degrees: in the angular unit of the geographic system.
        public double get_CentralMeridian(bool inDegrees)
        {
            double v = OriginLongitude;
            return inDegrees ? v : v * Math.PI / 180.0 / m_gcs.m_unit.m_perUnit;
        }

        public void set_CentralMeridian(bool inDegrees, double value)
        {
            m_parameters["Central_Meridian"] = inDegrees ? value : value * m_gcs.m_unit.m_perUnit * 180.0 / Math.PI;
        }

        public double LatitudeOfOrigin
        {
            get { return OriginLatitude; }
            set { m_parameters["Latitude_Of_Origin"] = value; }
        }

        // ---- IProjectedCoordinateSystemEdit ----
        private static bool Given(object o)
        {
            return o != null && !(o is System.Reflection.Missing);
        }

        public void Define(ref object Name, ref object Alias, ref object Abbreviation, ref object Remarks, ref object Usage,
            ref object GeographicCoordinateSystem, ref object projectedUnit, ref object Projection, ref object Parameters)
        {
            if (Given(Name))
                m_name = (string)Name;
            if (Given(Alias))
                m_alias = (string)Alias;
            if (Given(Abbreviation))
                m_abbreviation = (string)Abbreviation;
            if (Given(Remarks))
                m_remarks = (string)Remarks;
            if (Given(GeographicCoordinateSystem))
                m_gcs = (GeographicCoordinateSystemClass)((GeographicCoordinateSystemClass)GeographicCoordinateSystem).Clone();
            if (Given(projectedUnit))
                m_unit = (LinearUnitClass)projectedUnit;
            if (Given(Projection))
                m_projection = (ProjectionClass)Projection;
            if (Given(Parameters))
            {
                m_parameters = new Dictionary<string, double>();
                foreach (object p in (Array)Parameters)
                {
                    IParameter param = p as IParameter;
                    if (param != null)
                        m_parameters[param.Name] = param.Value;
                }
            }
            m_factoryCode = 0;
        }
    }
}
