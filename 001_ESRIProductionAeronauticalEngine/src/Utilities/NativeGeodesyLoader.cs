using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Off Windows, the native geodesy functions (pe.dll, radm32.dll) come from libaerogeodesy.so, which
    /// the assembly's .dll.config maps both names to. When the assembly runs from a copy (a test runner's
    /// shadow copy), the library is not beside it, so it is loaded once from the folder the assembly was
    /// first found in; the loader then finds it by its name.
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
                        if (File.Exists(path) && dlopen(path, RTLD_NOW | RTLD_GLOBAL) != IntPtr.Zero) return s_loaded = true;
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
