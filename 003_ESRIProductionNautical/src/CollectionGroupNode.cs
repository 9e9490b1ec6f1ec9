/*
 * Provides the tree node that heads a workspace's collections group in the relationship manager
 * tree, with a context menu that creates a new collection from selected features. Choosing Create
 * runs CreateCollection inside an edit session. CreateCollection checks the editor's edit
 * selection for eligible features, asks the user for a collection type and creates the collection
 * through ProductConfig.CollectionsManager. It then hands the collection to
 * AddSelectedtoCollection, which fills it from the focus map's feature selection. That method
 * reports rejected and duplicate features in message boxes and adds new collections to the parent
 * workspace node's tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Infragistics.Win.UltraWinTree;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Editor;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Interop;
using ESRI.Production.Nautical.Engine.Interop;
using ESRI.Production.Nautical.MapPropertySheets;
using ESRI.Production.Nautical.Editor.IceEditor;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Summary description for CollectionGroupNode.
    /// </summary>
    public class CollectionGroupNode : RelationshipTreeNode
    {
        /// <summary>
        /// Features of the feature class with this unqualified name are never counted for a new
        /// collection, and AddSelectedtoCollection rejects them as illegal.
        /// </summary>
        protected const string c_sSoundingsFCName = "SoundingsP";

        /// <summary>
        /// Passes an empty string to the base node and then sets the visible text to the
        /// collections label; the node starts expanded.
        /// </summary>
        public CollectionGroupNode(IApplication ipApplication)
            : base(ipApplication, "")
        {
            this.Text = Resources.CollectionsLabel;
            this.Expanded = true;
        }

        public void UpdateText()
        {
            // The count comes from GetNodeCount(false), so with three counted nodes the text is
            // the label followed by "(3)". CreateCollection calls this on the workspace's group
            // node after it creates a non-spatial collection.
            this.Text = string.Format("{0}({1})", Resources.CollectionsLabel, this.GetNodeCount(false));
        }

        public override void BuildContextMenu(System.Windows.Forms.ContextMenu pNodeContextMenu)
        {
            try
            {
                // Clearing first leaves Create as the only item, whatever the menu held before.
                pNodeContextMenu.MenuItems.Clear();

                EventHandler createCollectionClickHandler = new
                    EventHandler(this.Collection_Create);

                // Create is always added, but it is enabled only while the node reports an active
                // edit session, because its handler runs the work through the editor.
                pNodeContextMenu.MenuItems.Add(Resources.Create,
                    createCollectionClickHandler).Enabled = this.IsEditing;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(Resources.RelationshipManagerProjectName, ex);
            }
        }

        private void Collection_Create(object sender, EventArgs e)
        {
            // Wraps CreateCollection in MakeInEditSession under the create-collection operation
            // name.
            this.MakeInEditSession(new System.Action(CreateCollection), Resources.CreateCollectionOperation, true);
        }
        /// <summary>
        /// The product workspace must be the one being edited and a collections manager must exist;
        /// otherwise the method returns without any message.
        /// </summary>
        public void CreateCollection()
        {
            //If current Editable feature is not Production nautical then return
            if (ProductConfig.Workspace != EditorWrapper.EditWorkspace)
            {
                return;
            }

            // The node's window handle parents every message box shown here.
            NativeWindow oWindow = NativeWindow.FromHandle(this.Handle);
            try
            {
                if (ProductConfig.CollectionsManager == null)
                {
                    return;
                }


                IFeature pInFeat;

                // using the old supported deprecated form, since this is the way the old 9.2 code works.
                int iNoFeaturesSelected = 0;

                // Counting uses the editor's edit selection, while AddSelectedtoCollection later
                // reads the focus map's feature selection; a change to either source has to
                // account for both.
                IEnumFeature pFeatEnum = EditorWrapper.Editor.EditSelection;
                if (pFeatEnum == null) return;
                // Reset moves the enumerator to its start so that Next returns the selected
                // features from the first one.
                pFeatEnum.Reset();
                string strUID, strFCName;
                bool bNotEmpty = false;
                while ((pInFeat = pFeatEnum.Next()) != null)
                {
                    // Records that at least one feature was selected, valid or not, so that the
                    // two empty cases below can be told apart.
                    bNotEmpty = true;
                    int iFIndex = pInFeat.Fields.FindField(ProductConfig.ProdConfig.GetCommonField(c_sUIDFieldName));

                    // If found update container and increment found counter
                    if (iFIndex != -1)
                    {
                        // Only features with the UID field reach this point; features without it
                        // are neither counted nor flagged.
                        strUID = Convert.ToString(pInFeat.get_Value(iFIndex));
                        strFCName = RelationManagerUtility.
                            FeatureClass_GetUnqualifiedDatasetName(pInFeat.Class as IFeatureClass);
                        // Soundings features and features that the master/slave manager reports as
                        // slaves are skipped, so a selection made up only of those counts as zero.
                        if (strFCName == c_sSoundingsFCName ||
                            ProductConfig.MasterSlaveManager.IsSlaveFeature(strFCName, strUID))
                        {
                            continue;
                        }
                        iNoFeaturesSelected++;
                    }
                }

                // Example: three selected features that are all soundings leave the count at 0
                // with bNotEmpty true, which gives the no-valid-features message. An empty
                // selection falls through to the no-features message below.
                if (iNoFeaturesSelected == 0 & bNotEmpty)
                {
                    MessageBox.Show(oWindow, Resources.NoValidFeaturesMessage,
                        Resources.RelationshipManagerCommandCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                else
                {
                    if (iNoFeaturesSelected == 0)
                    {
                        MessageBox.Show(oWindow, Resources.NoFeaturesMessage,
                            Resources.RelationshipManagerCommandCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;

                    }

                    //Show Collection Type dialog for new collection
                    ICollectionTypeDialog dialog = new CollectionTypeDialog() as ICollectionTypeDialog;
                    IDialog iDialog = dialog as IDialog;

                    // Shows the collection type dialog modally, parented to this node's handle.
                    iDialog.DoModal(Handle.ToInt32());
                    //Create the new Collection if user didnt cancel and did not select Spatial
                    if (iDialog.WasCanceled == false && dialog.CollectionType != pltsCollectionType.pltsUnk)
                    {
                        // A type is used only when the dialog was not canceled and returned
                        // something other than pltsUnk.
                        pltsCollectionType eCollectionType = dialog.CollectionType;

                        ICollection newCollection = ProductConfig.CollectionsManager.CreateCollection(eCollectionType);

                        // Passing true marks the collection as new, so AddSelectedtoCollection
                        // also inserts it into the collections tree.
                        this.AddSelectedtoCollection(newCollection, true);

                        // BeginUpdate comes after the add. The finally block ends the update only
                        // if the tree is still updating, and that also covers an exception thrown
                        // after this point.
                        this.Tree.BeginUpdate();

                        if (eCollectionType != pltsCollectionType.pltsSpatial)
                        {
                            // For any type other than spatial, the group node's text is refreshed
                            // with its new count.
                            this.ParentWorkspaceNode.CollectionGroupNode.UpdateText();
                        }
                    }
                }
                return;
            }
            catch (System.Exception e)
            {
                // Errors are reported through the shared handler rather than rethrown, so the
                // edit-session wrapper sees a normal return.
                ExceptionHandler.HandleException(Resources.RelationshipManagerProjectName, e);
                return;
            }
            finally
            {
                if (Tree.IsUpdating)
                {
                    this.Tree.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Returns true only if at least one feature was added to pCollection. It returns false for
        /// a null collection, a map without layers, no eligible features or an error. bIsNew
        /// decides whether the collection is also inserted into the tree.
        /// </summary>
        public bool AddSelectedtoCollection(ICollection pCollection, bool bIsNew)
        {
            NativeWindow oWindow = NativeWindow.FromHandle(this.Handle);
            try
            {
                if (pCollection == null) return false;
                bool bFeatureAdded = false;
                bool bIllegalFeatureAdded = false;
                int iFIndex = -1;
                // Collects one line for each selected feature already in the collection; the lines
                // are shown after the loop as an append warning.
                String strAppendableFeatures = "";

                IFeature pInFeat;
                String strUID, strFCName;
                IFeatureClass pFeatClass = null;

                // Try to get the map.
                IMap pMap = this.MxDocument.FocusMap;

                // Make sure there are layers.
                if (pMap.LayerCount <= 0) return false;

                // Try to figure out what the user had selected.
                IEnumFeature pFeatEnum = pMap.FeatureSelection as IEnumFeature;
                // If the focus map's selection is not an IEnumFeature, nothing is added, and the
                // no-valid-features check below decides whether a message appears.
                if (pFeatEnum != null)
                {
                    while ((pInFeat = pFeatEnum.Next()) != null)
                    {
                        pFeatClass = pInFeat.Class as IFeatureClass;
                        // Features outside the product workspace, or not in a feature class, are
                        // skipped silently without flagging the selection.
                        if (pFeatClass == null || (!RelationManagerUtility.IsSameWorkspaceAsSelected(pFeatClass as ITable, ProductConfig.Workspace))
                            ) continue;

                        strFCName = RelationManagerUtility.
                            FeatureClass_GetUnqualifiedDatasetName(pFeatClass);
                        // Soundings features are rejected and flagged, which triggers the
                        // illegal-features warning after the loop.
                        if (strFCName == c_sSoundingsFCName)
                        {
                            bIllegalFeatureAdded = true;
                            continue;
                        }

                        // throw error message if display field does not exist in feature
                        String strPrimaryDisplayField = ProductConfig.RelationshipConfig.PrimaryDisplayField;
                        iFIndex = pInFeat.Fields.FindField(strPrimaryDisplayField);
                        // A feature whose class lacks the primary display field is flagged and
                        // skipped.
                        if (iFIndex < 0)
                        {
                            bIllegalFeatureAdded = true;
                            continue;
                        }



                        // The UID is read through the common UID field name; together with the
                        // class name it identifies the feature inside the collection.
                        strUID = Convert.ToString(pInFeat.get_Value(pInFeat.Fields.FindField(ProductConfig.ProdConfig.GetCommonField(c_sUIDFieldName))));
                        // Slave features are skipped without being flagged.
                        if (ProductConfig.MasterSlaveManager.IsSlaveFeature(strFCName, strUID)) continue;

                        // A feature already in the collection is not added again. Instead, a line
                        // is appended to the warning list and the selection is flagged.
                        if (pCollection.FeatureExists(strFCName, strUID))
                        {

                            // for the error message, try to get the feature label, worthless without a UID
                            strPrimaryDisplayField = ProductConfig.RelationshipConfig.SecondaryDisplayField; ;
                            ISubtypes pSubtype = pInFeat.Table as ISubtypes;
                            int iLength = ProductConfig.RelationshipConfig.SecondaryFieldLength;

                            iFIndex = pInFeat.Fields.FindField(strPrimaryDisplayField);
                            if (iFIndex < 0)
                            {
                                strAppendableFeatures += "\r\n" + strFCName;
                            }
                            else
                            {
                                // The secondary display field holds a subtype code: it is cast to
                                // int, turned into a subtype name and formatted with
                                // SecondaryFieldLength. Example: class ClassA with display value X
                                // and primary display value 17 adds a line reading "ClassA X
                                // (17)".
                                string strDisplayValue = RelationManagerUtility.GetSecondaryFieldDisplayValue(pSubtype.get_SubtypeName((int)pInFeat.get_Value(iFIndex)), iLength);
                                strAppendableFeatures += "\r\n" + strFCName + " " + strDisplayValue;
                            }

                            strPrimaryDisplayField = ProductConfig.RelationshipConfig.PrimaryDisplayField;
                            strAppendableFeatures += " (" + Convert.ToString(pInFeat.get_Value(pInFeat.Fields.FindField(strPrimaryDisplayField))) + ")";
                            bIllegalFeatureAdded = true;
                            continue;
                        }


                        // Registers the feature in the collection by class name and UID.
                        pCollection.AddFeature(strFCName, strUID);
                        if (bFeatureAdded == false)
                            bFeatureAdded = true;
                    }
                }

                // At most one illegal-features warning is shown, however many features were
                // rejected.
                if (bIllegalFeatureAdded == true)
                {
                    if (bIsNew == true)
                    {
                        MessageBox.Show(oWindow, Resources.IllegalFeaturesMessage,
                            Resources.RelationshipManagerCommandCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        MessageBox.Show(oWindow, Resources.IllegalFeaturesMessage,
                            Resources.RelationshipManagerCommandCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }

                // Duplicate features are listed after the append warning text, one per line.
                if (strAppendableFeatures != "")
                {
                    MessageBox.Show(oWindow, Resources.AppendWarningMessage + strAppendableFeatures,
                        Resources.RelationshipManagerCommandCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                if (bFeatureAdded == true)
                {
                    if (bIsNew == true)
                    {
                        // The new collection is wrapped in a one-item enumeration because
                        // AddToCollectionsTree takes a set of collections; the first flag is true
                        // only for spatial collections.
                        IEnumCollection pEnumCollection = new EnumCollectionClass();
                        pEnumCollection.Add(pCollection);
                        if (pCollection.Type == pltsCollectionType.pltsSpatial)
                        {
                            ParentWorkspaceNode.AddToCollectionsTree(pEnumCollection, true, false, false);
                        }
                        else
                        {
                            ParentWorkspaceNode.AddToCollectionsTree(pEnumCollection, false, false, false);
                        }
                    }
                }
                else
                    if (!ParentWorkspaceNode.HasCopiedNodes())
                {
                    // When nothing was added, this message is suppressed if the workspace node
                    // reports copied nodes.
                    MessageBox.Show(oWindow, Resources.NoValidFeaturesMessage,
                        Resources.RelationshipManagerCommandCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                return bFeatureAdded;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(Resources.RelationshipManagerProjectName, ex);
            }

            // Reached only after an exception has been handled.
            return false;
        }
    }
}
