/*
 * Adds Show and ShowDialog extension methods that open a Windows Forms dialog owned by the
 * application window. They do this by wrapping the application's integer window handle in an
 * IWin32Window.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Nautical.Common
{
    public static class WindowShower
    {
        public static void Show(this Form dialog, IApplication application)
        {
            dialog.Show(new Win32Window(application.hWnd));
        }

        public static void ShowDialog(this Form dialog, IApplication application)
        {
            dialog.ShowDialog(new Win32Window(application.hWnd));
        }

        sealed class Win32Window : IWin32Window
        {
            public Win32Window(Int32 hWnd)
            {
                Handle = new IntPtr(hWnd);
            }

            public IntPtr Handle
            {
                get; private set;
            }
        }
    }
}
