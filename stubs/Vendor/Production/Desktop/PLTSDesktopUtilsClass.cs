// Stand-in for the vendor framework's PLTSDesktopUtils coclass: extension state and a text-file browser.
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Desktop
{
    public class PLTSDesktopUtilsClass : IPLTSDesktopUtils
    {
        /// <summary>True when the named extension of the application is enabled (licensed).</summary>
        public bool Extension_IsEnabled(string sExtensionName, IApplication ipApp)
        {
            IApplication ipApplication = ipApp;
            IExtensionConfig ipConfig = ipApplication == null ? null : ipApplication.FindExtensionByName(sExtensionName) as IExtensionConfig;
            return ipConfig != null && ipConfig.State == esriExtensionState.esriESEnabled;
        }

        /// <summary>The text file the user picks, or "" when cancelled.</summary>
        public string BrowseForTextFile(int hWnd, string sTitle, string sButtonCaption, string sInitialFile)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = sTitle;
                dlg.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
                dlg.FileName = sInitialFile;
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : "";
            }
        }
    }
}
