using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.GeoprocessingUI;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Common.Utilities
{
    /// <summary>
    /// NAMESPACE FOR ARCGIS DESKTOP UTILITIES METHODS
    /// </summary>
    public static class ArcDesktopUtility
    {
        /// <summary>
        /// Return which modifier button is pressed.
        /// No twisting of the hands is allowed ;)
        /// </summary>
        public static MouseButtons GetModifierButton(int button)
        {
            // The value is a bit mask: 1 left, 2 right, 4 middle. Any combined press such as 3
            // (left plus right) maps to None, so callers see a single button only.
            switch (button)
            {
                case 1: // left
                    return MouseButtons.Left;
                case 2: // right
                    return MouseButtons.Right;
                case 3: // left and right, not allowed
                    return MouseButtons.None;
                case 4: // middle
                    return MouseButtons.Middle;
                case 5: // left and middle, not allowed
                    return MouseButtons.None;
                case 6: // right and middle, not allowed
                    return MouseButtons.None;
                case 7: // all three, not allowed
                    return MouseButtons.None;
                default:
                    return MouseButtons.None;
            }
        }

        /// <summary>
        /// Returns an enumerable IMaps object
        /// </summary>
        /// <param name="maps">IMaps object</param>
        /// <returns>An enumerable IMap</returns>
        public static IEnumerable<IMap> GetMaps(this IMaps maps)
        {
            // Index-based loop because the maps collection is not itself enumerable; the count is
            // reread on every step.
            for (int i = 0; i < maps.Count; i++)
            {
                yield return maps.get_Item(i);
            }
        }

        /// <summary>
        /// GET GP TOOL
        /// </summary>
        public static IGPTool GetTool(IApplication appication, string toolName)
        {
            try
            {
                // The ArcToolbox extension is found by its ProgID string; any failure along the
                // chain, including a missing extension or tool, is swallowed and gives null.
                UIDClass uid = new UIDClass();
                uid.Value = "esriGeoprocessingUI.ArcToolboxExtension";
                return ((IArcToolboxExtension)appication.FindExtensionByCLSID(uid)).ArcToolbox.GetToolbyNameString(toolName);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// GET SYSTEM TOOLBOX PATH
        /// </summary>
        /// <returns></returns>
        public static string GetSystemToolBoxPath()
        {
            string appPath = Application.ExecutablePath;
            // Everything from the last "bin" onward is cut off, so the toolbox path is taken to
            // sit beside the bin folder. If the path holds no "bin", Remove(-1) throws
            // ArgumentOutOfRangeException.
            int index = appPath.LastIndexOf("bin");
            return System.IO.Path.Combine(appPath.Remove(index), @"ArcToolbox\Toolboxes");
        }

        /// <summary>
        /// GET COMMAND
        /// </summary>
        /// <param name="application"></param>
        /// <param name="strUID"></param>
        /// <returns></returns>
        public static ICommandItem GetCommand(this IApplication application, string strUID)
        {
            UIDClass uid = new UIDClass();
            uid.Value = strUID;

            // Searches command bars for the UID without recursion into menus, and returns null
            // when not found.
            return application.Document.CommandBars.Find(uid, false, false);
        }

        /// <summary>
        /// GET NAUTICAL STYLE GALLERY ITEMS
        /// </summary>
        /// <param name="styleGallery"></param>
        /// <param name="styleItemName"></param>
        /// <returns></returns>
        public static IEnumerable<IStyleGalleryItem> GetNauticalStyleGalleryItems(this IStyleGallery styleGallery, string styleItemName)
        {
            // SEARCH INT1.STYLE FROM DEVELOPER WORKSPACE AT FIRST
            IStyleGalleryItem[] styleGalleryItems = DisplayUtility
                .GetStyleGalleryItem(styleGallery, styleItemName, @"D:\Work\Nautical\Data\INT1.style", "").ToArray();

            // IF THERE IS NO LOCAL COPY THEN GET FROM ESRI'S STYLE FILE
            if (styleGalleryItems.Length == 0)
            {
                // Falls back to the style file named in resources when the first path yields
                // nothing.
                styleGalleryItems = DisplayUtility
                    .GetStyleGalleryItem(styleGallery, styleItemName, Resources.EsriStyleName, "").ToArray();
            }

            // IF STILL NOT FOUND, SEARCH ALL OPENED STYLE GALLERIES
            if (styleGalleryItems.Length == 0)
            {
                IStyleGalleryStorage styleGalleryStorage = (IStyleGalleryStorage)styleGallery;

                // Open style files are searched in order; the first file with any match wins and
                // later files are not read.
                for (int i = 0; i < styleGalleryStorage.FileCount; i++)
                {
                    string stylePath = styleGalleryStorage.get_File(i);

                    styleGalleryItems = DisplayUtility
                        .GetStyleGalleryItem(styleGallery, styleItemName, stylePath, "").ToArray();

                    if (styleGalleryItems.Length > 0)
                    {
                        break;
                    }
                }
            }

            // The gallery is the caller's and stays in use there, so it is not released here.
            return styleGalleryItems;
        }

        /// <summary>
        /// GET WORKSPACE FROM MXDOCUMENT
        /// </summary>
        /// <param name="mxDocument"></param>
        /// <returns></returns>
        public static List<IWorkspace> GetWorkspaces(this IMxDocument mxDocument)
        {
            List<IWorkspace> wList = new List<IWorkspace>();

            // Datasets from all maps in the document are walked; workspaces are gathered once
            // each.
            IEnumDataset eds = ((IDocumentDatasets)mxDocument).Datasets;
            eds.Reset();
            IDataset ds;
            while ((ds = eds.Next()) != null)
            {
                try
                {
                    // Reading Workspace can throw for broken or unavailable data sources; such
                    // datasets are skipped silently.
                    IWorkspace ws = ds.Workspace;
                    // Contains compares references, so a workspace is deduplicated only when the
                    // same object comes back.
                    if (!wList.Contains(ws))
                        wList.Add(ws);
                }
                catch (System.Exception) { }
            }

            return wList;
        }
    }
}
