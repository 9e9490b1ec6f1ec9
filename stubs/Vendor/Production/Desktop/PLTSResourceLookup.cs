// Part of the vendor framework stand-in: reads a string from a strongly typed resource class (its static
// ResourceManager), for the localized property attributes.
using System;
using System.Reflection;
using System.Resources;

namespace ESRI.Production.Desktop
{
    internal static class PLTSResourceLookup
    {
        public static string GetString(Type resourceType, string key)
        {
            if (resourceType == null || key == null)
                return null;
            PropertyInfo property = resourceType.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            ResourceManager manager = property == null ? null : property.GetValue(null, null) as ResourceManager;
            try
            {
                return manager == null ? null : manager.GetString(key);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }
}
