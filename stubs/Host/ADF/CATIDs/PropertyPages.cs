// Stand-in for the host's PropertyPages component-category registrar: records the class in the category
// in memory (ESRI.ArcGIS.ADF.ComponentRegistry) instead of the Windows registry.

namespace ESRI.ArcGIS.ADF.CATIDs
{
    public static class PropertyPages
    {
        public static void Register(string regKey) { ComponentRegistry.Register("PropertyPages", regKey); }
        public static void Unregister(string regKey) { ComponentRegistry.Unregister("PropertyPages", regKey); }
    }
}
