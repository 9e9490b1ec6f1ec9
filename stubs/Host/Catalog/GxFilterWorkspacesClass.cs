// Stand-in for the host's GxFilterWorkspaces coclass (catalog): chooses geodatabases (workspaces).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Catalog
{
    [ComVisible(true), Guid("2D4F6B8C-0E1A-4C37-95D9-4F6B8C0E2A13")]
    public class GxFilterWorkspacesClass : GxFilterBase
    {
        public override string Name { get { return "Workspaces"; } }
        public override string Description { get { return "Workspaces"; } }
        protected override bool Chooses(IGxObject o) { return o is IGxDatabase; }
    }
}
