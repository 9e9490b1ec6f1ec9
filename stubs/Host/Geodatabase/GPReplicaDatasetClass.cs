// Stand-in for the host's GPReplicaDataset coclass (geodatabase): one dataset of a replica description.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("BFA3224B-6639-4A32-A1B2-C3897C8D5A32")]
    public class GPReplicaDatasetClass : IGPReplicaDataset
    {
        public string Name { get; set; }
        public bool IsPrivate { get; set; }
        public esriDatasetType DatasetType { get; set; }
        public bool UseGeometry { get; set; }
        public esriRowsType RowsType { get; set; }
        public string DefQuery { get; set; }
    }
}
