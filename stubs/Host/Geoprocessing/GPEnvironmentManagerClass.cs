// Stand-in for the host's GPEnvironmentManager coclass (geoprocessing): the environment settings a tool
// runs with (none set here, so tools take their defaults).
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("1F3B5D7A-9C2E-4A0A-8C7E-3B5D7A9C1E0C")]
    public class GPEnvironmentManagerClass : IGPEnvironmentManager
    {
        private readonly IArray m_environments = new ArrayClass();
        private readonly IArray m_local = new ArrayClass();

        public IArray GetEnvironments() { return m_environments; }
        public IArray GetLocalEnvironments() { return m_local; }
    }
}
