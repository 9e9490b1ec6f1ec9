// Stand-in for the vendor's feature builder spatial library component-category registrar: records the class in the category in
// memory (ESRI.ArcGIS.ADF.ComponentRegistry).
using ESRI.ArcGIS.ADF;

namespace ESRI.Production.Engine
{
    public static class FBSpatialLibraryComponentCategory
    {
        public static void Register(string regKey) { ComponentRegistry.Register("FBSpatialLibraryComponentCategory", regKey); }
        public static void UnRegister(string regKey) { ComponentRegistry.Unregister("FBSpatialLibraryComponentCategory", regKey); }
    }
}
