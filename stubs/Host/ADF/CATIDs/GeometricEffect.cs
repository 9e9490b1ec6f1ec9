// Stand-in for the host's GeometricEffect component-category registrar: records the class in the category
// in memory (ESRI.ArcGIS.ADF.ComponentRegistry) instead of the Windows registry.

namespace ESRI.ArcGIS.ADF.CATIDs
{
    public static class GeometricEffect
    {
        public static void Register(string regKey) { ComponentRegistry.Register("GeometricEffect", regKey); }
        public static void Unregister(string regKey) { ComponentRegistry.Unregister("GeometricEffect", regKey); }
    }
}
