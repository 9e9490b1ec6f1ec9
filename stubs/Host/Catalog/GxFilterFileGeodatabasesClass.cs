// Stand-in for the host's GxFilterFileGeodatabases coclass (catalog): chooses file geodatabases.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Catalog
{
    [ComVisible(true), Guid("3E5A7C9D-1F2B-4D48-A6EA-5A7C9D1F3B24")]
    public class GxFilterFileGeodatabasesClass : GxFilterBase
    {
        public override string Name { get { return "File Geodatabases"; } }
        public override string Description { get { return "File Geodatabases"; } }
        protected override bool Chooses(IGxObject o) { return o is IGxDatabase && GdbStore.KindFromPath(o.FullName) == "FileGDB"; }

        public override bool CanDisplayObject(IGxObject o)
        {
            return o is IGxFolder || Chooses(o);
        }
    }
}
