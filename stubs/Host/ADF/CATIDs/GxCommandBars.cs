// Stand-in for the host's GxCommandBars component-category registrar: records the class in the category
// in memory (ESRI.ArcGIS.ADF.ComponentRegistry) instead of the Windows registry.

namespace ESRI.ArcGIS.ADF.CATIDs
{
    public static class GxCommandBars
    {
        public static void Register(string regKey) { ComponentRegistry.Register("GxCommandBars", regKey); }
        public static void Unregister(string regKey) { ComponentRegistry.Unregister("GxCommandBars", regKey); }
    }
}
