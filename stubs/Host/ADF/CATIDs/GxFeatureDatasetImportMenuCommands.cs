// Stand-in for the host's GxFeatureDatasetImportMenuCommands component-category registrar (the Import menu of a
// feature dataset in the catalog): records the class in the category in memory (ESRI.ArcGIS.ADF.ComponentRegistry).

namespace ESRI.ArcGIS.ADF.CATIDs
{
    public static class GxFeatureDatasetImportMenuCommands
    {
        public static void Register(string regKey) { ComponentRegistry.Register("GxFeatureDatasetImportMenuCommands", regKey); }
        public static void Unregister(string regKey) { ComponentRegistry.Unregister("GxFeatureDatasetImportMenuCommands", regKey); }
    }
}
