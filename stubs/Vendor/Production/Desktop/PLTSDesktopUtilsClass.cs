// Stand-in for the vendor framework's PLTSDesktopUtils coclass: extension state and a text-file browser.
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Desktop
{
    public class PLTSDesktopUtilsClass : IPLTSDesktopUtils
    {
        /// <summary>True when the named product extension of the application is licensed and enabled (the licence is never
        /// granted, see ProductExtensionLicence).</summary>
        public bool Extension_IsEnabled(string sExtensionName, IApplication ipApp)
        {
            if (!ProductExtensionLicence.IsGranted(sExtensionName))
                return false;
            IApplication ipApplication = ipApp;
            IExtensionConfig ipConfig = ipApplication == null ? null : ipApplication.FindExtensionByName(sExtensionName) as IExtensionConfig;
            return ipConfig != null && ipConfig.State == esriExtensionState.esriESEnabled;
        }

        public ESRI.ArcGIS.Geodatabase.IWorkspace BrowseForWorkspace(int hWnd, string sTitle, string sButtonCaption, string sStartingLocation)
        {
            return CatalogUtilities.BrowseForWorkspace(hWnd, sTitle, sButtonCaption, sStartingLocation);
        }

        public ESRI.ArcGIS.Geodatabase.IFeatureClass BrowseForFeatureClass(int hWnd, string sTitle, string sButtonCaption, string sStartingLocation)
        {
            return CatalogUtilities.BrowseForDataset(hWnd, sTitle, sButtonCaption, sStartingLocation, ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTFeatureClass) as ESRI.ArcGIS.Geodatabase.IFeatureClass;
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
