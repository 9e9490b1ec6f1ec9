/*
 * Adapts an integer window handle to IWin32Window so Windows Forms APIs that take an owner window,
 * such as ShowDialog, can be given it.
 */
using System;
using System.Windows.Forms;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Win32 Window Handle Utility Class
    /// </summary>
    class Win32Window :IWin32Window
    {
        #region Private Memeber...
        private IntPtr m_hWnd;
        #endregion

        public Win32Window(int hWnd)
        {
            m_hWnd = new IntPtr(hWnd);
        }

        public IntPtr Handle
        {
            get 
            { 
                return m_hWnd;
            }
        }
    }
}
