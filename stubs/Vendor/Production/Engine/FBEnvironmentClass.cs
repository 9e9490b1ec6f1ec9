// Stand-in for the vendor's feature builder environment (what the feature builder host hands each function): its
// geometry interpreters, the spatial library and linear units of its constructions, the segment length (meters)
// of densified shapes and the spatial reference of its output.
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public class FBEnvironmentClass : IFBEnvironment, IFBGeometrySettings, IFBSpatialReferenceSettings
    {
        internal const double DefaultSegmentLength = 1852.0;

        private readonly IArray m_ipInterpreters = new ArrayClass();

        public FBEnvironmentClass()
        {
            SegmentLength = DefaultSegmentLength;
            LinearUnits = pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles;
            SpatialReference = GeometryUtilities.SpatialReference_GetWGS1984();
        }

        public IArray FBGeometryInterpreters { get { return m_ipInterpreters; } }

        /// <summary>The spatial library the environment's own constructions use.</summary>
        public IFBSpatialLibrary SpatialLibrary { get; set; }

        /// <summary>The units of distances given without units.</summary>
        public pltsFBLinearUnits LinearUnits { get; set; }

        public double SegmentLength { get; set; }

        public ISpatialReference SpatialReference { get; set; }

        public ICoordinateMask2 ProjectedCoordinateFormat { get; set; }

        public ICoordinateMask2 GeographicCoordinateFormat { get; set; }
    }
}
