/*
 * Finds rows whose verified flag is 0 or null across the product's feature dataset and its
 * collection and delete support tables, adds their layers or tables to the map, and selects them.
 * OnClick drives the run: it clears the map selection, records which feature classes already have
 * layers, and loads the product configuration from the Nautical edit workspace to get the verified
 * field. It then asks HasUnVerifiedFeatures for a quick yes or no. On yes,
 * BuildUnverifiedFeaturesSet calls AddUnverifiedFeature for each table to store selection sets by
 * table name and load missing layers, and SetCurrentSelection applies them to the map; on no, a
 * message says all features are verified.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Controls;

using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands
{
    [Guid("6286A267-5C78-4EEE-B018-333B7C9F5F14")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Commands.SelectUnVerifiedFeaturesCommand")]
    [ComVisible(true)]
    public sealed class SelectUnVerifiedFeaturesCommand : PLTSBaseMxCommand
    {
        private IEditor m_ipEditor;
        private IApplication m_ipApp;
        private IMxDocument m_ipMxDoc;
        /// <summary>
        /// Nautical edit extension found in OnCreate; OnClick takes its workspace as the source of
        /// the product configuration.
        /// </summary>
        private IEditExtension m_ipNauticalEditExtension;
        private IMap m_ipMap;
        private IWorkspace m_ipWorkspace;
        private IProductConfiguration m_ipProductConfiguration;
        /// <summary>
        /// Selection sets of unverified rows keyed by table name; if a name comes up again, the
        /// first set stored for it is kept.
        /// </summary>
        private IDictionary<string, ISelectionSet> m_ipDictUnverifiedSelection;
        /// <summary>
        /// Names of the tables that had unverified rows, each listed once.
        /// </summary>
        private List<string> m_ipDictDatasetNames;
        /// <summary>
        /// Maps a table name to the first map layer found for that feature class; it is rebuilt at
        /// the start of each click.
        /// </summary>
        private Dictionary<string, ILayer> m_ipDictLoadedFCNames;
        private IFeatureManager m_ipFeatureManager;
        private string m_sVerifiedField;
        /// <summary>
        /// Where clause built in OnClick: for a verified field named F it is "F = 0 OR F IS NULL",
        /// so both false and unset values count as unverified.
        /// </summary>
        private string m_sUnverifiedQuery;
        private ESRI.Production.Engine.IPLTSUtils m_ipUtils;

        public SelectUnVerifiedFeaturesCommand()
            : base("", Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            m_category = Properties.Resources.NauticalComponentCategory;
            m_caption = Properties.Resources.SelectUnverifiedFeaturesCommandCaption;
            m_message = Properties.Resources.SelectUnverifiedFeaturesCommandMessage;
            m_toolTip = Properties.Resources.SelectUnverifiedFeaturesCommandToolTip;
            m_name = "Nautical_SelectUnverifiedFeatures";

            m_helpFile = "csPLTSNauticalSolution.hlp";
            m_helpID = 99950021;

            m_bitmap = Properties.Resources.NauticalSelectUnverifiedFeatures;
            m_ipApp = null;
            m_ipProductConfiguration = null;
            m_ipFeatureManager = null;
            m_ipNauticalEditExtension = null;
            m_ipDictUnverifiedSelection = new Dictionary<string, ISelectionSet>();
            m_ipDictDatasetNames = new List<string>();
            m_ipDictLoadedFCNames = new Dictionary<string, ILayer>();
            m_ipUtils = new PLTSUtilsClass();
        }

        public override void OnCreate(object hook)
        {
            // The application is stored for any hook, but base.OnCreate, the editor and the edit
            // extension are set only when the hook is ArcMap.
            m_ipApp = hook as IApplication;

            try
            {
                if (hook is IMxApplication)
                {
                    base.OnCreate(hook);
                    m_ipEditor = DesktopUtilities.Application_GetEditor(base.Application);

                    IExtension ipExtension = (base.Application as IExtensionManager).FindExtension(Constants.HC_EXTENSION_NAUTICAL_EDIT);
                    m_ipNauticalEditExtension = ipExtension as IEditExtension;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(Properties.Resources.SelectUnverifiedFeaturesCommandName, e);
            }
        }

        /// <summary>
        /// Not an override; it only drops the stored application reference.
        /// </summary>
        public void OnDestroy()
        {
            m_ipApp = null;
        }

        public override void OnClick()
        {
            m_ipMxDoc = m_ipApp.Document as IMxDocument;
            m_ipWorkspace = m_ipNauticalEditExtension.Workspace;
            m_ipMap = m_ipMxDoc.FocusMap;

            // Without an edit workspace the click returns before the selection is cleared, so the
            // map is left unchanged.
            if (m_ipWorkspace == null)
                return;

            UID uid = new UIDClass();
            uid.Value = "{570A23BD-BE00-4c86-AB1E-B8D6809BC577}";

            // The PLTS editor is located by the CLSID in the UID; its feature manager later
            // receives the collection rows in SetCurrentSelection.
            IPLTSEditor ipPLTSEditor = m_ipApp.FindExtensionByCLSID(uid) as IPLTSEditor;
            m_ipFeatureManager = ipPLTSEditor.FeatureManager;

            // Clear any current selection
            SetCurrentSelection((IDictionary<string, ISelectionSet>)null);

            IMxDocument ipDoc = Application.Document as IMxDocument;

            if (ipDoc != null)
                ipDoc.ActiveView.Refresh();

            // A null UID enumerates every layer, and true descends into group layers.
            IEnumLayer ipEnumLayer = m_ipMap.Layers[null, true];
            ipEnumLayer.Reset();

            m_ipDictLoadedFCNames.Clear();

            ILayer ipLayer;
            while ((ipLayer = ipEnumLayer.Next()) != null)
            {
                IFeatureLayer ipFeatureLayer = ipLayer as IFeatureLayer;
                if (ipFeatureLayer != null)
                {
                    ITable ipFCTable = ipFeatureLayer.FeatureClass as ITable;
                    if (ipFCTable != null)
                    {
                        string sName = m_ipUtils.Table_GetName(ipFCTable);

                        // Where several layers show the same feature class, only the first one
                        // found is recorded.
                        if (!m_ipDictLoadedFCNames.ContainsKey(sName))
                            m_ipDictLoadedFCNames[sName] = ipLayer;
                    }
                }
            }

            IProductConfigurationManager ipConfigMgr = new ProductConfigurationManagerClass() as IProductConfigurationManager;
            // The configuration supplies the verified field, the feature dataset and the support
            // table names that every helper uses, so it must be loaded before them.
            m_ipProductConfiguration = ipConfigMgr.LoadProductFromWorkspace(m_ipWorkspace);

            m_sVerifiedField = m_ipProductConfiguration.GetCommonField(
                Constants.COMMON_FIELD_VERIFIED);
            m_sUnverifiedQuery = m_sVerifiedField + " = 0 OR " + m_sVerifiedField + " IS NULL";

            string sProductName = m_ipProductConfiguration.Product;

            // Check for valid solution.
            StaticUtilities.StringToEnum.StringToSolution(sProductName);

            // Show a wait cursor
            Cursor.Current = Cursors.WaitCursor;

            // Determine unverified set
            if (HasUnVerifiedFeatures())
            {
                // Runs only after the quick check, so when unverified rows exist the tables are
                // queried twice: once with a one-row snapshot and once with full selections.
                BuildUnverifiedFeaturesSet();

                // Select unverified set in Map.
                SetCurrentSelection(m_ipDictUnverifiedSelection);

                if (ipDoc != null)
                    ipDoc.ActiveView.Refresh();
            }
            else
            {
                MessageBox.Show(Properties.Resources.SelectUnverifiedFeaturesCommandAllVerifiedMessage,
                    Properties.Resources.SelectUnverifiedFeaturesCommand,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // Back to default cursor
            Cursor.Current = Cursors.Default;
        }

        public override bool Enabled
        {
            get
            {
                try
                {
                    // The command is disabled outside an edit session; errors in these checks are
                    // reported and also leave it disabled.
                    if (!base.Enabled)
                        return false;

                    if (!DesktopUtilities.Application_InEditSession(base.Application))
                        return false;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(Properties.Resources.SelectUnverifiedFeaturesCommandName, ex);
                    return false;
                }
                return true;
            }
        }

        private bool HasUnVerifiedFeatures()
        {
            // Checks the collections table and the point, line and area delete tables first, then
            // each class in the feature dataset, and returns true at the first table with an
            // unverified row; it returns false only when none has one.
            IProductWorkspace ipProdWS = m_ipProductConfiguration as IProductWorkspace;
            IFeatureClassContainer ipContainer = ipProdWS.OpenFeatureDataset(m_ipProductConfiguration.FeatureDataset)
                                                    as IFeatureClassContainer;

            string sVerifiedField = m_ipProductConfiguration.GetCommonField(Constants.COMMON_FIELD_VERIFIED);
            string sSupportTable = m_ipProductConfiguration.GetSupportTable(Constants.SUPPORT_TABLE_COLLECTIONS);
            ITable ipTable = ipProdWS.OpenTable(sSupportTable);

            if (TableHasUnverifiedFeatures(ipTable))
                return true;

            sSupportTable = m_ipProductConfiguration.GetSupportTable(Constants.SUPPORT_TABLE_DELETES_P);
            ipTable = ipProdWS.OpenTable(sSupportTable);

            if (TableHasUnverifiedFeatures(ipTable))
                return true;

            sSupportTable = m_ipProductConfiguration.GetSupportTable(Constants.SUPPORT_TABLE_DELETES_L);
            ipTable = ipProdWS.OpenTable(sSupportTable);

            if (TableHasUnverifiedFeatures(ipTable))
                return true;

            sSupportTable = m_ipProductConfiguration.GetSupportTable(Constants.SUPPORT_TABLE_DELETES_A);
            ipTable = ipProdWS.OpenTable(sSupportTable);

            if (TableHasUnverifiedFeatures(ipTable))
                return true;

            for (int i = 0; i < ipContainer.ClassCount; i++)
            {
                ipTable = ipContainer.get_Class(i) as ITable;

                if (TableHasUnverifiedFeatures(ipTable))
                    return true;
            }
            return false;
        }

        private bool TableHasUnverifiedFeatures(ITable ipTable)
        {
            // A table without the verified field counts as having no unverified rows.
            if (ipTable.FindField(m_sVerifiedField) < 0)
                return false;

            IWorkspace ipWS = (ipTable as IDataset).Workspace;

            IQueryFilter ipQueryFilter = new QueryFilterClass();
            ipQueryFilter.WhereClause = m_sUnverifiedQuery;

            // A snapshot with the only-one option stops after a single match, which is enough for
            // a yes or no answer.
            if (ipTable.Select(ipQueryFilter, esriSelectionType.esriSelectionTypeSnapshot,
                esriSelectionOption.esriSelectionOptionOnlyOne, ipWS).Count > 0)
                return true;

            return false;
        }

        private void BuildUnverifiedFeaturesSet()
        {
            // Both collections are emptied so that each click starts from a fresh result.
            m_ipDictUnverifiedSelection.Clear();
            m_ipDictDatasetNames.Clear();

            IProductWorkspace ipProdWS = m_ipProductConfiguration as IProductWorkspace;
            IFeatureClassContainer ipContainer = ipProdWS.OpenFeatureDataset(m_ipProductConfiguration.FeatureDataset)
                                                    as IFeatureClassContainer;

            string sVerifiedField = m_ipProductConfiguration.GetCommonField(Constants.COMMON_FIELD_VERIFIED);

            // Every class in the feature dataset goes to AddUnverifiedFeature, which itself skips
            // classes that lack the field or have no matches; each support table is first tested
            // with TableHasUnverifiedFeatures.
            for (int i = 0; i < ipContainer.ClassCount; i++)
            {
                ITable ipTable = ipContainer.get_Class(i) as ITable;
                AddUnverifiedFeature(ipTable);
            }

            string sSupportTable = m_ipProductConfiguration.GetSupportTable(Constants.SUPPORT_TABLE_COLLECTIONS);
            ITable ipCollectionTable = ipProdWS.OpenTable(sSupportTable);

            if (TableHasUnverifiedFeatures(ipCollectionTable))
                AddUnverifiedFeature(ipCollectionTable);

            sSupportTable = m_ipProductConfiguration.GetSupportTable(Constants.SUPPORT_TABLE_DELETES_P);
            ITable ipDeletesPTable = ipProdWS.OpenTable(sSupportTable);

            if (TableHasUnverifiedFeatures(ipDeletesPTable))
                AddUnverifiedFeature(ipDeletesPTable);

            sSupportTable = m_ipProductConfiguration.GetSupportTable(Constants.SUPPORT_TABLE_DELETES_L);
            ITable ipDeletesLTable =  ipProdWS.OpenTable(sSupportTable);

            if (TableHasUnverifiedFeatures(ipDeletesLTable))
                AddUnverifiedFeature(ipDeletesLTable);

            sSupportTable = m_ipProductConfiguration.GetSupportTable(Constants.SUPPORT_TABLE_DELETES_A);
            ITable ipDeletesATable = ipProdWS.OpenTable(sSupportTable);

            if (TableHasUnverifiedFeatures(ipDeletesATable))
                AddUnverifiedFeature(ipDeletesATable);
        }

        private void AddUnverifiedFeature(ITable ipTable)
        {
            if (ipTable.FindField(m_sVerifiedField) < 0)
                return;

            IWorkspace ipWS = (ipTable as IDataset).Workspace;

            IQueryFilter ipQueryFilter = new QueryFilterClass();
            ipQueryFilter.WhereClause = m_sUnverifiedQuery;

            // A hybrid selection set of all matching rows is kept so that SetCurrentSelection can
            // later read the collection rows from it.
            ISelectionSet ipSelSet = ipTable.Select(ipQueryFilter, esriSelectionType.esriSelectionTypeHybrid,
                esriSelectionOption.esriSelectionOptionNormal, ipWS);

            // no unverifieds in this table
            if (ipSelSet.Count == 0)
                return;

            // only unverifieds get this far
            string sName = m_ipUtils.Table_GetName(ipTable);

            if(!m_ipDictDatasetNames.Contains(sName))
                m_ipDictDatasetNames.Add(sName);

            // save off selection for later use
            if (!m_ipDictUnverifiedSelection.ContainsKey(sName))
                m_ipDictUnverifiedSelection.Add(sName, ipSelSet);

            // Checked against the list of layers taken in OnClick, so a layer added earlier in
            // this same run does not count as loaded.
            bool bIsLayerLoaded = LayerLoaded(sName);

            IFeatureLayer ipFeatureLayer = new FeatureLayerClass();
            IFeatureClass ipFC = ipTable as IFeatureClass;

            // A feature class gets a new selectable layer named after the table only when no layer
            // for it was loaded, and an existing layer is just made visible; a standalone table is
            // added to the map on every call.
            if (ipFC != null) // featurelayer
            {
                ipFeatureLayer.FeatureClass = ipFC;
                ipFeatureLayer.Selectable = true;
                ipFeatureLayer.Name = sName;

                if (!bIsLayerLoaded) // not loaded, add to map
                {
                    m_ipMap.AddLayer(ipFeatureLayer);
                    m_ipMxDoc.ActiveView.Refresh();
                }
                else // loaded, but if invisible, turn on
                {
                    ILayer ipLayer = m_ipDictLoadedFCNames[sName];
                    // The view and table of contents are refreshed only when visibility actually
                    // changes.
                    if (ipLayer.Visible == false)
                    {
                        ipLayer.Visible = true;
                        m_ipMxDoc.ActiveView.Refresh();
                        m_ipMxDoc.UpdateContents();
                    }
                }
            }
            else // standalone table
            {
                IStandaloneTableCollection ipStandaloneTableColl = m_ipMap as IStandaloneTableCollection;

                IStandaloneTable ipStandaloneTable = new StandaloneTableClass();
                ipStandaloneTable.Table = ipTable;
                ipStandaloneTableColl.AddStandaloneTable(ipStandaloneTable);
                m_ipMxDoc.UpdateContents();
            }
        }

        private void SetCurrentSelection(IDictionary<string, ISelectionSet> ipDictSelection)
        {
            // Deselect old set :  pass null to deselect.
            if (ipDictSelection == null || ipDictSelection.Count == 0)
            {
                m_ipMap.ClearSelection();
                return;
            }

            // Build new selection. - Start with a list of features
            UID uid = new UIDClass();
            // Limits the enumeration to layers matching this UID, including those nested in group
            // layers.
            uid.Value = "{40A9E885-5533-11d0-98BE-00805F7CED21}";

            IEnumLayer ipEnumLayer = m_ipMap.Layers[uid, true];
            ipEnumLayer.Reset();

            // FC's
            ILayer ipLayer = ipEnumLayer.Next();
            while (ipLayer != null)
            {
                IFeatureLayer ipFeatureLayer = ipLayer as IFeatureLayer;
                if (ipFeatureLayer != null)
                {
                    ITable ipFCTable = ipFeatureLayer.FeatureClass as ITable;
                    if (ipFCTable != null)
                    {
                        string sName = m_ipUtils.Table_GetName(ipFCTable);
                        IFeatureSelection ipFSel = ipFeatureLayer as IFeatureSelection;

                        // A matching layer's selection is rebuilt with a fresh query, not from the
                        // stored set, and replaces any earlier selection; layers of other tables
                        // have their selection cleared.
                        if (ipDictSelection.ContainsKey(sName))
                        {
                            IQueryFilter ipQFilter = new QueryFilterClass();
                            ipQFilter.WhereClause = m_sUnverifiedQuery;
                            ipFSel.SelectFeatures(ipQFilter, esriSelectionResultEnum.esriSelectionResultNew, false);
                            (m_ipMap as ISelectionEvents).SelectionChanged();
                        }
                        else
                            ipFSel.Clear();
                    }
                }
                ipLayer = ipEnumLayer.Next();
            }

            // Collections
            string sName2 = m_ipProductConfiguration.GetSupportTable(Constants.SUPPORT_TABLE_COLLECTIONS);
            // The collections entry is looked up with the support-table name from the
            // configuration as its key.
            if (ipDictSelection.ContainsKey(sName2))
            {
                ICursor ipCursor = null;
                // A null filter returns every row in the stored selection, and the resulting
                // cursor is passed to the feature manager.
                ipDictSelection[sName2].Search(null, false, out ipCursor);
                m_ipFeatureManager.AddSelectedRows(ipCursor);

                // Select the matching standalone tables
                IStandaloneTableCollection ipStandaloneTables = m_ipMap as IStandaloneTableCollection;

                for (int i = 0; i < ipStandaloneTables.StandaloneTableCount; i++)
                {
                    IStandaloneTable ipStandaloneTable = ipStandaloneTables.get_StandaloneTable(i);
                    // Matches any standalone table whose name contains the collections name, not
                    // only an exact match.
                    if (ipStandaloneTable.Name.IndexOf(sName2) != -1)
                    {
                        ITableSelection ipTableSel = ipStandaloneTable as ITableSelection;
                        IQueryFilter ipQFilter = new QueryFilterClass();
                        ipQFilter.WhereClause = m_sUnverifiedQuery;
                        ipTableSel.SelectRows(ipQFilter, esriSelectionResultEnum.esriSelectionResultNew, false);
                        ipTableSel.SelectionChanged();
                    }
                }
            }
        }

        private bool LayerLoaded(string sName)
        {
            return m_ipDictLoadedFCNames.ContainsKey(sName);
        }
    }
}
