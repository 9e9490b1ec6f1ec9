// Stand-in for the host's GxFilterContainers coclass (catalog): chooses containers (folders, geodatabases,
// feature datasets).
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Catalog
{
    [ComVisible(true), Guid("5A7C9E1F-3B4D-4F6A-88AC-7C9E1F3B5D46")]
    public class GxFilterContainersClass : GxFilterBase
    {
        public override string Name { get { return "Containers"; } }
        public override string Description { get { return "Containers"; } }
        protected override bool Chooses(IGxObject o)
        {
            return o is IGxFolder || o is IGxDatabase || (o is IGxDataset && ((IGxDataset)o).Type == esriDatasetType.esriDTFeatureDataset);
        }
    }
}
