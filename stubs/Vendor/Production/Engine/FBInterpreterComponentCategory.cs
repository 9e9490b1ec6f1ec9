// Stand-in for the vendor's feature builder geometry interpreter component-category registrar: records the class in the category in
// memory (ESRI.ArcGIS.ADF.ComponentRegistry).
using ESRI.ArcGIS.ADF;

namespace ESRI.Production.Engine
{
    public static class FBInterpreterComponentCategory
    {
        public static void Register(string regKey) { ComponentRegistry.Register("FBInterpreterComponentCategory", regKey); }
        public static void UnRegister(string regKey) { ComponentRegistry.Unregister("FBInterpreterComponentCategory", regKey); }
    }
}
