// Stand-in for the vendor framework's CatalogUtilities: browsing for a workspace or a catalog object with the host's
// catalog dialog.
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Desktop
{
    public static class CatalogUtilities
    {
        /// <summary>The workspace the user picks (null when cancelled).</summary>
        public static IWorkspace BrowseForWorkspace(int hWnd, string sTitle, string sButtonCaption, string sStartingLocation)
        {
            IGxDialog ipDialog;
            IGxObject ipObject = BrowseForObject(hWnd, sTitle, sButtonCaption, sStartingLocation, new GxFilterWorkspacesClass(), out ipDialog);
            IGxDatabase ipDatabase = ipObject as IGxDatabase;
            return ipDatabase == null ? null : ipDatabase.Workspace;
        }

        /// <summary>The dataset of the type the user picks (null when cancelled).</summary>
        internal static IDataset BrowseForDataset(int hWnd, string sTitle, string sButtonCaption, string sStartingLocation, esriDatasetType eType)
        {
            IGxDialog ipDialog;
            IGxDataset ipDataset = BrowseForObject(hWnd, sTitle, sButtonCaption, sStartingLocation, new DatasetFilter(eType), out ipDialog) as IGxDataset;
            return ipDataset == null ? null : ipDataset.Dataset;
        }

        /// <summary>A browse filter choosing the datasets of one type.</summary>
        private class DatasetFilter : GxFilterBase
        {
            private readonly esriDatasetType m_eType;

            public DatasetFilter(esriDatasetType eType) { m_eType = eType; }

            public override string Name { get { return m_eType.ToString(); } }
            public override string Description { get { return m_eType == esriDatasetType.esriDTFeatureClass ? "Feature classes" : "Tables"; } }
            protected override bool Chooses(IGxObject o) { return o is IGxDataset && ((IGxDataset)o).Type == m_eType; }
        }

        /// <summary>The catalog object the user picks with the filter (null when cancelled); the dialog is handed back.</summary>
        public static IGxObject BrowseForObject(int hWnd, string sTitle, string sButtonCaption, string sStartingLocation, IGxObjectFilter ipFilter, out IGxDialog ipDialog)
        {
            ipDialog = new GxDialogClass();
            ipDialog.Title = sTitle;
            ipDialog.ButtonCaption = sButtonCaption;
            ipDialog.AllowMultiSelect = false;
            if (!string.IsNullOrEmpty(sStartingLocation))
                ipDialog.StartingLocation = sStartingLocation;
            ipDialog.ObjectFilter = ipFilter;
            IEnumGxObject ipSelection;
            if (!ipDialog.DoModalOpen(hWnd, out ipSelection) || ipSelection == null)
                return null;
            ipSelection.Reset();
            return ipSelection.Next();
        }
    }
}
