// Stand-in for the host's RuntimeManager (runtime binding), plain: no host runtime is installed on this machine, so
// binding to one fails and there is no active runtime.
namespace ESRI.ArcGIS
{
    public static class RuntimeManager
    {
        public static bool Bind(ProductCode product) { return false; }

        public static RuntimeInfo ActiveRuntime { get { return null; } }
    }
}
