// Stand-in for the host's in-memory workspace factory: a GdbStore with no file, kept while the process runs.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesGDB
{
    [Guid("8E1B7C94-2D3F-4A65-B0C8-5F7E9A1D2C36"), ComVisible(true)]
    public class InMemoryWorkspaceFactoryClass : GdbWorkspaceFactory
    {
        protected override string Kind { get { return "InMemory"; } }
        protected override string Description { get { return "In Memory Workspace"; } }
        public override esriWorkspaceType WorkspaceType { get { return esriWorkspaceType.esriLocalDatabaseWorkspace; } }

        public override IWorkspaceName Create(string parentDirectory, string Name, IPropertySet ConnectionProperties, int hWnd)
        {
            GdbWorkspace ws = new GdbStore(null, Kind).GetWorkspace(null);
            ws.InMemoryName = Name;
            return new GdbName(ws);
        }
    }
}
