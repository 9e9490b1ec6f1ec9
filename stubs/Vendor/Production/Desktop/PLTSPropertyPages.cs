// Stand-in for the vendor framework's property page component category registrar: records the class in the
// category in memory (ESRI.ArcGIS.ADF.ComponentRegistry).
using ESRI.ArcGIS.ADF;

namespace ESRI.Production.Desktop
{
    public static class PLTSPropertyPages
    {
        public static void Register(string regKey) { ComponentRegistry.Register("PLTSPropertyPages", regKey); }
        public static void UnRegister(string regKey) { ComponentRegistry.Unregister("PLTSPropertyPages", regKey); }
    }
}
