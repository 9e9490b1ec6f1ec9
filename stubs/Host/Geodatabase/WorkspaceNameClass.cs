// Stand-in for the host's WorkspaceName coclass (geodatabase): the name of a workspace by its path and factory.
namespace ESRI.ArcGIS.Geodatabase
{
    public class WorkspaceNameClass : GdbName
    {
        public WorkspaceNameClass() : base("", "")
        {
        }
    }
}
