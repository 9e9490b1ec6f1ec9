using System;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.DataProcessing;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using System.Runtime.InteropServices;



namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
    /// <summary>
    /// Compares parent to children and updates children to match parent, docuemnting changes with a review record.
    /// </summary>
    public class SyncSelectionSets : ISyncSelectionSets, ISyncChildrenToParents
    {
        private ISelectionSetSyncCriteriaCollection m_selectionSetSyncCriteriaCollection;
        private IParentFinder m_parentFinder;
        private IReviewerWriter m_reviewerWriter;
        private ITrackCancel m_trackCancel;
        private System.Resources.ResourceManager LocRM = new System.Resources.ResourceManager("ESRI.PLTS.Aeronautical.Engine.Foundation.FoundationEngine", System.Reflection.Assembly.GetExecutingAssembly());
        private const string mc_check = "Feature Sync";

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncSelectionSets"/> class.
        /// </summary>
        public SyncSelectionSets() : this(null, null, null, null)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncSelectionSets"/> class.
        /// </summary>
        /// <param name="trackCancel">The track cancel.</param>
        /// <param name="parentFinder">The parent finder.</param>
        /// <param name="selectionSetSyncCriteriaCollection">The selection set synchronization criteria collection.</param>
        /// <param name="reviewerWriter">The reviewer writer.</param>
        public SyncSelectionSets(ISelectionSetSyncCriteriaCollection selectionSetSyncCriteriaCollection, IParentFinder parentFinder, IReviewerWriter reviewerWriter, ITrackCancel trackCancel)
        {
            SelectionSetSyncCriteriaCollection = selectionSetSyncCriteriaCollection;
            ParentFinder = parentFinder;
            ReviewerWriter = reviewerWriter;
            m_trackCancel = trackCancel;
        }

        /// <summary>
        /// Gets or sets the selection set synchronization criteria collection.
        /// </summary>
        public ISelectionSetSyncCriteriaCollection SelectionSetSyncCriteriaCollection
        {
            get { return m_selectionSetSyncCriteriaCollection; }
            set {
                try
                {
                    m_selectionSetSyncCriteriaCollection = value;
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the track cancel interface.
        /// </summary>
        public ITrackCancel TrackCancel
        {
            get { return m_trackCancel; }
            set
            {
                try
                {
                    m_trackCancel = value;
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the parent finder.
        /// </summary>
        public IParentFinder ParentFinder
        {
            get { return m_parentFinder; }
            set {
                try
                {
                    m_parentFinder = value;
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the reviewer writer.
        /// </summary>
        public IReviewerWriter ReviewerWriter
        {
            get { return m_reviewerWriter; }
            set {
                try
                {
                    m_reviewerWriter = value;
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }
        }

        /// <summary>
        /// Compares parent to children and updates children to match parent, docuemnting changes with a review record.
        /// </summary>
        /// <returns></returns>
        public pltsProcessExecuteResult Sync()
        {
            IStepProgressor pStepPro = null;
            IWorkspaceEdit pWorkspaceEdit = null;
            ICursor pChildCursor = null;
            bool startEdit = false;
            bool syncSuccess = true;
            pltsProcessExecuteResult result = pltsProcessExecuteResult.Completed;
            try
            {
                // Sync does nothing unless the criteria collection, parent finder, reviewer writer
                // and cancel tracker are all set and at least one criterion exists. In that case
                // the result stays Completed and no reviewer records are committed.
                if (m_selectionSetSyncCriteriaCollection != null && m_parentFinder != null && m_reviewerWriter != null && m_trackCancel != null && 0 < m_selectionSetSyncCriteriaCollection.Count)
                {
                    pltsParentFinderResult pfFindResult = pltsParentFinderResult.NoParents;
                    IWorkspace pClassWorkspace = null;
                    IWorkspace pWorkspace = null;
                    IFeatureClass pChildFeatureClass;
                    IRow pChildRow, pParentRow;
                    IFeature pChildFeature;
                    IRelationalOperator pRelationalOperator;
                    string className, rID;
                    string strTempDisplayString, strTempString;
                    int intFieldIndex;

                    // Each enumerator of the collection keeps its own position, so the loop
                    // starts from the first criterion.
                    m_selectionSetSyncCriteriaCollection.Reset();
                    foreach (ISelectionSetSyncCriteria pSelectionSetSyncCriteria in (SelectionSetSyncCriteriaCollection)m_selectionSetSyncCriteriaCollection)
                    {
                        // Once a criterion has been cancelled, the remaining criteria are skipped.
                        // Their children are still cleared, because ClearChildren runs outside
                        // this check.
                        if (syncSuccess && 0 < pSelectionSetSyncCriteria.SelectionSet.Count)
                        {
                            // Only feature class targets are processed. A selection set over a
                            // plain table is passed over without any edits.
                            pChildFeatureClass = pSelectionSetSyncCriteria.SelectionSet.Target as IFeatureClass;
                            if (pChildFeatureClass != null)
                            {
                                // Getting FeatureClass name
                                className = WorkspaceUtilities.GetDatasetLessUser(pChildFeatureClass as IDataset);

                                // Set up WorkspaceEdit
                                pWorkspace = null;
                                // A standalone feature class takes its workspace from the dataset
                                // itself. One inside a feature dataset takes it from the
                                // containing dataset.
                                if (pChildFeatureClass.FeatureDataset == null)
                                {
                                    pWorkspace = ((IDataset)pChildFeatureClass).Workspace;
                                }
                                else
                                {
                                    pWorkspace = ((IFeatureDataset)pChildFeatureClass.FeatureDataset).Workspace;
                                }
                                // Check to see if our workspace is the same as the last FeatureClass we processed.
                                // If it's a different one, stop the last WorkspaceEdit session and start a new one.
                                if ((pClassWorkspace == null || pWorkspaceEdit == null) && pWorkspace != null || pClassWorkspace.PathName.Trim().ToUpper() != pWorkspace.PathName.Trim().ToUpper())
                                {
                                    // An edit session is stopped here only if this class started
                                    // it. A session that was already open when Sync began belongs
                                    // to the caller and is left running.
                                    if (startEdit)
                                    {
                                        // When switching workspaces, edits are saved on success
                                        // and discarded after a cancel.
                                        if (syncSuccess)
                                        {
                                            pWorkspaceEdit.StopEditing(true);
                                        }
                                        else
                                        {
                                            pWorkspaceEdit.StopEditing(false);
                                        }
                                    }
                                    pClassWorkspace = null;
                                    pWorkspaceEdit = null;
                                    pClassWorkspace = pWorkspace;
                                    pWorkspaceEdit = (IWorkspaceEdit)pClassWorkspace;
                                    // If the workspace is already being edited, the existing
                                    // session is reused and startEdit is cleared so it is never
                                    // stopped here.
                                    if (pWorkspaceEdit.IsBeingEdited())
                                    {
                                        startEdit = false;
                                    }
                                    else
                                    {
                                        // The false argument starts the session without undo/redo.
                                        pWorkspaceEdit.StartEditing(false);
                                        startEdit = true;
                                    }
                                }

                                // Get a list of fields to watch
                                IFieldCollection pIncludedFields = ((IFieldSyncCriteria)pSelectionSetSyncCriteria).IncludedFieldNames;

                                // Set the parents for our current selection set
                                m_parentFinder.SetChildren(pSelectionSetSyncCriteria.SelectionSet, m_trackCancel);
                                // Do the search in a way that allows us to update
                                pSelectionSetSyncCriteria.SelectionSet.Search(null, false, out pChildCursor);
                                // Turn on an edit operation: ArcGIS enables Undo/Redo for the length of an edit operation.
                                pWorkspaceEdit.StartEditOperation();

                                // Set up some Progressor stuffs (we don't want to hang the poor user without some indication).
                                if (m_trackCancel.Progressor != null)
                                {
                                    pStepPro = m_trackCancel.Progressor as IStepProgressor;
                                    if (pStepPro != null)
                                    {
                                        pStepPro.MinRange = 0;
                                        pStepPro.MaxRange = pSelectionSetSyncCriteria.SelectionSet.Count;
                                        pStepPro.Position = 0;
                                        pStepPro.StepValue = 1;
                                        pStepPro.Message = "Synchronizing " + className + "...";
                                        pStepPro.Show();
                                    }
                                }
                                // Resetting the tracker keeps a cancel from an earlier step or
                                // class from ending this loop at once.
                                m_trackCancel.Reset();

                                pChildRow = pChildCursor.NextRow();

                                while (pChildRow != null && syncSuccess)
                                {
                                    pChildFeature = (IFeature)pChildRow;

                                    // Grab a Review ID for our current feature -- this is used for logging changes.
                                    rID = m_reviewerWriter.GetReviewerID(pChildFeature);

                                    // The switch depends on GetParent returning exactly one of the
                                    // four handled results. Any other value throws and fails the
                                    // whole sync.
                                    pfFindResult = m_parentFinder.GetParent(pChildRow, out pParentRow);
                                    switch (pfFindResult)
                                    {
                                        case pltsParentFinderResult.NoParents:
                                            // No parent -- delete the child
                                            strTempDisplayString = "Feature Delete: " + rID;
                                            // The reviewer record is written before Delete, while
                                            // the feature and its values can still be read.
                                            m_reviewerWriter.WriteReviewerRecord(pChildFeature, mc_check, strTempDisplayString);
                                            pChildRow.Delete();
                                            break;
                                        case pltsParentFinderResult.OneParent:
                                            // Got a parent -- copy the watched values that differ to the child
                                            bool childChanged = false;
                                            bool geometryChanged = false;
                                            strTempString = "";

                                            // The field collection's enumeration is shared, so it
                                            // is reset for every child. Otherwise only the first
                                            // child would see the watched fields.
                                            pIncludedFields.Reset();
                                            foreach (string fieldName in (FieldCollection)pIncludedFields)
                                            {
                                                // The parent row is read with this same index. That
                                                // assumes the parent and child have the same field
                                                // layout.
                                                intFieldIndex = pChildRow.Fields.FindField(fieldName);

                                                //In the case of attribute shape, we need to check the geometry rather than that value.
                                                if (fieldName.ToUpper() == "SHAPE")
                                                {
                                                    // If the geometries are different, let the child know
                                                    pRelationalOperator = pChildFeature.ShapeCopy as IRelationalOperator;
                                                    // The comparison is spatial, through
                                                    // IRelationalOperator.Equals, so geometries that are
                                                    // equal but stored with different vertex order do
                                                    // not count as changes. Shape changes are logged
                                                    // only as "(G)", without values.
                                                    if (pRelationalOperator != null && ! pRelationalOperator.Equals(((IFeature)pParentRow).ShapeCopy))
                                                    {
                                                        pChildFeature.Shape = ((IFeature)pParentRow).ShapeCopy;
                                                        geometryChanged = true;
                                                        childChanged = true;
                                                    }
                                                }
                                                else if (pChildRow.get_Value(intFieldIndex).ToString().Trim() != pParentRow.get_Value(intFieldIndex).ToString().Trim())
                                                {
                                                    pChildRow.set_Value(intFieldIndex, pParentRow.get_Value(intFieldIndex));
                                                    childChanged = true;
                                                    strTempString += "; ";
                                                    // The log records the new value after it has been
                                                    // copied from the parent. For example, ";
                                                    // NAME=ALPHA".
                                                    strTempString += fieldName + "=" + pChildRow.get_Value(intFieldIndex).ToString();
                                                }
                                            }
                                            if (childChanged)
                                            {
                                                // Update last-update if our feature class has a last-update field
                                                intFieldIndex = pChildRow.Fields.FindField("LastUpdate");
                                                // FindField returns -1 when the field is missing, so
                                                // LastUpdate is stamped only on classes that have
                                                // it.
                                                if (0 <= intFieldIndex)
                                                {
                                                    pChildRow.set_Value(intFieldIndex, System.DateTime.Now);
                                                }
                                                // Store is called only when something differed, so
                                                // unchanged children are never written and keep
                                                // their LastUpdate.
                                                pChildRow.Store();
                                                // Reviewer Log
                                                strTempDisplayString = "Feature Change: " + rID + "; ";
                                                if (geometryChanged)
                                                {
                                                    strTempDisplayString += "(G)";
                                                }
                                                if (strTempString != "")
                                                {
                                                    // An example log text is "Feature Change: 12;
                                                    // (G)(A); NAME=ALPHA". The rID here is 12.
                                                    strTempDisplayString += "(A)" + strTempString;
                                                }
                                                m_reviewerWriter.WriteReviewerRecord(pChildFeature, mc_check, strTempDisplayString);
                                            }
                                            break;
                                        // With several or failing parents, the child is left
                                        // untouched and no reviewer record is written.
                                        case pltsParentFinderResult.MultipleParents:   // Not supported yet.
                                            // Multiple parents, can't handle it for now.
                                            break;
                                        case pltsParentFinderResult.ExceptionThrown:   // Fine, don't do anything.
                                            // An exception was thrown by qualifier, do nothing, the exception has already been logged by the qualifier.
                                            break;
                                        default:
                                            throw new Production.Aeronautical.Engine.InvalidEnumValueException("pltsParentFinderResult", (int)pfFindResult);
                                    }
                                    // The next row is read before the cancel check. The row
                                    // already processed stays part of the edit operation until it
                                    // is aborted below.
                                    pChildRow = pChildCursor.NextRow();
                                    if (!m_trackCancel.Continue())
                                    {
                                        syncSuccess = false;
                                        m_trackCancel.Cancel();
                                    }
                                }

                                // Stop the operation we started above
                                if (!syncSuccess)
                                {
                                    // On cancel the whole edit operation for this class is
                                    // aborted. That undoes every delete and update made to this
                                    // class in this pass.
                                    pWorkspaceEdit.AbortEditOperation();
                                }
                                else
                                {
                                    pWorkspaceEdit.StopEditOperation();
                                }
                                // The cursor is released right away so it does not hold
                                // geodatabase resources until garbage collection. If an exception
                                // is thrown before this point, it is released in the catch below.
                                Marshal.FinalReleaseComObject(pChildCursor);
                                pChildCursor = null;
                            }
                        }
                        // Clear the children, so we can move on
                        m_parentFinder.ClearChildren();
                    }

                    // Stop WorkspaceEdit
                    if (startEdit)
                    {
                        if (!syncSuccess)
                        {
                            pWorkspaceEdit.StopEditing(false);
                        }
                        else
                        {
                            pWorkspaceEdit.StopEditing(true);
                        }
                    }

                    // Save reviewer records
                    if (syncSuccess)
                    {
                        m_reviewerWriter.CommitReviewerRecords();
                    }
                }
            }
            catch (Exception ex)
            {
                // When an exception is thrown, an open edit operation is aborted, a session started
                // here is stopped without saving, and the child cursor is released.
                result = pltsProcessExecuteResult.Failed;
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                IWorkspaceEdit2 pWorkspaceEdit2 = pWorkspaceEdit as IWorkspaceEdit2;
                if (pWorkspaceEdit2 != null && pWorkspaceEdit2.IsInEditOperation)
                {
                    pWorkspaceEdit.AbortEditOperation();
                }
                if (startEdit && pWorkspaceEdit != null && pWorkspaceEdit.IsBeingEdited())
                {
                    pWorkspaceEdit.StopEditing(false);
                }
                if (pChildCursor != null)
                {
                    Marshal.FinalReleaseComObject(pChildCursor);
                    pChildCursor = null;
                }
            }
            finally
            {
                if (pStepPro != null)
                {
                    pStepPro.Hide();
                }
                // The sync was canceled.
                if (!syncSuccess)
                {
                    result = pltsProcessExecuteResult.Canceled;
                }
            }
            return result;
        }

    }
}
