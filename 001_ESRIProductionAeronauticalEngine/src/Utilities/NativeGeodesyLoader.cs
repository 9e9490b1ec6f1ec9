using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Off Windows, the native geodesy functions (pe.dll, radm32.dll) come from libaerogeodesy.so, which
    /// the assembly's .dll.config maps both names to. When the assembly runs from a copy (a test runner's
    /// shadow copy), the library is not beside it, so it is loaded once from the folder the assembly was
    /// first found in, and both names are mapped to it for the whole runtime (the copied assembly's
    /// .dll.config is not always read); the loader then finds it by its name.
    /// </summary>
    internal static class NativeGeodesyLoader
    {
        private const string LibraryName = "libaerogeodesy.so";
        private const int RTLD_NOW = 2;
        private const int RTLD_GLOBAL = 0x100;
        private static readonly object s_lock = new object();
        private static bool s_done;
        private static bool s_loaded;

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        // Mono's own mapping of a library name to a file, for every assembly (assembly = null).
        [DllImport("__Internal")]
        private static extern void mono_dllmap_insert(IntPtr assembly, string dll, string func, string tdll, string tfunc);

        private static void MapNames(string path)
        {
            try
            {
                mono_dllmap_insert(IntPtr.Zero, "pe.dll", null, path, null);
                mono_dllmap_insert(IntPtr.Zero, "radm32.dll", null, path, null);
            }
            catch (Exception)
            {
                // Not running on Mono: the names resolve through the runtime's own search.
            }
        }

        /// <summary>Loads the library once; true when it was found and loaded (always false on Windows).</summary>
        public static bool EnsureLoaded()
        {
            lock (s_lock)
            {
                if (s_done) return s_loaded;
                s_done = true;
                if (Environment.OSVersion.Platform != PlatformID.Unix) return false;
                try
                {
                    foreach (string folder in new[] { CodeBaseFolder(), AppDomain.CurrentDomain.BaseDirectory })
                    {
                        if (string.IsNullOrEmpty(folder)) continue;
                        string path = Path.Combine(folder, LibraryName);
                        if (File.Exists(path) && dlopen(path, RTLD_NOW | RTLD_GLOBAL) != IntPtr.Zero)
                        {
                            MapNames(path);
                            return s_loaded = true;
                        }
                    }
                }
                catch (Exception)
                {
                    // Without the loader the runtime's own search still applies.
                }
                return false;
            }
        }

        private static string CodeBaseFolder()
        {
            string codeBase = typeof(NativeGeodesyLoader).Assembly.CodeBase;
            if (string.IsNullOrEmpty(codeBase)) return null;
            Uri uri = new Uri(codeBase);
            return uri.IsFile ? Path.GetDirectoryName(uri.LocalPath) : null;
        }
    }
}
