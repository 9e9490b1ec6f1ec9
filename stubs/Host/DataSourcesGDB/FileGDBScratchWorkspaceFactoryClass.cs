// Stand-in for the host's file geodatabase scratch workspace factory: a new GdbStore file in the temp folder.
using System.IO;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesGDB
{
    [Guid("A4F2C1D7-9B3E-4E8A-8C5D-6B7F0E2A1D94"), ComVisible(true)]
    public class FileGDBScratchWorkspaceFactoryClass : IScratchWorkspaceFactory, IScratchWorkspaceFactory2
    {
        private static IWorkspace s_default;

        public IWorkspace CreateNewScratchWorkspace()
        {
            string path = Path.Combine(Path.GetTempPath(), "scratch_" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + ".gdb");
            return GdbStore.Create(path, "FileGDB").GetWorkspace(null);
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
