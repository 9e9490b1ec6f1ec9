// Stand-in for the host's personal (Access) geodatabase workspace factory: opens and creates a GdbStore
// file ("x.mdb"); its where clauses compare text without case, as Access does.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesGDB
{
    [Guid("6D9F1F0E-5F8A-4B43-9C7E-2B1C3A9D4E51"), ComVisible(true)]
    public class AccessWorkspaceFactoryClass : GdbWorkspaceFactory
    {
        protected override string Kind { get { return "PersonalGDB"; } }
        protected override string Description { get { return "Personal Geodatabase"; } }
        public override esriWorkspaceType WorkspaceType { get { return esriWorkspaceType.esriLocalDatabaseWorkspace; } }
    }
}
