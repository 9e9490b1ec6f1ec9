// Stand-in for the host's COM registry as far as component categories and class lookup go. Not a host
// type: the in-memory record that the category registrars (ESRI.ArcGIS.ADF.CATIDs) write to when an
// assembly's [ComRegisterFunction] methods run, and the lookup of a class by CLSID or ProgID among the
// loaded assemblies (what CoCreateInstance would find after registration). A category named by its CATID also
// holds the classes whose registration wrote "HKEY_CLASSES_ROOT\CLSID\{clsid}\Implemented Categories\{catid}"
// in the registry themselves, as the host's category lookup finds them.
//
//     ComponentRegistry.Register("MxCommands", @"HKEY_CLASSES_ROOT\CLSID\{...}");   // from a registrar
//     IEnumerable<string> clsids = ComponentRegistry.ClassesIn("MxCommands");     // "{GUID}" upper case
//     Type t = ComponentRegistry.FindType("{GUID}" or "Prog.ID");                  // null when unknown
//     object o = ComponentRegistry.CreateInstance("{GUID}" or "Prog.ID");
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace ESRI.ArcGIS.ADF
{
    public static class ComponentRegistry
    {
        private static readonly Dictionary<string, List<string>> s_categories = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        private static readonly object s_lock = new object();

        /// <summary>Records the class named by a registry key ("...\CLSID\{guid}"), a "{guid}" or a Type in the category.</summary>
        public static void Register(string category, string regKeyOrClsid)
        {
            string clsid = ClsidOf(regKeyOrClsid);
            // A class without a class ID (a base class with no [Guid] of its own) is not registered.
            if (clsid == null || new Guid(clsid) == Guid.Empty) return;
            lock (s_lock)
            {
                List<string> list;
                if (!s_categories.TryGetValue(category, out list))
                    s_categories[category] = list = new List<string>();
                if (!list.Contains(clsid)) list.Add(clsid);
            }
        }

        public static void Unregister(string category, string regKeyOrClsid)
        {
            string clsid = ClsidOf(regKeyOrClsid);
            lock (s_lock)
            {
                List<string> list;
                if (clsid != null && s_categories.TryGetValue(category, out list)) list.Remove(clsid);
            }
        }

        public static IList<string> ClassesIn(string category)
        {
            List<string> classes;
            lock (s_lock)
            {
                List<string> list;
                classes = s_categories.TryGetValue(category, out list) ? list.ToList() : new List<string>();
            }
            List<string> written;
            string catid = ClsidOf(category);
            if (catid != null && RegistryCategories().TryGetValue(catid, out written))
                classes.AddRange(written.Except(classes));
            return classes;
        }

        public static IList<string> Categories
        {
            get
            {
                List<string> categories;
                lock (s_lock) { categories = s_categories.Keys.ToList(); }
                return categories.Union(RegistryCategories().Keys, StringComparer.OrdinalIgnoreCase).ToList();
            }
        }

        /// <summary>CATID → CLSIDs ("{GUID}" upper case) of the "CLSID\{clsid}\Implemented Categories\{catid}" keys in the registry.</summary>
        private static Dictionary<string, List<string>> RegistryCategories()
        {
            Dictionary<string, List<string>> found = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            using (RegistryKey classes = Registry.ClassesRoot.OpenSubKey("CLSID"))
            {
                if (classes == null) return found;
                foreach (string clsid in classes.GetSubKeyNames().Where(k => ClsidOf(k) != null))
                    using (RegistryKey implemented = classes.OpenSubKey(clsid + @"\Implemented Categories"))
                    {
                        if (implemented == null) continue;
                        foreach (string catid in implemented.GetSubKeyNames().Where(k => ClsidOf(k) != null))
                        {
                            List<string> list;
                            if (!found.TryGetValue(ClsidOf(catid), out list)) found[ClsidOf(catid)] = list = new List<string>();
                            list.Add(ClsidOf(clsid));
                        }
                    }
            }
            return found;
        }

        /// <summary>The categories a class (by CLSID) was registered in.</summary>
        public static IList<string> CategoriesOf(string clsid)
        {
            string c = ClsidOf(clsid);
            List<string> categories;
            lock (s_lock) { categories = s_categories.Where(kv => kv.Value.Contains(c)).Select(kv => kv.Key).ToList(); }
            IEnumerable<string> written = RegistryCategories().Where(kv => kv.Value.Contains(c)).Select(kv => kv.Key);
            return categories.Union(written, StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>"{GUID}" in upper case from a registry key, a GUID text or null.</summary>
        public static string ClsidOf(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            Match m = Regex.Match(text, @"\{?([0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12})\}?");
            return m.Success ? "{" + m.Groups[1].Value.ToUpperInvariant() + "}" : null;
        }

        /// <summary>The class with this CLSID ("{guid}") or ProgID among the loaded assemblies, or null.</summary>
        public static Type FindType(string clsidOrProgId)
        {
            if (string.IsNullOrEmpty(clsidOrProgId)) return null;
            string clsid = ClsidOf(clsidOrProgId);
            Guid guid = clsid != null ? new Guid(clsid) : Guid.Empty;
            if (clsid != null && guid == Guid.Empty) return null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                {
                    if (!t.IsClass || t.IsAbstract) continue;
                    // A [ComImport] class only declares a native class, which is not among the loaded components.
                    if (t.IsImport) continue;
                    if (clsid != null)
                    {
                        if (t.GUID == guid) return t;
                    }
                    else if (string.Equals(ProgIdOf(t), clsidOrProgId, StringComparison.OrdinalIgnoreCase)
                             || string.Equals(t.FullName, clsidOrProgId, StringComparison.Ordinal))
                        return t;
                }
            }
            return null;
        }

        /// <summary>The ProgID of a class: its [ProgId], else its full name (as registration gives it).</summary>
        public static string ProgIdOf(Type t)
        {
            var p = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute), false);
            return p != null ? p.Value : t.FullName;
        }

        public static object CreateInstance(string clsidOrProgId)
        {
            Type t = FindType(clsidOrProgId);
            if (t == null) throw new COMException("Class not registered: " + clsidOrProgId, unchecked((int)0x80040154));
            return Activator.CreateInstance(t);
        }
    }
}
