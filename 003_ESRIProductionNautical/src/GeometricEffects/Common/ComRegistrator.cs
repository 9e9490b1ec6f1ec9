/*
 * Builds a type's CLSID registry key path and hands it to the ArcGIS ADF GeometricEffect category
 * helper to register or unregister the type.
 */
using Microsoft.Win32;

using ESRI.ArcGIS.ADF.CATIDs;
using System;

namespace ESRI.Production.Nautical.GeometricEffects.Common
{
    internal static class ComRegistrator
    {
        private const string REGISTRY_PATH_PATTERN = @"{0}\CLSID\{1}";

        private static string GetRegistryPath(Type type)
        {
            // The ClassesRoot name and the braced, upper-cased GUID give a path like
            // HKEY_CLASSES_ROOT\CLSID\{ABCD…}.
            return string.Format(REGISTRY_PATH_PATTERN, Registry.ClassesRoot.Name, type.GUID.ToString("B").ToUpper());
        }

        public static void RegisterGeometricEffect(Type type)
        {
            GeometricEffect.Register(GetRegistryPath(type));
        }

        public static void UnregisterGeometricEffect(Type type)
        {
            GeometricEffect.Unregister(GetRegistryPath(type));
        }
    }
}
