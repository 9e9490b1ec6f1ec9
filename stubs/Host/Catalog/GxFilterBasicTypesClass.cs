// Stand-in for the host's GxFilterBasicTypes coclass (catalog): shows folders and geodatabases, chooses
// nothing by itself (other filters build on it).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Catalog
{
    [ComVisible(true), Guid("1C3E5A7B-9D0F-4B26-A4C8-3E5A7B9D1F02")]
    public class GxFilterBasicTypesClass : GxFilterBase, GxFilterBasicTypes
    {
        public override string Name { get { return "Basic Types"; } }
        public override string Description { get { return "Basic Types"; } }
        protected override bool Chooses(IGxObject o) { return false; }
    }
}
