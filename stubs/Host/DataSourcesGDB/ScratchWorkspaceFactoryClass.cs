// Stand-in for the host's (personal) scratch workspace factory: a new GdbStore file in the temp folder.
using System.IO;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesGDB
{
    [Guid("D2B7E5A3-1C4F-4B9D-9E6A-3F8C7D0B5A12"), ComVisible(true)]
    public class ScratchWorkspaceFactoryClass : IScratchWorkspaceFactory, IScratchWorkspaceFactory2
    {
        private static IWorkspace s_default;

        public IWorkspace CreateNewScratchWorkspace()
        {
            string path = Path.Combine(Path.GetTempPath(), "scratch_" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + ".mdb");
            return GdbStore.Create(path, "PersonalGDB").GetWorkspace(null);
        }

        public IWorkspace DefaultScratchWorkspace
        {
            get
            {
                if (s_default == null) s_default = CreateNewScratchWorkspace();
                return s_default;
            }
        }
    }
}
