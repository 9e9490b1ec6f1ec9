/*
 * Builds and serves the tree node for one stored collection, keyed by CollectionName in the
 * product configuration's CollectionsManager. BuildContextMenu wires menu items to handlers that
 * zoom to the collection's features, load missing member layers, add the collection and its
 * members to the map selection, delete it, or copy and append members. Copy and append share state
 * on the parent WorkspaceNode: CopyCollection stores this node there, and
 * AppendSelectedtoCollection on a target consumes the stored master, collection or component node
 * and clears it. Each change to membership then rebuilds this collection's branch of the tree and
 * resets its verified flag.
 */
namespace ESRI.Production.Nautical
{
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geometry;
    using ESRI.Production.Engine;
    using ESRI.Production.Solution.Desktop;
    using ESRI.Production.Solution.Desktop.Interop;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinTree;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [ComVisible(false)]
    public class CollectionNode : FeatureRelationshipTreeNode
    {
        /// <summary>
        /// The base constructor keeps the display text and feature info. The collection type is
        /// kept so DeleteCollection can treat emergency collections differently.
        /// </summary>
        public CollectionNode(IApplication ipApplication, string sText, IFeatureInfo pFeatureInfo, pltsCollectionType eCollType) : base(ipApplication, sText, pFeatureInfo)
        {
            this.CollectionType = eCollType;
        }

        /// <summary>
        /// Rebuilds the menu from scratch each time, so item states reflect the current edit state
        /// and map. Load Layers appears only when some member layer is missing from the map.
        /// Selection and editing items appear only when every member layer is present.
        /// </summary>
        public override void BuildContextMenu(ContextMenu pNodeContextMenu)
        {
            try
            {
                EventHandler value;
                pNodeContextMenu.MenuItems.Clear();
                value = new EventHandler(this.ZoomTo);
                pNodeContextMenu.MenuItems.Add(Properties.Resources.ZoomTo, value);
                if (!this.AreChildLayersInMap())
                {
                    value = new EventHandler(this.AddLayerToMap);
                    pNodeContextMenu.MenuItems.Add(Properties.Resources.LoadLayers, value);
                }
                else
                {
                    value = new EventHandler(this.Collection_AddtoSelected);
                    pNodeContextMenu.MenuItems.Add(Properties.Resources.AddToSelected, value);
                    pNodeContextMenu.MenuItems.Add("-");
                    value = new EventHandler(this.Collection_Append);
                    // Append is enabled only while editing and when there is something to paste.
                    // For example, editing with 3 features selected enables it, editing with 0
                    // selected and nothing copied disables it, and not editing always disables it.
                    pNodeContextMenu.MenuItems.Add(Properties.Resources.Append, value).Enabled = this.IsEditing && ((base.MxDocument.FocusMap.SelectionCount > 0) || base.ParentWorkspaceNode.HasCopiedNodes());
                    value = new EventHandler(this.Collection_Copy);
                    pNodeContextMenu.MenuItems.Add(Properties.Resources.Copy, value).Enabled = this.IsEditing;
                    pNodeContextMenu.MenuItems.Add("-");
                    value = new EventHandler(this.Collection_Delete);
                    pNodeContextMenu.MenuItems.Add(Properties.Resources.DeleteRelationship, value).Enabled = this.IsEditing;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, exception);
            }
        }

        /// <summary>
        /// Returns false at the first member whose feature class is neither this node's own class
        /// nor loaded in the map. A collection with no member nodes returns true. Members of the
        /// node's own feature class are skipped, so they never count as missing.
        /// </summary>
        protected bool AreChildLayersInMap()
        {
            string str = "";
            foreach (UltraTreeNode child in base.Nodes)
            {
                CollectionMemberNode node = child as CollectionMemberNode;
                if (node != null)
                {
                    str = node.FeatureInfo.FeatureClassName;
                    if ((str != base.FeatureInfo.FeatureClassName) && !this.IsFCInMap(str))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the same membership test as AreChildLayersInMap, adding one layer for each missing
        /// member feature class. Two members of the same unloaded class can each add a layer,
        /// because IsFCInMap runs again before every add.
        /// </summary>
        private void AddLayerToMap(object sender, EventArgs e)
        {
            foreach (UltraTreeNode child in base.Nodes)
            {
                CollectionMemberNode node = child as CollectionMemberNode;
                if (node != null)
                {
                    string sFeatureClassName = node.FeatureInfo.FeatureClassName;
                    if ((sFeatureClassName != base.FeatureInfo.FeatureClassName) && !this.IsFCInMap(sFeatureClassName))
                    {
                        this.AddLayertoMap(sFeatureClassName);
                    }
                }
            }
        }

        private void Collection_Delete(object sender, EventArgs e)
        {
            base.MakeInEditSession(new Action(this.DeleteCollection), Properties.Resources.DeleteCollectionOperation, false);
        }

        /// <summary>
        /// Zooms only when this node is the selected tree node. A right-click on another node does
        /// nothing here.
        /// </summary>
        private void ZoomTo(object sender, EventArgs e)
        {
            if (base.Selected)
            {
                this.ZoomToFeature();
            }
        }

        private void Collection_AddtoSelected(object sender, EventArgs e)
        {
            this.SelectCollection();
        }

        private void Collection_Append(object sender, EventArgs e)
        {
            base.MakeInEditSession(new Action(this.AppendSelectedtoCollection), Properties.Resources.AppendToCollectionOperation, true);
        }

        private void Collection_Copy(object sender, EventArgs e)
        {
            this.CopyCollection();
        }

        /// <summary>
        /// Asks the manager for the collection's feature set and computes one extent for it in the
        /// focus map's spatial reference. If there is no manager, the collection is not found, or
        /// no extent comes back, the method returns without changing the view.
        /// </summary>
        public void ZoomToFeature()
        {
            IEnvelope ipEnvelope = null;
            try
            {
                ISet pFeatureList = null;
                if (base.ProductConfig.CollectionsManager != null)
                {
                    ICollection collection = base.ProductConfig.CollectionsManager.GetCollection(this.CollectionName);
                    if (collection == null)
                    {
                        return;
                    }
                    pFeatureList = collection.GetFeatures();
                    ipEnvelope = RelationManagerUtility.FeatureSet_GetExtent(base.MxDocument.FocusMap.SpatialReference, pFeatureList, true, base.ProductConfig);
                }
                if (ipEnvelope == null)
                {
                    return;
                }
                RelationManagerUtility.ZoomToExtent(base.MxDocument.ActiveView, ipEnvelope);
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, exception);
            }
        }

        /// <summary>
        /// Detaches the node and its children from the tree, updates the collection group's text
        /// unless this is an emergency collection, then deletes the stored collection by name. The
        /// workspace node is read into a local before Remove, and the later steps use that local.
        /// </summary>
        public void DeleteCollection()
        {
            try
            {
                WorkspaceNode parentWorkspaceNode = base.ParentWorkspaceNode;
                base.Nodes.Clear();
                base.Remove();
                // Emergency collections skip the group text refresh, so only the regular
                // collection group's label is updated.
                if (this.CollectionType != pltsCollectionType.pltsEmergencyCollectionType)
                {
                    parentWorkspaceNode.CollectionGroupNode.UpdateText();
                }
                parentWorkspaceNode.ProductConfig.CollectionsManager.DeleteCollection(this.CollectionName);
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, exception);
            }
        }

        /// <summary>
        /// Adds rows and features to the existing map selection and never clears it. First it
        /// selects this collection's rows in every loaded layer of the collections table. Then it
        /// walks the member nodes: a nested collection member gets its own NOID rows selected
        /// before its own SelectCollection is called, and any other member has its feature selected
        /// by the common UID field value.
        /// </summary>
        public void SelectCollection()
        {
            try
            {
                List<ITableSelection> tableSelections = RelationManagerUtility.TableName_GetTableLayers(base.MxDocument, base.ProductConfig.CollectionsTableName, base.ProductConfig.Workspace);
                if ((tableSelections != null) && (tableSelections.Count > 0))
                {
                    foreach (ITableSelection selection in tableSelections)
                    {
                        // The NOID value is the collection name with single quotes doubled. A name
                        // like A'B yields NOID = 'A''B'.
                        QueryFilter pFilter = new QueryFilterClass {
                            WhereClause = "NOID = '" + EscapeSqlValue(this.CollectionName) + "'"
                        };
                        selection.SelectRows(pFilter, esriSelectionResultEnum.esriSelectionResultAdd, true);
                    }
                }
                foreach (UltraTreeNode node in base.Nodes)
                {
                    CollectionMemberNode node2 = node as CollectionMemberNode;
                    if (node2 == null)
                    {
                        continue;
                    }
                    if (node2.FeatureInfo.FeatureClassName == base.ProductConfig.CollectionsTableName)
                    {
                        // Nested collections are selected only when the collections table has a
                        // loaded layer. Without one, such members are skipped entirely.
                        if ((tableSelections != null) && (tableSelections.Count > 0))
                        {
                            foreach (ITableSelection selection2 in tableSelections)
                            {
                                QueryFilter pFilter2 = new QueryFilterClass {
                                    WhereClause = "NOID = '" + EscapeSqlValue(node2.CollectionName) + "'"
                                };
                                selection2.SelectRows(pFilter2, esriSelectionResultEnum.esriSelectionResultAdd, true);
                            }
                            node2.SelectCollection();
                        }
                    }
                    else
                    {
                        List<IFeatureSelection> selection3 = RelationManagerUtility.FeatureClassName_GetFeatureSelection(base.MxDocument, node2.FeatureInfo.FeatureClassName, base.ProductConfig.Workspace);
                        if ((selection3 != null) && (selection3.Count != 0))
                        {
                            IQueryFilter filter = new QueryFilterClass();
                            // The UID field name comes from the product configuration's common
                            // fields, so the filter matches the member's FeatureId in whichever
                            // field that product uses.
                            filter.WhereClause = base.ProductConfig.ProdConfig.GetCommonField(c_sUIDFieldName) + " = '" + EscapeSqlValue(node2.FeatureInfo.FeatureId) + "'";
                            foreach (IFeatureSelection selection4 in selection3)
                            {
                                selection4.SelectFeatures(filter, esriSelectionResultEnum.esriSelectionResultAdd, false);
                            }
                            ((ISelectionEvents) base.MxDocument.FocusMap).SelectionChanged();
                            base.MxDocument.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeoSelection, null, null);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, exception);
            }
        }

        /// <summary>
        /// Runs as one edit operation and appends from up to four sources in fixed order: the map
        /// selection through the parent CollectionGroupNode, then the copied master, collection and
        /// component nodes. Each copied reference is cleared right after use, so one copy is pasted
        /// once. The finally block makes sure the tree is not left in update mode.
        /// </summary>
        public void AppendSelectedtoCollection()
        {
            try
            {
                ICollection collection1 = base.ProductConfig.CollectionsManager.GetCollection(this.CollectionName);
                // The group node reports whether it added anything. Only then is the collection
                // marked unverified.
                if (((base.Parent is CollectionGroupNode) && (base.Parent as CollectionGroupNode).AddSelectedtoCollection(collection1, false)))
                {
                    this.MarkCollectionUnverified();
                }
                if (base.ParentWorkspaceNode.m_pCopiedMasterNode != null)
                {
                    this.AppendMastertoCollection();
                    base.ParentWorkspaceNode.m_pCopiedMasterNode = null;
                }
                if (base.ParentWorkspaceNode.m_pCopiedCollectionNode != null)
                {
                    this.AppendCollectiontoCollection();
                    base.ParentWorkspaceNode.m_pCopiedCollectionNode = null;
                }
                if (base.ParentWorkspaceNode.m_pCopiedComponentNode != null)
                {
                    this.AppendFeaturetoCollection();
                    base.ParentWorkspaceNode.m_pCopiedComponentNode = null;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, exception);
            }
            finally
            {
                if (base.Tree.IsUpdating)
                {
                    base.Tree.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Adds the copied collection node's own feature (class name and id) as a member of this
        /// collection. It then refreshes this collection's tree branch by passing a one-item
        /// collection enumeration to the workspace node. Returns after BeginUpdate still pass
        /// through the finally, which ends the update.
        /// </summary>
        public void AppendCollectiontoCollection()
        {
            try
            {
                CollectionNode copyNode = base.ParentWorkspaceNode.m_pCopiedCollectionNode as CollectionNode;
                if ((copyNode == null) && (copyNode.ProductConfig == base.ProductConfig))
                {
                    return;
                }
                base.Tree.BeginUpdate();
                ICollection pCollection = base.ProductConfig.CollectionsManager.GetCollection(this.CollectionName);
                if (pCollection == null)
                {
                    return;
                }
                pCollection.AddFeature(copyNode.FeatureInfo.FeatureClassName, copyNode.FeatureInfo.FeatureId);
                IEnumCollection collections = new EnumCollectionClass();
                collections.Add(pCollection);
                base.ParentWorkspaceNode.AddToCollectionsTree(collections, false, false, false);
                this.MarkCollectionUnverified();
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, exception);
            }
            finally
            {
                if (base.Tree.IsUpdating)
                {
                    base.Tree.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Resets the verification flag after membership changes by writing 0 to the row and
        /// storing it. NIS and INIS products use the NIS_VERIFIED field, and others use VERIFIED. A
        /// missing row or field leaves the data unchanged.
        /// </summary>
        public void MarkCollectionUnverified()
        {
            IRow collectionRow = base.ProductConfig.CollectionsManager.GetCollectionRow(this.CollectionName);
            if (collectionRow == null)
            {
                return;
            }
            int index = collectionRow.Fields.FindField((base.ProductConfig.ProdConfig.Product == "NIS") || (base.ProductConfig.ProdConfig.Product == "INIS") ? "NIS_VERIFIED" : "VERIFIED");
            if (index < 0)
            {
                return;
            }
            collectionRow.set_Value(index, 0);
            collectionRow.Store();
        }

        /// <summary>
        /// Appends a copied component node as a member. If the collection already holds that class
        /// and id pair, a warning naming the node is shown and nothing is added. Otherwise the
        /// member is added, the tree branch rebuilt and the flag reset.
        /// </summary>
        public void AppendFeaturetoCollection()
        {
            try
            {
                CollectionMemberNode copyNode = base.ParentWorkspaceNode.m_pCopiedComponentNode as CollectionMemberNode;
                if (copyNode == null)
                {
                    return;
                }
                base.Tree.BeginUpdate();
                ICollection pCollection = base.ProductConfig.CollectionsManager.GetCollection(this.CollectionName);
                if (pCollection == null)
                {
                    return;
                }
                if (pCollection.FeatureExists(copyNode.FeatureInfo.FeatureClassName, copyNode.FeatureInfo.FeatureId))
                {
                    MessageBox.Show(NativeWindow.FromHandle(base.Handle), Properties.Resources.AppendWarningMessage + copyNode.Text, Properties.Resources.RelationshipManagerCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    pCollection.AddFeature(copyNode.FeatureInfo.FeatureClassName, copyNode.FeatureInfo.FeatureId);
                    IEnumCollection collections = new EnumCollectionClass();
                    collections.Add(pCollection);
                    // The tree refresh goes through the copied node's workspace node, whereas the
                    // other append methods use this node's workspace node.
                    copyNode.ParentWorkspaceNode.AddToCollectionsTree(collections, false, false, false);
                    this.MarkCollectionUnverified();
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, exception);
            }
            finally
            {
                if (base.Tree.IsUpdating)
                {
                    base.Tree.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Appends the copied master node's feature without a duplicate check. This method never
        /// calls BeginUpdate, but its finally still ends any update that is open.
        /// </summary>
        public void AppendMastertoCollection()
        {
            try
            {
                MasterNode copyNode = base.ParentWorkspaceNode.m_pCopiedMasterNode as MasterNode;
                if (copyNode == null)
                {
                    return;
                }
                ICollection pCollection = base.ProductConfig.CollectionsManager.GetCollection(this.CollectionName);
                if (pCollection == null)
                {
                    return;
                }
                pCollection.AddFeature(copyNode.FeatureInfo.FeatureClassName, copyNode.FeatureInfo.FeatureId);
                IEnumCollection collections = new EnumCollectionClass();
                collections.Add(pCollection);
                base.ParentWorkspaceNode.AddToCollectionsTree(collections, false, false, false);
                this.MarkCollectionUnverified();
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, exception);
            }
            finally
            {
                if (base.Tree.IsUpdating)
                {
                    base.Tree.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Records only a reference to this node on the workspace node. Nothing is read from the
        /// collection until another collection node's append consumes it.
        /// </summary>
        public void CopyCollection()
        {
            base.ParentWorkspaceNode.m_pCopiedCollectionNode = this;
        }

        /// <summary>
        /// Doubles single quotes so values can sit inside a quoted SQL literal. A null value stays
        /// null, and concatenating null produces an empty literal ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return (value == null) ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Disposes each child node and this node's Override appearance object before the base
        /// disposal runs.
        /// </summary>
        protected override void OnDispose()
        {
            for (int i = 0; i < base.Nodes.Count; i++)
            {
                base.Nodes[i].Dispose();
            }
            base.Override.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// This is the lookup key for CollectionsManager and the NOID value used in selection
        /// queries.
        /// </summary>
        public string CollectionName { get; set; }

        public pltsCollectionType CollectionType { get; set; }
    }
}
