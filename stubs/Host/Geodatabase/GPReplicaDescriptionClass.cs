// Stand-in for the host's GPReplicaDescription coclass (geodatabase): what a replica holds (datasets, query
// geometry, model).
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("E9838852-AA2D-4578-AACC-7462AB8ECF75")]
    public class GPReplicaDescriptionClass : IGPReplicaDescription
    {
        public IGeometry QueryGeometry { get; set; }
        public esriSpatialRelEnum SpatialRelation { get; set; }
        public esriReplicaModelType ModelType { get; set; }
        public bool SingleGeneration { get; set; }
        public IGPReplicaDatasets ReplicaDatasets { get; set; }
    }
}
