/*
 * Lets an editor link point features on the focus map into master/slave relationships and groups
 * them under one tree node. The three context-menu commands each run inside an edit session. Batch
 * creation works in two passes. The first pass scans point features from layer selections, or from
 * features that lie within the visible extent, and sorts out clear masters with their slave
 * candidates from ambiguous cases. The second pass records the relationships, adds each master to
 * the tree and reports the result. Single creation takes the map selection, settles on one master
 * (asking the user when several qualify) and hands off to AddSelectedtoMaster. Both paths wrap
 * tree changes in Tree.BeginUpdate/EndUpdate and refresh the node's count label afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Security;
using Microsoft.Win32;
using System.IO;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.OutputUI;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Output;

using Infragistics.Win.UltraWinTree;
using Editor = ESRI.ArcGIS.Editor;
using ESRI.Production.Engine;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.DataSourcesOleDB;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop;
using ESRI.Production.Nautical.Common.ArcObjectsSpace;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Reviewer.Public.Engine;
using ESRI.Reviewer.Public.Desktop;

namespace ESRI.Production.Nautical
{
    public class MasterSlaveGroupNode : RelationshipTreeNode
    {
        /// <summary>
        /// Buoy features carry periodic start and end fields under these names. Batch creation
        /// pairs a buoy only with slaves whose values in both fields match the buoy's own, compared
        /// as strings.
        /// </summary>
        protected const string c_sPeriodicDateEndField = "PEREND";
        protected const string c_sPeriodicDateStartField = "PERSTA";
        /// <summary>
        /// Feature class name that turns on the periodic field check and the conflicting-buoy
        /// message during batch creation.
        /// </summary>
        protected const string c_sBuoyFCName = "BuoyP";
        /// <summary>
        /// The node is built with an empty key and shows the plain label until UpdateText adds a
        /// count. It starts expanded so its master nodes are visible straight away.
        /// </summary>
        public MasterSlaveGroupNode(IApplication ipApplication) : base(ipApplication, "")
        {
            this.Text = Properties.Resources.MasterSlaveLabel;
            this.Expanded = true;
        }
        public void UpdateText()
        {
            // Produces the label followed by the result of GetNodeCount(false) in parentheses, so
            // a result of 3 gives the label then "(3)". It is called after every create command to
            // refresh the count.
            this.Text = string.Format("{0}({1})", Properties.Resources.MasterSlaveLabel, this.GetNodeCount(false));
        }
        /// <summary>
        /// Builds the context menu for a Master/Slave group node based on the edit state
        /// </summary>
        /// <param name="pNodeContextMenu">The context menu to fill</param>
        public override void BuildContextMenu(ContextMenu pNodeContextMenu)
        {
            // The menu is rebuilt on every call. All three items are always added but are enabled
            // only while IsEditing is true, so outside an edit session they still appear, greyed
            // out.
            try
            {
                // The same ContextMenu object is passed in each time, so earlier items must be
                // cleared or they would pile up.
                pNodeContextMenu.MenuItems.Clear();

                EventHandler menuClickEvent = new EventHandler(MasterSlave_BatchCreateBySelection);
                pNodeContextMenu.MenuItems.Add(Properties.Resources.BatchCreateSelectedFeatures, menuClickEvent).Enabled = this.IsEditing;

                menuClickEvent = new EventHandler(MasterSlave_BatchCreateByExtent);
                pNodeContextMenu.MenuItems.Add(Properties.Resources.BatchCreateCurrentExtent, menuClickEvent).Enabled = this.IsEditing;

                menuClickEvent = new EventHandler(MasterSlave_Create);
                pNodeContextMenu.MenuItems.Add(Properties.Resources.Create, menuClickEvent).Enabled = this.IsEditing;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, ex);
            }
        }
        private void MasterSlave_BatchCreateBySelection(object sender, EventArgs e)
        {
            // Each handler passes its work method and an operation label to MakeInEditSession, so
            // the work runs inside an edit operation under that label.
            this.MakeInEditSession(new Action(this.BatchCreateMasterSlaveBySelection), Properties.Resources.BatchCreateMasterSlaveOperation, true);
        }
        private void MasterSlave_BatchCreateByExtent(object sender, EventArgs e)
        {
            this.MakeInEditSession(new Action(this.BatchCreateMasterSlaveWithinExtent), Properties.Resources.BatchCreateMasterSlaveOperation, true);
        }
        private void MasterSlave_Create(object sender, EventArgs e)
        {
            this.MakeInEditSession(new Action(this.CreateMasterSlave), Properties.Resources.CreateMasterSlaveOperation, true);
        }

        /// <summary>
        /// Gets the selected list of features from all layers in current map
        /// </summary>
        /// <returns></returns>
        IEnumerable<ISelectionSet> GetSelectionSet()
        {
            // A lazy iterator that yields only non-empty selection sets, one per layer. Every
            // enumeration walks the layers again and reads their current selections.
            foreach (IFeatureLayer oFeatureLayer in CartoUtility.GetLayers<IGeoFeatureLayer>(this.MxDocument.FocusMap))
            {
                if (oFeatureLayer != null)
                {
                    ISelectionSet oSelectionSet = (oFeatureLayer as IFeatureSelection).SelectionSet;
                    if (oSelectionSet != null && oSelectionSet.Count > 0)
                        yield return oSelectionSet;
                }
            }
        }

        /// <summary>
        /// Also lazy: each enumeration re-runs a spatial query against every layer's feature class.
        /// It therefore ignores what the user has selected and picks up features that lie wholly
        /// inside the visible map extent.
        /// </summary>
        IEnumerable<ISelectionSet> GetSelectionSetWithinExtent()
        {
            var oExtent = (this.MxDocument.FocusMap as IActiveView).Extent;
            // An empty extent yields nothing, and BatchCreateMasterSlave then shows its
            // no-features message.
            if (oExtent.IsEmpty)
                yield break;

            // One filter object is reused across layers. Only its where clause changes per layer,
            // while the spatial part stays fixed to the view extent.
            var oQueryFilter = new SpatialFilterClass
            {
                SpatialRel = esriSpatialRelEnum.esriSpatialRelContains,
                Geometry = oExtent
            };
            foreach (IGeoFeatureLayer oFeatureLayer in CartoUtility.GetLayers<IGeoFeatureLayer>(this.MxDocument.FocusMap))
            {
                var oLayerDefinition = oFeatureLayer as IFeatureLayerDefinition;
                // The layer's definition expression becomes the where clause, so features hidden
                // by a layer definition are not picked up.
                oQueryFilter.WhereClause = oLayerDefinition.DefinitionExpression;
                // Features that satisfy both the layer definition and the contains test come back
                // as a selection set. Sets with no features are dropped below.
                var oSelectionSet = (oFeatureLayer as IFeatureLayer).FeatureClass.Select(oQueryFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
                if (oSelectionSet != null && oSelectionSet.Count > 0)
                    yield return oSelectionSet;
            }
        }
        //call this function to Batchcreate masterslave relationship by current extent
        private void BatchCreateMasterSlaveWithinExtent()
        {
            BatchCreateMasterSlave(this.GetSelectionSetWithinExtent());
        }
        //Call this function to BatchCreate masterslave relationship by selection
        private void BatchCreateMasterSlaveBySelection()
        {
            BatchCreateMasterSlave(this.GetSelectionSet());
        }
        /// <summary>
        /// The first pass walks every point feature that can be a master or is a light. It either
        /// collects the potential slaves for a later relationship or marks the feature as ambiguous
        /// in noMasters. The second pass writes the collected relationships and adds those masters
        /// to the tree. The finally block always reports the counts, offers to browse the ambiguous
        /// features and closes the tree update.
        /// </summary>
        private void BatchCreateMasterSlave(IEnumerable<ISelectionSet> oSelectionSets)
        {
            // Nothing happens unless the configured product workspace is the one currently being
            // edited.
            if (ProductConfig.Workspace != EditorWrapper.EditWorkspace)
                return;
            NativeWindow nativewindow2 = NativeWindow.FromHandle(base.Handle);
            // Count() fully enumerates the sequence. The sequence is enumerated again in
            // GetAllSelectedFeatures and in the main loop, so with the extent source the spatial
            // queries run three times.
            if (oSelectionSets.Count() == 0)
            {
                MessageBox.Show(nativewindow2, Properties.Resources.NoFeaturesMessage, Properties.Resources.RelationshipManagerCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The progress dialog is only started in the second pass. Its Stop call in finally
            // also runs when the method returns early.
            IProgress iprogress = new ProgressBarDialog(Application);
            // noSlaves receives each master that received slave candidates. noMasters receives
            // features, and master-capable slaves, that could not be resolved automatically; the
            // final message offers to browse them.
            ISet noSlaves = new SetClass();
            ISet noMasters = new SetClass();
            // Counts masters written to the tree, not individual relationships. The finally block
            // uses it to pick the summary message.
            int createdCount = 0;
            try
            {
                iprogress.Caption = Properties.Resources.RelationshipManagerProgressbarCaption;
                iprogress.Description = Properties.Resources.RelationshipManagerProgressbarDescription;
                iprogress.IsCancelEnabled = true;
                Cursor.Current = Cursors.WaitCursor;
                // Paired with the EndUpdate in finally, which runs only if the tree is still
                // updating.
                this.Tree.BeginUpdate();
                // Holds identity (class name and UID) of every feature already settled as an
                // ambiguous master. A feature found here is skipped as a candidate. Meeting it as
                // another feature's potential slave also sends that feature to the ambiguous list.
                List<IFeatureInfo> lst = new List<IFeatureInfo>();
                // Maps each clear master to its collected potential slaves. This is only applied
                // in the second pass, so nothing is written while the first pass is still
                // classifying.
                IDictionary<IFeature, ISet> foundMasters = new Dictionary<IFeature, ISet>();
                // Used so that a coincident feature of the same class counts as a slave only when
                // it is part of the input itself.
                ISet selectedFeatureSet = GetAllSelectedFeatures(oSelectionSets);
                foreach (ISelectionSet oSelectionSet in oSelectionSets)
                {
                    ICursor oCursor;
                    // A non-recycling cursor returns a separate feature object per row. The
                    // features are kept in sets and used as dictionary keys after the cursor moves
                    // on.
                    oSelectionSet.Search(null, false, out oCursor);
                    IFeatureCursor oFeatureCursor = oCursor as IFeatureCursor;
                    if (oFeatureCursor == null) continue;
                    IFeature pFeat;
                    while ((pFeat = oFeatureCursor.NextFeature()) != null)
                    {
                        // Only point features are considered as masters. Features of other
                        // geometry can still show up as slaves through AvailableSlaves.
                        if ((pFeat.Shape is IPoint))
                        {
                            IFeatureInfo info = Feature_GetFeatureInfo(pFeat, ProductConfig);
                            // A null info means the feature lacks the common UID field, so it is
                            // skipped.
                            if ((info != null) && !ListContainsFeatureInfo(lst, info))
                            {
                                bool bIsLight = Feature_IsLight(pFeat, ProductConfig);
                                // Lights take part even when their class and subtype cannot be a
                                // master. Their handling differs when a master-capable slave is
                                // met.
                                if (Feature_CanBeMaster(pFeat, ProductConfig) || bIsLight)
                                {
                                    // The master/slave manager supplies the candidate slaves for
                                    // this feature. The set is reset so Next starts from its first
                                    // member.
                                    ISet oPotentialSlaves = ProductConfig.MasterSlaveManager.AvailableSlaves(info.FeatureClassName, info.FeatureId);
                                    oPotentialSlaves.Reset();
                                    IFeature nextSlave;
                                    ISet posblSlaves = new SetClass();
                                    bool bIsBuoy = (info.FeatureClassName == c_sBuoyFCName);
                                    string sPerStart = "";
                                    string sPerEnd = "";
                                    string sNextStart, sNextEnd;
                                    int fEnd = -1, fSta = -1;
                                    // A buoy without both periodic fields, or with either value
                                    // empty, is skipped entirely. The continue moves on to the
                                    // next cursor feature, not the next slave.
                                    if (bIsBuoy)
                                    {
                                        fEnd = pFeat.Fields.FindField(c_sPeriodicDateEndField);
                                        fSta = pFeat.Fields.FindField(c_sPeriodicDateStartField);
                                        if (fEnd < 0 || fSta < 0)
                                        {
                                            continue;
                                        }
                                        sPerStart = Convert.ToString(pFeat.get_Value(fSta));
                                        sPerEnd = Convert.ToString(pFeat.get_Value(fEnd));
                                        if (sPerStart == "" || (sPerEnd == ""))
                                        {
                                            continue;
                                        }
                                    }
                                    // bMstradded is true once the feature is settled as ambiguous
                                    // and ends the slave loop. bPosblSlvsFnd is true when at least
                                    // one ordinary slave was collected and no ambiguity has been
                                    // found yet.
                                    bool bPosblSlvsFnd = false;
                                    bool bMstradded = false;
                                    while (((nextSlave = oPotentialSlaves.Next() as IFeature) != null) &&
                                        (bMstradded == false))
                                    {
                                        IFeatureInfo infoNextSlave = Feature_GetFeatureInfo(nextSlave, ProductConfig);
                                        // A candidate is skipped when it is the feature itself
                                        // (same class and UID). It is also skipped when it is a
                                        // same-class feature with the identical extent that is not
                                        // in the input. For example, of two stacked buoys with
                                        // only one selected, the unselected one is ignored.
                                        if ((info.FeatureClassName == infoNextSlave.FeatureClassName)
                                            && ((info.FeatureId == infoNextSlave.FeatureId)
                                            || (CoincidentFeatures(pFeat, nextSlave) && !selectedFeatureSet.Find(nextSlave))))
                                            continue;
                                        // Buoy slaves must carry the same non-empty start and end
                                        // strings as the buoy. For example, master start A and end
                                        // B accepts a slave with A and B but rejects one with A
                                        // and C.
                                        if (bIsBuoy)
                                        {
                                            fEnd = nextSlave.Fields.FindField(c_sPeriodicDateEndField);
                                            fSta = nextSlave.Fields.FindField(c_sPeriodicDateStartField);
                                            if (fEnd < 0 || fSta < 0)
                                            {
                                                continue;
                                            }
                                            sNextStart = Convert.ToString(nextSlave.get_Value(fSta));
                                            sNextEnd = Convert.ToString(nextSlave.get_Value(fEnd));
                                            if ((sNextStart == "") || (sNextEnd == "")
                                                || (!(sNextStart == sPerStart)) || (!(sNextEnd == sPerEnd)))
                                            {
                                                continue;
                                            }
                                        }
                                        // The slave is itself an ambiguous master already, so this
                                        // feature becomes ambiguous too. Any slaves collected so
                                        // far are discarded because bPosblSlvsFnd is cleared.
                                        if (ListContainsFeatureInfo(lst, infoNextSlave))
                                        {
                                            bPosblSlvsFnd = false;
                                            bMstradded = true;
                                            break;
                                        }
                                        else if (Feature_CanBeMaster(nextSlave, ProductConfig))
                                        {
                                            // A light meeting a master-capable slave is marked
                                            // ambiguous only when the manager already records the
                                            // light as a master. Otherwise the flags are cleared
                                            // and the loop ends, so the light produces no
                                            // relationship and no report.
                                            if (bIsLight)
                                            {
                                                bPosblSlvsFnd = false;
                                                bMstradded = true;
                                                if (!ProductConfig.MasterSlaveManager.IsMasterFeature(info.FeatureClassName, info.FeatureId))
                                                {
                                                    bMstradded = false;
                                                    break;
                                                }
                                                continue;
                                            }
                                            // Two master-capable buoys cannot be resolved. The
                                            // error message names both by their primary display
                                            // field, and scanning goes on with the next slave.
                                            if (bIsBuoy && infoNextSlave.FeatureClassName.Equals(c_sBuoyFCName))
                                            {
                                                string sBuoyNmMstr = Properties.Resources.ConflictingBuoyMessage;
                                                sBuoyNmMstr += Convert.ToString(pFeat.get_Value(pFeat.Fields.FindField(ProductConfig.PrimaryDisplayField)));
                                                sBuoyNmMstr += ", ";
                                                sBuoyNmMstr += Convert.ToString(nextSlave.get_Value(nextSlave.Fields.FindField(ProductConfig.PrimaryDisplayField)));
                                                MessageBox.Show(nativewindow2, sBuoyNmMstr, Properties.Resources.RelationshipManagerCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                continue;
                                            }
                                            else
                                            {

                                                // Any other master-capable slave makes the pair
                                                // ambiguous. The slave goes into lst and noMasters
                                                // here, and the current feature goes into both after
                                                // the loop.
                                                bPosblSlvsFnd = false;
                                                bMstradded = true;
                                                lst.Add(Feature_GetFeatureInfo(nextSlave, ProductConfig));
                                                noMasters.Add(nextSlave);
                                            }
                                        }
                                        else if (bMstradded == false)
                                        {
                                            // A slave that cannot be a master is only collected.
                                            // It is written in the second pass, and only if the
                                            // feature never becomes ambiguous.
                                            posblSlaves.Add(nextSlave);
                                            bPosblSlvsFnd = true;
                                        }
                                    }
                                    if (bPosblSlvsFnd) //If possible slaves found
                                    {
                                        // Only features whose scan ended with collected slaves and
                                        // no ambiguity become automatic masters.
                                        noSlaves.Add(pFeat);
                                        foundMasters.Add(pFeat, posblSlaves);
                                    }
                                    if (bMstradded) //If Master added directly to the list
                                    {
                                        // Recording the feature in lst keeps it from being
                                        // processed again as a candidate. It also causes later
                                        // features that list it as a slave to become ambiguous.
                                        lst.Add(info);
                                        noMasters.Add(pFeat);
                                    }
                                }
                            }
                        }
                    }
                }
                // With neither automatic masters nor ambiguous features, the user gets a message.
                // The finally block then closes the tree update without a summary, because both
                // counts are zero.
                if ((foundMasters.Count == 0) && (lst.Count == 0))
                {
                    MessageBox.Show(nativewindow2, Properties.Resources.BatchMasterSlaveMessage, Properties.Resources.RelationshipManagerCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (foundMasters.Count > 0)
                {
                    // The progress range is the number of masters. Each master advances it by one,
                    // and a cancel makes DoSteps return false, which stops the loop after the
                    // current master.
                    iprogress.Start(foundMasters.Count);
                    foreach (KeyValuePair<IFeature, ISet> pair in foundMasters)
                    {
                        IFeature feat = pair.Key;
                        IFeatureInfo info = Feature_GetFeatureInfo(feat, ProductConfig);

                        ISet oPotentialSlaves = pair.Value;
                        oPotentialSlaves.Reset();
                        IFeature nextSlave;
                        while ((nextSlave = oPotentialSlaves.Next() as IFeature) != null)
                        {
                            IFeatureInfo infoNextSlave = Feature_GetFeatureInfo(nextSlave, ProductConfig);
                            // Guards against relating a feature to itself. A slave is skipped only
                            // when both its UID and its class name equal the master's.
                            if ((info.FeatureId != infoNextSlave.FeatureId) || (info.FeatureClassName != infoNextSlave.FeatureClassName))
                                ProductConfig.MasterSlaveManager.AddMasterSlaveRelationship(info.FeatureClassName, info.FeatureId, infoNextSlave.FeatureClassName, infoNextSlave.FeatureId);
                        }

                        // AddToMasterSlaveTree takes a set, so each master is wrapped in a
                        // one-member set together with its class name.
                        ISet rg = new SetClass();
                        rg.Add(feat);
                        ParentWorkspaceNode.AddToMasterSlaveTree(rg, info.FeatureClassName);
                        createdCount++;
                        if (!iprogress.DoSteps(1))
                            break;
                    }
                }
                // The finally block still runs after this return and shows the summary.
                return;
            }
            catch (Exception exception2)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, exception2);
                return;
            }
            finally
            {
                // The summary is singular for one master, plural for more and empty for none. For
                // example, 4 written masters format the plural message with 4.
                iprogress.Stop();
                Cursor.Current = Cursors.Default;
                string sMssgFnlNotAmbgs = (createdCount == 1 ? string.Format(Properties.Resources.RelationshipManagerSingleMasterSlaveCreated, createdCount) :
                                                    (createdCount > 1 ? string.Format(Properties.Resources.RelationshipManagerManyMasterSlaveCreated, createdCount) : string.Empty));
                // The plain summary is shown only when nothing was ambiguous. Otherwise one Yes/No
                // box combines the summary with the ambiguous count, and Yes opens those features
                // in the browser. With no masters created, the box starts with an empty line.
                if (createdCount > 0 && noMasters.Count == 0)
                {
                    MessageBox.Show(sMssgFnlNotAmbgs, Properties.Resources.RelationshipManagerBatchCreate);
                }
                else if (noMasters.Count > 0)
                {
                    string sMsgNotCrtdAmbgs = (noMasters.Count == 1 ? string.Format(Properties.Resources.RelationshipManagerSingleMasterSlavesAmbiguous, noMasters.Count) :
                                                                       string.Format(Properties.Resources.RelationshipManagerManyMasterSlavesAmbiguous, noMasters.Count));
                    if (MessageBox.Show(string.Join(Environment.NewLine, new[] { sMssgFnlNotAmbgs, sMsgNotCrtdAmbgs }),
                          Properties.Resources.RelationshipManagerBatchCreate, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                        BrowseFeatures(noMasters);
                }
                // EndUpdate runs only if the tree is still updating, so an early exit before
                // BeginUpdate does not unbalance the call.
                if (this.Tree.IsUpdating)
                {
                    this.Tree.EndUpdate();
                }
                // Refreshes the count label whether or not anything was created.
                UpdateText();
            }
        }
        /// <summary>
        /// group the features of all selection sets
        /// </summary>
        /// <param name="oSelectionSets">Selection sets</param>
        /// <returns>ISet of features</returns>
        private ISet GetAllSelectedFeatures(IEnumerable<ISelectionSet> oSelectionSets)
        {
            // Flattens the input into one set that the batch loop uses for membership tests on
            // coincident features. Selection sets with non-feature cursors contribute nothing.
            ISet selectedFeatures = new SetClass();
            foreach (ISelectionSet oSelectionSet in oSelectionSets)
            {
                ICursor oCursor;
                oSelectionSet.Search(null, false, out oCursor);
                IFeatureCursor oFeatureCursor = oCursor as IFeatureCursor;
                if (oFeatureCursor == null) continue;
                IFeature pFeat;
                while ((pFeat = oFeatureCursor.NextFeature()) != null)
                {
                    selectedFeatures.Add(pFeat);
                }
            }
            return selectedFeatures;
        }
        /// <summary>
        /// Verify two features have identical extents
        /// </summary>
        /// <param name="pFeature1">First feature</param>
        /// <param name="pFeature2">Second feature</param>
        /// <returns>Boolean</returns>
        private bool CoincidentFeatures(IFeature pFeature1, IFeature pFeature2)
        {
            // Compares the two envelopes corner by corner with exact double equality and no
            // tolerance. For points the envelope collapses to the point, so 10.0 and 10.0000001
            // count as different.
            double dbl1XMin, dbl1YMin, dbl1XMax, dbl1YMax;
            pFeature1.Extent.QueryCoords(out dbl1XMin, out dbl1YMin, out dbl1XMax, out dbl1YMax);
            double dbl2XMin, dbl2YMin, dbl2XMax, dbl2YMax;
            pFeature2.Extent.QueryCoords(out dbl2XMin, out dbl2YMin, out dbl2XMax, out dbl2YMax);
            return (dbl1XMin == dbl2XMin) && (dbl1YMin == dbl2YMin) && (dbl1XMax == dbl2XMax) && (dbl1YMax == dbl2YMax);
        }

        /// <summary>
        /// Create Master/Slave (Handles when selection throws more than one master)
        /// </summary>
        private void CreateMasterSlave()
        {
            // Collects the master-capable and light features from the map selection and settles on
            // a single master. It then calls AddSelectedtoMaster, which links every other selected
            // feature as that master's slave. The finally block closes any tree update that was
            // started.
            if (ProductConfig.Workspace != EditorWrapper.EditWorkspace)
                return;

            IMap pMap = this.MxDocument.FocusMap;
            IFeature pFeature = null;
            string sOID = null;
            string sName = null;
            string sLayerName = null;
            IFeatureClass pClass = null;
            try
            {
                // An empty map leaves nothing to select, so the method exits before reading the
                // selection.
                if (pMap.LayerCount <= 0)
                {
                    return;
                }

                int nSubTypeCode;
                // Both tables are keyed by the display name built below. That name is also what
                // the selection dialog lists and returns, so equal names would collide.
                Hashtable masters = new Hashtable();
                Hashtable lights = new Hashtable();
                // The map's feature selection spans all layers, unlike the per-layer selection
                // sets used by batch creation.
                IEnumFeature ipEnumFeature = pMap.FeatureSelection as IEnumFeature;
                if (ipEnumFeature != null)
                {
                    while ((pFeature = ipEnumFeature.Next()) != null)
                    {
                        pClass = pFeature.Class as IFeatureClass;
                        // Selected features from other workspaces are ignored.
                        if (pClass != null && RelationManagerUtility.IsSameWorkspaceAsSelected(pClass as ITable, ProductConfig.Workspace))
                        {
                            sLayerName = RelationManagerUtility.FeatureClass_GetUnqualifiedDatasetName(pClass);
                            // The subtype code is read from the secondary display field. When the
                            // field is absent, the no-subtype constant is used, which leads to
                            // class-level rules in the manager and the class name in the label.
                            int fieldIndex = pFeature.Fields.FindField(ProductConfig.RelationshipConfig.SecondaryDisplayField);
                            if (fieldIndex < 0)
                            {
                                nSubTypeCode = c_intNoSubtypeCode;
                            }
                            else
                            {
                                nSubTypeCode = (int)pFeature.get_Value(fieldIndex);
                            }
                            bool bIsLight = ProductConfig.MasterSlaveManager.IsLightFeature(sLayerName, nSubTypeCode);
                            if (ProductConfig.MasterSlaveManager.CanBeMaster(sLayerName, nSubTypeCode) || bIsLight)
                            {
                                fieldIndex = pFeature.Fields.FindField(ProductConfig.ProdConfig.GetCommonField(c_sUIDFieldName));
                                sOID = System.Convert.ToString(pFeature.get_Value(fieldIndex));
                                sName = System.Convert.ToString(pFeature.get_Value(pFeature.Fields.FindField(ProductConfig.PrimaryDisplayField)));
                                // The label is the primary display value followed by a shortened
                                // class or subtype name in braces, e.g. a name followed by
                                // "{Subtype}". GetSecondaryFieldDisplayValue does the shortening
                                // to the configured length.
                                if (nSubTypeCode == c_intNoSubtypeCode)
                                {
                                    sName = sName + " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(sLayerName, ProductConfig.SecondaryFieldLength) + "}";
                                }
                                else
                                {
                                    ISubtypes ipSubtypes = (ISubtypes)pFeature.Table;
                                    sName = sName + " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(ipSubtypes.get_SubtypeName(nSubTypeCode), ProductConfig.SecondaryFieldLength) + "}";
                                }
                                IFeatureInfo fInfo = new FeatureInfo(sOID, sLayerName, pFeature.OID);
                                // Lights that are already slaves are left out. Master-capable
                                // features are kept whatever their current role.
                                if (bIsLight)
                                {
                                    if (!ProductConfig.MasterSlaveManager.IsSlaveFeature(sLayerName, sOID))
                                    {
                                        lights.Add(sName, fInfo);
                                    }
                                }
                                else
                                {
                                    masters.Add(sName, fInfo);
                                }
                            }
                        }
                    }
                }
                // Lights are offered only when no master-capable feature is selected, so a
                // selection with both always picks from the masters.
                if (masters.Count == 0)
                {
                    masters = lights;
                }
                if (masters.Count > 0)
                {
                    IFeatureInfo infoChoice;
                    // With several candidates the user picks one by label. Cancelling, or
                    // confirming without a choice, leaves infoChoice null and nothing is created.
                    if (masters.Count > 1)
                    {
                        ISelectMasterDialog oDialog = new SelectMasterDialog();
                        IDialog dlg = oDialog as IDialog;
                        oDialog.InitializeList(masters.Keys.GetEnumerator(), masters.Count);
                        dlg.DoModal(base.Handle.ToInt32());
                        if (dlg.WasCanceled || (oDialog.SelectedMaster == null))
                        {
                            infoChoice = null;
                        }
                        else
                        {
                            infoChoice = masters[oDialog.SelectedMaster] as IFeatureInfo;
                        }
                    }
                    else
                    {
                        // Exactly one entry: the enumerator is moved onto its only key to look up
                        // that master.
                        IEnumerator ie = masters.Keys.GetEnumerator();
                        ie.Reset();
                        ie.MoveNext();
                        infoChoice = masters[ie.Current] as IFeatureInfo;
                    }
                    if (infoChoice != null)
                    {
                        // The tree update started after linking is closed by the finally block.
                        this.AddSelectedtoMaster(true, infoChoice);
                        this.Tree.BeginUpdate();
                        UpdateText();
                    }
                }
                else
                    System.Windows.Forms.MessageBox.Show(System.Windows.Forms.NativeWindow.FromHandle(base.Handle), Properties.Resources.NoMastersMessage, Properties.Resources.RelationshipManagerCommandCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, ex);
                return;
            }
            finally
            {
                if (this.Tree.IsUpdating)
                {
                    this.Tree.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Addition of selected features to a Master/Slave Tree Node
        /// </summary>
        /// <param name="bIsNew">Is addition being made to a newly created or a preexisting node</param>
        /// <param name="oFeatureInfo">Feature info of the master</param>
        public void AddSelectedtoMaster(bool bIsNew, IFeatureInfo oFeatureInfo)
        {
            // Checks every selected feature from the configured workspace other than the master
            // and either links it or lists it in a failure or non-slave report. The manager may
            // swap the master with the new member, in which case oFeatureInfo and the master
            // feature are replaced. The master is added to the tree only if at least one feature
            // was processed.
            try
            {
                IFeature feature = null;
                string sFID;
                string sLayerName;
                string sFailureList = "";
                string sNonSlaveList = "";
                bool bIsEmpty = true;
                bool bInValidFIDs = false;
                IFeatureClass pClass = null;
                //get the feature from oFeatureInfo
                IFeature ipMasterFeature = RelationManagerUtility.FeatureInfo_GetFeature(oFeatureInfo, ProductConfig);

                IMap pMap = this.MxDocument.FocusMap;
                // An empty map means there is no selection to process.
                if (pMap.LayerCount <= 0)
                {
                    return;
                }


                string sFieldToCheck;
                int nSubTypeCode;
                int nFieldIndex;

                // check whether the master feature has point geometry
                bool bcheckPoint = false;
                IRelationalOperator pMasterRelatnlOperator;
                // The master's shape serves as a relational operator only for the point-to-point
                // disjoint test below.
                pMasterRelatnlOperator = ipMasterFeature.Shape as IRelationalOperator;


                // The disjoint test applies only when both the master and the candidate are
                // points. Other geometry combinations skip it.
                if (ipMasterFeature.Shape.GeometryType == esriGeometryType.esriGeometryPoint)
                {
                    bcheckPoint = true;
                }

                IEnumFeature ipEnumFeature = pMap.FeatureSelection as IEnumFeature;
                if (ipEnumFeature != null)
                {
                    while ((feature = ipEnumFeature.Next()) != null)
                    {
                        pClass = feature.Class as IFeatureClass;
                        if (pClass != null && RelationManagerUtility.IsSameWorkspaceAsSelected(pClass as ITable, ProductConfig.Workspace))
                        {
                            sLayerName = RelationManagerUtility.FeatureClass_GetUnqualifiedDatasetName(pClass);

                            // A feature without the primary display field cannot be labelled. It
                            // is skipped and triggers a single warning after the loop.
                            if (feature.Fields.FindField(ProductConfig.RelationshipConfig.PrimaryDisplayField) < 0)
                            {
                                bInValidFIDs = true;
                                continue;
                            }

                            // The UID is read through the common UID field and compared as a
                            // string. Only the UID is compared, not the class, when deciding that
                            // a feature is the master itself.
                            sFID = System.Convert.ToString(feature.get_Value(feature.Fields.FindField(ProductConfig.ProdConfig.GetCommonField(c_sUIDFieldName))));
                            if (sFID == oFeatureInfo.FeatureId)
                            {
                                continue;
                            }
                            // A feature that is already a slave elsewhere is not reassigned. Its
                            // entry in the report is a new line with the layer, the shortened
                            // subtype name if any, and the primary value in parentheses.
                            if (ProductConfig.MasterSlaveManager.IsSlaveFeature(sLayerName, sFID))
                            {
                                sFieldToCheck = ProductConfig.RelationshipConfig.SecondaryDisplayField;
                                ISubtypes ipSubtypes = (ISubtypes)feature.Table;
                                int fieldLength = ProductConfig.RelationshipConfig.SecondaryFieldLength;
                                nFieldIndex = feature.Fields.FindField(sFieldToCheck);
                                if (nFieldIndex < 0)
                                {
                                    sFailureList = sFailureList + "\r\n" + sLayerName;
                                }
                                else
                                {
                                    sFailureList = sFailureList + "\r\n" + sLayerName + " " + RelationManagerUtility.GetSecondaryFieldDisplayValue(ipSubtypes.get_SubtypeName((int)feature.get_Value(nFieldIndex)), fieldLength);
                                }
                                sFieldToCheck = ProductConfig.RelationshipConfig.PrimaryDisplayField;
                                sFailureList = sFailureList + " (" + System.Convert.ToString(feature.get_Value(feature.Fields.FindField(sFieldToCheck))) + ")";
                                continue;
                            }

                            sFieldToCheck = ProductConfig.RelationshipConfig.SecondaryDisplayField;
                            nFieldIndex = feature.Fields.FindField(sFieldToCheck);
                            if (nFieldIndex < 0)
                            {
                                nSubTypeCode = c_intNoSubtypeCode;
                            }
                            else
                            {
                                nSubTypeCode = (int)feature.get_Value(nFieldIndex);
                            }

                            // A class and subtype the manager does not allow as a slave goes to
                            // the non-slave report, in the same format as the failure report.
                            if (!ProductConfig.MasterSlaveManager.CanBeSlave(sLayerName, nSubTypeCode))
                            {
                                sFieldToCheck = ProductConfig.RelationshipConfig.SecondaryDisplayField;
                                ISubtypes ipSubtypes = (ISubtypes)feature.Table;
                                int fieldLength = ProductConfig.SecondaryFieldLength;
                                nFieldIndex = feature.Fields.FindField(sFieldToCheck);
                                if (nFieldIndex < 0)
                                {
                                    sNonSlaveList = sNonSlaveList + "\r\n" + sLayerName;
                                }
                                else
                                {
                                    sNonSlaveList = sNonSlaveList + "\r\n" + sLayerName + " " + RelationManagerUtility.GetSecondaryFieldDisplayValue(ipSubtypes.get_SubtypeName((int)feature.get_Value(nFieldIndex)), fieldLength);
                                }
                                sFieldToCheck = ProductConfig.RelationshipConfig.PrimaryDisplayField;
                                sNonSlaveList = sNonSlaveList + " (" + System.Convert.ToString(feature.get_Value(feature.Fields.FindField(sFieldToCheck))) + ")";
                                continue;
                            }

                            // a point slave is not added to a point master it is disjoint from
                            if (bcheckPoint && feature.Shape.GeometryType == esriGeometryType.esriGeometryPoint
                                && pMasterRelatnlOperator.Disjoint(feature.Shape))
                            {
                                sFieldToCheck = ProductConfig.RelationshipConfig.SecondaryDisplayField;
                                ISubtypes ipSubtypes = (ISubtypes)feature.Table;
                                int fieldLength = ProductConfig.RelationshipConfig.SecondaryFieldLength;
                                nFieldIndex = feature.Fields.FindField(sFieldToCheck);
                                if (nFieldIndex < 0)
                                {
                                    sNonSlaveList = sNonSlaveList + "\r\n" + sLayerName;
                                }
                                else
                                {
                                    sNonSlaveList = sNonSlaveList + "\r\n" + sLayerName + " " + RelationManagerUtility.GetSecondaryFieldDisplayValue(ipSubtypes.get_SubtypeName((int)feature.get_Value(nFieldIndex)), fieldLength);
                                }
                                sFieldToCheck = ProductConfig.RelationshipConfig.PrimaryDisplayField;
                                sNonSlaveList = sNonSlaveList + " (" + System.Convert.ToString(feature.get_Value(feature.Fields.FindField(sFieldToCheck))) + ")";
                                continue;
                            }

                            // When the manager asks for a swap, the new feature becomes the
                            // master. The caller's oFeatureInfo is changed in place, and
                            // ipMasterFeature is switched so the tree insert uses the new master.
                            if (ProductConfig.MasterSlaveManager.NeedToSwapMasters(oFeatureInfo.FeatureClassName, oFeatureInfo.FeatureId, sLayerName, sFID))
                            {
                                ProductConfig.MasterSlaveManager.SwapMasters(oFeatureInfo.FeatureClassName, oFeatureInfo.FeatureId, sLayerName, sFID);
                                //If feature added is the selected master in the tree node
                                //then update the tree node text
                                ipMasterFeature = feature;
                                oFeatureInfo.FeatureClassName = sLayerName;
                                oFeatureInfo.FeatureId = sFID;
                                // When a master node under the group node already has the new
                                // master's UID, this node's Text is set to the new master's label.
                                // The caller's later UpdateText replaces it with the count label.
                                if (UltraTreeNodeUtility.ToEnumerable(this.ParentWorkspaceNode.MasterSlaveGroupNode.Nodes).OfType<MasterNode>().Any(mn => (mn.FeatureInfo.FeatureId == oFeatureInfo.FeatureId)))
                                {
                                    sFieldToCheck = ProductConfig.RelationshipConfig.PrimaryDisplayField;
                                    string sSelectedNodeString = System.Convert.ToString(ipMasterFeature.get_Value(ipMasterFeature.Fields.FindField(sFieldToCheck)));
                                    sFieldToCheck = ProductConfig.RelationshipConfig.SecondaryDisplayField;
                                    ISubtypes ipSubtypes = (ISubtypes)ipMasterFeature.Table;
                                    int fieldLength = ProductConfig.RelationshipConfig.SecondaryFieldLength;
                                    nFieldIndex = ipMasterFeature.Fields.FindField(sFieldToCheck);

                                    if (nFieldIndex < 0)
                                    {
                                        sSelectedNodeString = sSelectedNodeString + " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(sLayerName, fieldLength) + "}";
                                    }
                                    else
                                    {
                                        sSelectedNodeString = sSelectedNodeString + " {" + RelationManagerUtility.GetSecondaryFieldDisplayValue(ipSubtypes.get_SubtypeName((int)ipMasterFeature.get_Value(nFieldIndex)), fieldLength) + "}";
                                    }

                                    this.Text = sSelectedNodeString;
                                }
                            }
                            else
                            {
                                ProductConfig.MasterSlaveManager.AddMasterSlaveRelationship(oFeatureInfo.FeatureClassName, oFeatureInfo.FeatureId, sLayerName, sFID);
                            }
                            // Set after any link or swap, so the tree insert below happens only
                            // when at least one feature was processed.
                            bIsEmpty = false;
                        }
                    }
                }
                NativeWindow oNW = NativeWindow.FromHandle(base.Handle);
                // Both branches show the same illegal-features warning, whether the master is new
                // or not.
                if (bInValidFIDs)
                {
                    if (bIsNew)
                    {
                        MessageBox.Show(oNW, Properties.Resources.IllegalFeaturesMessage, Properties.Resources.RelationshipManagerCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        MessageBox.Show(oNW, Properties.Resources.IllegalFeaturesMessage, Properties.Resources.RelationshipManagerCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                // Each report goes out in a single message box, with one line per feature added
                // after the resource text.
                if (sFailureList != "")
                {
                    MessageBox.Show(oNW, Properties.Resources.AppendWarningMessage + sFailureList, Properties.Resources.RelationshipManagerCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (sNonSlaveList != "")
                {
                    MessageBox.Show(oNW, Properties.Resources.InvalidSlavesMessage + sNonSlaveList, Properties.Resources.RelationshipManagerCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // The master is added under the class name that is current after any swaps.
                if (!bIsEmpty)
                {
                    ISet set = new SetClass();
                    set.Reset();
                    set.Add(ipMasterFeature);
                    ParentWorkspaceNode.AddToMasterSlaveTree(set, oFeatureInfo.FeatureClassName);
                }
                else
                {
                    MessageBox.Show(oNW, Properties.Resources.NoSlavesMessage, Properties.Resources.RelationshipManagerCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, ex);
            }
        }

        #region Batch Create functions

        /// <summary>
        /// Derives the subtype code the same way CreateMasterSlave does and asks the manager
        /// whether that class and subtype can be a master.
        /// </summary>
        private bool Feature_CanBeMaster(IFeature pFeature, WorkspaceProductConfig ProductConfig)
        {
            int nSubTypeCode;
            string sLayerName = RelationManagerUtility.Feature_GetFeatureClassName(pFeature);
            int fieldIndex = pFeature.Fields.FindField(ProductConfig.RelationshipConfig.SecondaryDisplayField);
            if (fieldIndex < 0)
            {
                nSubTypeCode = c_intNoSubtypeCode;
            }
            else
            {
                nSubTypeCode = (int)pFeature.get_Value(fieldIndex);
            }
            return ProductConfig.MasterSlaveManager.CanBeMaster(sLayerName, nSubTypeCode);
        }

        /// <summary>
        /// Returns null when the feature lacks the common UID field. Batch creation relies on this
        /// to skip such features as candidates.
        /// </summary>
        private IFeatureInfo Feature_GetFeatureInfo(IFeature pFeature, WorkspaceProductConfig ProductConfig)
        {
            int nFieldIndex = pFeature.Fields.FindField(ProductConfig.ProdConfig.GetCommonField(c_sUIDFieldName));
            if (nFieldIndex == -1)
            {
                return null;
            }
            return new FeatureInfo(Convert.ToString(pFeature.get_Value(nFieldIndex)), RelationManagerUtility.Feature_GetFeatureClassName(pFeature), pFeature.OID);
        }

        /// <summary>
        /// Follows the same class and subtype lookup as Feature_CanBeMaster but asks whether the
        /// feature is a light.
        /// </summary>
        private bool Feature_IsLight(IFeature pFeature, WorkspaceProductConfig ProductConfig)
        {
            int nSubTypeCode;
            string sLayerName = RelationManagerUtility.Feature_GetFeatureClassName(pFeature);
            int fieldIndex = pFeature.Fields.FindField(ProductConfig.RelationshipConfig.SecondaryDisplayField);
            if (fieldIndex < 0)
            {
                nSubTypeCode = c_intNoSubtypeCode;
            }
            else
            {
                nSubTypeCode = (int)pFeature.get_Value(fieldIndex);
            }
            return ProductConfig.MasterSlaveManager.IsLightFeature(sLayerName, nSubTypeCode);
        }

        /// <summary>
        /// A linear scan matching both UID and class name. It runs once per candidate and per
        /// slave, so batch cost grows with the square of the number of settled features.
        /// </summary>
        private bool ListContainsFeatureInfo(List<IFeatureInfo> pList, IFeatureInfo pFeatureInfo)
        {
            bool isContains = false;
            for (int i = 0; i < pList.Count; i++)
            {
                IFeatureInfo tempFeatureInfo = pList[i];
                if ((pFeatureInfo.FeatureId == tempFeatureInfo.FeatureId) && (tempFeatureInfo.FeatureClassName == pFeatureInfo.FeatureClassName))
                {
                    isContains = true;
                    break;
                }
            }
            return isContains;
        }

        private void MakeSureMasterFCsAreLoadedInMap(IMap pMap)
        {
            try
            {
                UID ipUID = new UIDClass();
                ipUID.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";
                IEnumLayer ipLayers = pMap.get_Layers(ipUID, true);
                ipLayers.Reset();
                ILayer pTempLayer;
                Dictionary<string, int> pLayerHash = new Dictionary<string, int>();
                while ((pTempLayer = ipLayers.Next() as ILayer) != null)
                {
                    IFeatureLayer pFeatureLayer = pTempLayer as IFeatureLayer;
                    if (pFeatureLayer != null)
                    {
                        string sFCName = ((pFeatureLayer as IFeatureLayer).FeatureClass as IDataset).Name;
                        if (!pLayerHash.ContainsKey(sFCName))
                        {
                            pLayerHash.Add(sFCName, 0);
                        }
                    }
                }
                IStringArray ipFCNames = ProductConfig.MasterSlaveManager.GetMasterFeatureClassNames();
                for (int i = 0; i < ipFCNames.Count; i++)
                {
                    string sFCName = ipFCNames.get_Element(i);
                    IFeatureClass pFClass = ProductConfig.ProdWorkspace.OpenFeatureClass(sFCName);
                    if (pFClass != null)
                    {
                        string sNewName = (pFClass as IDataset).Name;
                        if (!pLayerHash.ContainsKey(sNewName))
                        {
                            IFeatureLayer pNewFeatureLayer = new FeatureLayerClass();
                            pNewFeatureLayer.FeatureClass = pFClass;
                            pNewFeatureLayer.Name = sFCName;
                            pMap.AddLayer(pNewFeatureLayer);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, ex);
            }
        }


        /// <summary>
        /// Function to invoke and load the mini browser taking as input a set of features
        /// </summary>
        /// <param name="pSet">Set of features</param>
        /// <returns>none</returns>
        private void BrowseFeatures(ISet pSet)
        {
            // A null set shows nothing and leaves the browser window untouched.
            if (pSet == null)
            {
                return;
            }

            // Reset is needed so Next starts from the first member, since the set's position may
            // have moved during batch creation.
            pSet.Reset();
            IFeature pFeature = null;
            IRevResultEnum pRevResultEnum = new RevResultEnumClass();
            string sCheckName = "";
            string sStatus = "";
            string sParameters = "";



            // All results share one specification with empty name, status and parameters, so in
            // the browser they differ only by feature.
            IRevResultSpecification pErrSpec = new RevResultSpecificationClass();
            pErrSpec.CheckName = sCheckName;
            pErrSpec.ErrorClass = reviewerErrorClass.reviewerCustomErr;
            pErrSpec.ErrorType = 999;
            pErrSpec.Parameters = sParameters;
            pErrSpec.RevStatus = sStatus;
            RevUtils pRevUtils = new RevUtilsClass();

            // Each result records a copy of the feature's shape and the feature itself as its
            // resource, then joins the enumeration handed to the browser.
            while ((pFeature = pSet.Next() as IFeature) != null)
            {
                int pOID = pFeature.OID;
                IFeatureClass pclass = pFeature.Class as IFeatureClass;
                IRevResult pRevResult = new RevResultClass();
                pRevResult.RevErrorSpecification = pErrSpec;

                IRevResource pRevResource = new RevResourceFeatureClass();
                pRevResource.Resource = pFeature;
                IRevResultHelper reviewerResultHelper = new RevResultHelperClass();
                reviewerResultHelper.AddFeatureResultProperties(pRevResult, pFeature.ShapeCopy, pRevResource);
                pRevResultEnum.Append(pRevResult);

            }

            IDockableWindowManager pDockWinMgr = this.Application as IDockableWindowManager;
            UID dockWinID = new UIDClass();
            string entryUID = "{081a2896-f784-421a-aa20-b504673ade03}";
            dockWinID.Value = entryUID;

            // The window is looked up by the UID set above and hidden first. Its user data then
            // gets the result list, and it is shown again only if it is not already visible.
            IDockableWindow dockWindow = pDockWinMgr.GetDockableWindow(dockWinID);
            dockWindow.Show(false);

            IReviewerMiniBrowserDialog miniBrowser = dockWindow.UserData as IReviewerMiniBrowserDialog;
            AppRef ipApp = this.Application as AppRef;
            miniBrowser.InitializeError(pRevResultEnum as IRevResultEnum, ipApp);
            if (!dockWindow.IsVisible())
                dockWindow.Show(true);


        }
        #endregion
    }
}
