// Stand-in for the COM runtime's reference counting of the host's objects: the stand-in objects are plain managed
// objects, so Marshal.ReleaseComObject and FinalReleaseComObject (called by the code on every host object it is
// done with) would throw for them. Install() makes both return 0 for an object that is not a COM object, as the
// release of a last reference does; Marshal.GetExceptionCode (read by code deciding to commit or abort edits) gives
// 0, as outside an exception filter. A program or test that runs the code calls Install() once at its start, as the
// host sets up COM.
using System;
using System.Runtime.InteropServices;
using HarmonyLib;

namespace ESRI.ArcGIS.StandIn
{
    public static class ComObjectRelease
    {
        private static readonly object s_lock = new object();
        private static bool s_installed;

        public static void Install()
        {
            lock (s_lock)
            {
                if (s_installed)
                    return;
                Harmony harmony = new Harmony("stand-in.com-object-release");
                HarmonyMethod release = new HarmonyMethod(typeof(ComObjectRelease).GetMethod("ReleasePrefix"));
                harmony.Patch(typeof(Marshal).GetMethod("ReleaseComObject"), prefix: release);
                harmony.Patch(typeof(Marshal).GetMethod("FinalReleaseComObject"), prefix: release);
                harmony.Patch(typeof(Marshal).GetMethod("GetExceptionCode"), prefix: new HarmonyMethod(typeof(ComObjectRelease).GetMethod("ExceptionCodePrefix")));
                s_installed = true;
            }
        }

        public static bool ReleasePrefix(object o, ref int __result)
        {
            if (o != null && !Marshal.IsComObject(o))
            {
                __result = 0;
                return false;
            }
            return true;
        }

        public static bool ExceptionCodePrefix(ref int __result)
        {
            __result = 0;
            return false;
        }
    }
}
