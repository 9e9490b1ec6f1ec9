// Stand-in for the host's GxFilterTables coclass (catalog): chooses tables.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Catalog
{
    [ComVisible(true), Guid("4F6B8D0E-2A3C-4E59-B7FB-6B8D0E2A4C35")]
    public class GxFilterTablesClass : GxFilterBase
    {
        public override string Name { get { return "Tables"; } }
        public override string Description { get { return "Tables"; } }
        protected override bool Chooses(IGxObject o) { return o is IGxDataset && ((IGxDataset)o).Type == esriDatasetType.esriDTTable; }
    }
}
