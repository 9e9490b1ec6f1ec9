// Stand-in for the host's MxExtension component-category registrar: records the class in the category
// in memory (ESRI.ArcGIS.ADF.ComponentRegistry) instead of the Windows registry.

namespace ESRI.ArcGIS.ADF.CATIDs
{
    public static class MxExtension
    {
        public static void Register(string regKey) { ComponentRegistry.Register("MxExtension", regKey); }
        public static void Unregister(string regKey) { ComponentRegistry.Unregister("MxExtension", regKey); }
    }
}
