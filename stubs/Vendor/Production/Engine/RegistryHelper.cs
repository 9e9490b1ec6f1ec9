// Stand-in for the vendor framework's registry helper: creates a class by CLSID and names its ProgID through the
// host's class lookup among the loaded assemblies (ESRI.ArcGIS.ADF.ComponentRegistry).
using System;
using ESRI.ArcGIS.ADF;

namespace ESRI.Production.Engine
{
    public static class RegistryHelper
    {
        public static object CreateObjectFromCLSID(Guid clsid)
        {
            return ComponentRegistry.CreateInstance(clsid.ToString("B"));
        }

        public static object CreateObjectFromCLSID(string clsid)
        {
            return ComponentRegistry.CreateInstance(clsid);
        }

        public static string GetProgIDFromCLSID(Guid clsid)
        {
            Type type = ComponentRegistry.FindType(clsid.ToString("B"));
            return type == null ? null : ComponentRegistry.ProgIdOf(type);
        }
    }
}
