/*
 * P/Invoke declarations for reading and writing INI-style profile files through kernel32, and for
 * creating and releasing GDI device contexts and objects.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ESRI.Production.Aeronautical.Engine
{
    class NTKernel
    {
        [DllImport("kernel32")]
        public static extern Int64 WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern int CreateCompatibleDC(int hdc);                             // handle to DC

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern int DeleteDC(int hdc);                                       // handle to DC

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);                           // handle to graphic object
    }
}
