using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Utilities;
using ESRI.ArcGIS.Carto;
using System.Collections;

namespace ESRI.Production.Nautical.Commands
{
    /// <summary>
    /// A custom command that Groups Layers by Themes
    /// </summary>
    [Guid("64A54D94-4CF4-4373-962B-B94ACC1C55D5")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("ESRI.Production.Nautical.Commands.GroupLayersByThemeCommand")]
    public sealed class GroupLayersByThemeCommand : PLTSBaseMxCommand
    {
        #region Private Members
        private IMxDocument m_ipMxDoc;
        private ArrayList m_workspaces;
        private IDictionary<string, string> m_FeatureClassMapping;
        private IPLTSDesktopUtils m_ipPltsDesktopUtils;
        #endregion
        #region COM Registration Function(s)
        [ComRegisterFunction()]
        [ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            ArcGISCategoryRegistration(registerType);
        }
        [ComUnregisterFunction()]
        [ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            ArcGISCategoryUnregistration(registerType);
        }
        static void ArcGISCategoryRegistration(Type registerType)
        {
            // Doubled braces produce literal braces, so the key reads
            // HKEY_CLASSES_ROOT\CLSID\{guid}.
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            MxCommands.Register(regKey);
        }
        static void ArcGISCategoryUnregistration(Type registerType)
        {
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            MxCommands.Unregister(regKey);
        }
        #endregion
        public GroupLayersByThemeCommand()
            : base(" ", Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            m_category = ESRI.Production.Nautical.Properties.Resources.NauticalSolutionCat;
            m_caption = ESRI.Production.Nautical.Properties.Resources.GroupLayersByTheme;
            m_message = ESRI.Production.Nautical.Properties.Resources.GroupLayersByThemeToolMessage;
            m_toolTip = ESRI.Production.Nautical.Properties.Resources.GroupLayersByTheme;
            m_name = "NauticalSolution_GroupLayersByTheme";

            m_bitmap = ESRI.Production.Nautical.Properties.Resources.GroupLayersByThemeImage;
            m_helpFile = ESRI.Production.Nautical.Properties.Resources.HelpFile;  // *.chm File
            m_helpID = 99950004; // *.chm Topic ID

            m_ipPltsDesktopUtils = new PLTSDesktopUtilsClass();

            m_workspaces = new ArrayList();
            m_FeatureClassMapping = new Dictionary<string, string>();
        }
        public override void OnCreate(object hook)
        {
            base.OnCreate(hook);
            if (Application != null)
            {
                // If there is no application the document stays null, and OnClick then fails and
                // reports that through the exception handler.
                m_ipMxDoc = Application.Document as IMxDocument;
            }
        }
        public override void OnClick()
        {
            try
            {
                GetWorkspacesFromFeatureLayers();

                // If there are no collected workspaces, there are no eligible feature layers in
                // the focus map.
                if (m_workspaces.Count == 0)
                {
                    MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.NoLayersToGroupByTheme, ESRI.Production.Nautical.Properties.Resources.GroupLayersByTheme, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // The mapping is a field, so it is cleared on every click to stop themes from an
                // earlier run being reused.
                m_FeatureClassMapping.Clear();

                for (int i = 0; i < m_workspaces.Count; i++)
                {
                    IWorkspace ipWorkspace = m_workspaces[i] as IWorkspace;
                    if (ipWorkspace != null)
                    {
                        ISQLSyntax sqlSyntax = ipWorkspace as ISQLSyntax;
                        ITable ipTable = DNCUtilities.GetTable(ipWorkspace);
                        PLTSUtilsClass ipPltsUtils = new PLTSUtilsClass();
                        string database = ipPltsUtils.Table_GetDatabase(ipTable);
                        string owner = ipPltsUtils.Table_GetOwner(ipTable);
                        // The table name is qualified with the database and owner of a table from
                        // the same workspace, so the lookup table is found under that owner.
                        string qualifiedName = sqlSyntax.QualifyTableName(database, owner, "DBS_FC_VVT");
                        IFeatureWorkspace ipFeatureWorkspace = ipWorkspace as IFeatureWorkspace;

                        // One workspace without the lookup table stops the whole command. Nothing
                        // has been rearranged at that point, because RearrangeLayers runs only
                        // after every workspace has been read.
                        if (!ipPltsUtils.Workspace_TableExists(ipFeatureWorkspace, qualifiedName))
                        {
                            MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.GroupLayersByTheme_DBS_Requires, ESRI.Production.Nautical.Properties.Resources.GroupLayersByTheme, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }

                        IQueryDef queryDef = ipFeatureWorkspace.CreateQueryDef();
                        queryDef.SubFields = "FeatureClass, GroupTheme";
                        queryDef.Tables = qualifiedName;

                        ICursor ipCursor = queryDef.Evaluate();

                        IRow ipRow;
                        while ((ipRow = ipCursor.NextRow()) != null)
                        {
                            // These casts throw if either column holds a null, and the exception
                            // handler then reports it.
                            string fcName = (string)ipRow.get_Value(0);
                            string groupTheme = (string)ipRow.get_Value(1);
                            // The first workspace to list a feature class decides its theme, so
                            // the order the layers were enumerated sets the winner when workspaces
                            // disagree.
                            if (!m_FeatureClassMapping.ContainsKey(fcName))
                            {
                                m_FeatureClassMapping.Add(fcName, groupTheme);
                            }
                        }
                    }
                }

                // All the mappings has been built. Now build the group layers and arrange all the layers
                RearrangeLayers();
            }
            catch (Exception ex)
            {
                ExceptionsUtilities.HandleException(ex);
            }
        }
        public override bool Enabled
        {
            get
            {
                bool isEnabled;
                try
                {
                    // Any failure while checking the extension, including the AppRef cast,
                    // disables the command rather than raising an error.
                    isEnabled = base.Enabled;
                    if (!isEnabled) { return false; }
                    if (m_ipPltsDesktopUtils == null) { return false; }
                    // Return the state of the nautical extension
                    isEnabled = m_ipPltsDesktopUtils.Extension_IsEnabled(Constants.HC_NAUTICAL_EXTENSION_NAME, (AppRef)Application);
                    if (!isEnabled) { return false; }
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }
        private void GetWorkspacesFromFeatureLayers()
        {
            // This method will identify the workspaces that are referenced by the feature layers within the focus map
            m_workspaces.Clear();
            // Iterate through the list of layers in the FocusMap
            IEnumLayer ipEnumLayer = m_ipMxDoc.FocusMap.get_Layers(null, true);
            ipEnumLayer.Reset();
            ILayer ipLayer = ipEnumLayer.Next();
            while (ipLayer != null)
            {
                IFeatureLayer ipFeatureLayer = ipLayer as IFeatureLayer;
                if (ipFeatureLayer != null && ipFeatureLayer.FeatureClass != null)
                {
                    // Check if it is annotation
                    if (ipFeatureLayer.FeatureClass.FeatureType != esriFeatureType.esriFTAnnotation)
                    {
                        if (ipLayer.Name.IndexOf("_Notes") == -1)
                        {
                            // Get the workspace from the layer
                            IWorkspace ipWorkspace = (ipFeatureLayer.FeatureClass as IDataset).Workspace;
                            // Check if the workspace is already added to the list
                            if (!m_workspaces.Contains(ipWorkspace))
                            {
                                // This is a new workspace add it to the list
                                m_workspaces.Add(ipWorkspace);
                            }
                        }
                    }
                }

                ipLayer = ipEnumLayer.Next();
            }
        }
        private void RearrangeLayers()
        {
            // The reverse sorted list of old group layers. We have to reordering them. The reverse sort
            // is needed because once the new group layer is added the list that is at the end, the new 
            // group layer will have to be inserted at the end so that the subsequent group layers will be
            // above it. The same thing for the layers.
            SortedDictionary<string, ILayer> oldGroupLayers = new SortedDictionary<string, ILayer>(new ReverseComparator<string>());

            // This structure will hold the group name and all the layers
            SortedDictionary<string, ArrayList> newGroupLayers = new SortedDictionary<string, ArrayList>(new ReverseComparator<string>());

            // Top-level layers whose name is already held in oldGroupLayers, in map order
            ArrayList duplicateLayers = new ArrayList();

            // Iterate through the layers of the focus map
            IEnumLayer ipEnumLayer = m_ipMxDoc.FocusMap.get_Layers(null, false);
            ipEnumLayer.Reset();
            ILayer ipLayer = ipEnumLayer.Next();
            while (ipLayer != null)
            {
                // If the layer is not a group layer and it is in the mapping, put it group layer structure newGroupLayers
                if ((ipLayer as IGroupLayer) == null && m_FeatureClassMapping.ContainsKey(ipLayer.Name))
                {
                    string groupName = m_FeatureClassMapping[ipLayer.Name];

                    // Several layers can share a theme. Each theme gets one list, in the order the
                    // map returned the layers.
                    if (newGroupLayers.ContainsKey(groupName))
                    {
                        ArrayList layers = newGroupLayers[groupName];
                        layers.Add(ipLayer);
                    }
                    else
                    {
                        ArrayList layers = new ArrayList();
                        layers.Add(ipLayer);                
                        newGroupLayers.Add(groupName, layers);
                    }
                }
                else if (!oldGroupLayers.ContainsKey(ipLayer.Name))
                {
                    oldGroupLayers.Add(ipLayer.Name, ipLayer);
                }
                else
                {
                    duplicateLayers.Add(ipLayer);
                }

                ipLayer = ipEnumLayer.Next();
            }

            // If newGroupLayers is empty then their was nothing changed. So simply return!
            if (newGroupLayers.Count == 0)
            {
                return;
            }

            // Clear all the layers of the focus map
            m_ipMxDoc.FocusMap.ClearLayers();
            
            // Stop drawing while the layers are rearranged as it might take forever
            m_ipMxDoc.FocusMap.DelayDrawing(true);

            // Finally arrange the layers
            foreach (string groupName in newGroupLayers.Keys)
            {
                // A theme that already exists as a top-level group layer with the same name is reused,
                // so running the command again fills the existing groups rather than adding
                // duplicates.
                if (oldGroupLayers.ContainsKey(groupName) && oldGroupLayers[groupName] is IGroupLayer)
                {
                    ArrayList layers = newGroupLayers[groupName];
                    // Only a group layer reaches this point, so the cast succeeds.
                    IGroupLayer oldGrpLayer = (IGroupLayer)oldGroupLayers[groupName];
                    for (int j = 0; j < layers.Count; j++)
                    {
                        oldGrpLayer.Add(layers[j] as ILayer);
                    }
                }
                else
                {
                    IGroupLayer newGroupLayer = new GroupLayerClass();
                    newGroupLayer.Name = groupName;

                    ArrayList layers = newGroupLayers[groupName];
                    for (int j = 0; j < layers.Count; j++)
                    {
                        newGroupLayer.Add(layers[j] as ILayer);
                    }

                    m_ipMxDoc.FocusMap.AddLayer(newGroupLayer);
                }
            }

            // Add all the old group layers
            foreach (string oldGroupKey in oldGroupLayers.Keys)
            {
                for (int k = duplicateLayers.Count - 1; k >= 0; k--)
                {
                    ILayer ipDuplicate = duplicateLayers[k] as ILayer;
                    if (ipDuplicate.Name == oldGroupKey)
                    {
                        m_ipMxDoc.FocusMap.AddLayer(ipDuplicate);
                    }
                }
                m_ipMxDoc.FocusMap.AddLayer(oldGroupLayers[oldGroupKey]);
            }

            // Now re-enable drawing
            m_ipMxDoc.FocusMap.DelayDrawing(false);
        }
    }

    /// <summary>
    /// This swaps the arguments so that a SortedDictionary iterates keys in descending order. With
    /// no comparer given, it uses Comparer&lt;T&gt;.Default, so strings use the culture-sensitive
    /// default order.
    /// </summary>
    public sealed class ReverseComparator<T> : IComparer<T>
    {
        private readonly IComparer<T> m_inner;

        public ReverseComparator() : this(null)
        {
        }

        public ReverseComparator(IComparer<T> inner)
        {
            m_inner = inner ?? Comparer<T>.Default;
        }

        int IComparer<T>.Compare(T x, T y)
        {
            return m_inner.Compare(y, x);
        }
    }
}
