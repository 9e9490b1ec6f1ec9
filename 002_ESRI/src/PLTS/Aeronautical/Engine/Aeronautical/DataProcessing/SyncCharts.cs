/*
 * Synchronizes chart features by their MAPID and resolves a master for each chart feature through
 * its CLIENT_KEY value. MasterFinder builds two caches from a selection set in SetChildren,
 * answers GetParent lookups from the master cache and drops both caches in ClearChildren, so
 * SetChildren has to run before any lookup. SyncCharts needs its parent finder, reviewer writer,
 * instance list, track cancel and table criteria set before Sync is called. For each table it
 * selects the features whose MAPID matches a path in the instance list and copies the included and
 * excluded field names. It then passes the resulting selection sets to SyncSelectionSets together
 * with the finder and the writer. FeatureCount runs the same MAPID query and returns only the
 * total count of matching rows.
 */
using System;
using System.Collections.Generic;

using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.DataProcessing;
using ESRI.Production.Aeronautical.Engine.Cartographic;
using ESRI.Production.Engine;
using ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.PLTS.Aeronautical.Engine.Aeronautical.DataProcessing
{
    /// <summary>
    /// MasterFinder
    /// </summary>
    public class MasterFinder : IParentFinder
    {
        /// <summary>
        /// Filled together with m_masterFeatures by CreateMasterCache in SetChildren, and cleared
        /// with it in ClearChildren.
        /// </summary>
        Dictionary<int, IFeature> m_cartoFeatures;
        /// <summary>
        /// Master features keyed by their CLIENT_KEY string; GetParent reads only this cache.
        /// </summary>
        Dictionary<string, IFeature> m_masterFeatures;

        /// <summary>
        /// MasterFinder Constructor
        /// </summary>
        public MasterFinder()
        {

        }

        /// <summary>
        /// SetChildren
        /// </summary>
        /// <param name="selectionSet"></param>
        /// <param name="trackCancel"></param>
        public void SetChildren(ISelectionSet selectionSet, ITrackCancel trackCancel)
        {
            try
            {
                try
                {
                    // The lookup throws if the selection set's table has no CLIENT_KEY field, so
                    // the cache is never built for such a table.
                    int ClientKeyIdx = FieldIndex(selectionSet.Target.Fields, "CLIENT_KEY");
                    CartographicUtilities.CreateMasterCache("CLIENT_KEY", selectionSet, trackCancel, out m_cartoFeatures, out m_masterFeatures);
                }
                catch
                {
                    // Passed on to the handler below, so a missing key field or a failed cache is
                    // reported rather than dropped.
                    throw;
                }
            }
            catch (Exception ex)
            {
                // The error is handled here and not passed on, so the caches keep whatever values
                // they held before the call.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Returns the index of the field, or throws. The throw also happens when fields is null or
        /// the name is empty, because num then stays -1 and the finally block sees it.
        /// </summary>
        private int FieldIndex(IFields fields, string fieldName)
        {
            int num = -1;
            try
            {
                if (((fields != null) && (fieldName != "")))
                {
                    // FindField returns -1 for an absent field, and the finally block turns that
                    // into the "Missing [...]" exception.
                    num = fields.FindField(fieldName);
                }
            }
            finally
            {
                    if ((num < 0))
                    {
                        // For example, FieldIndex(fields, "CLIENT_KEY") on a table without that
                        // field throws "Missing [CLIENT_KEY] field from table!".
                        throw new System.Exception("Missing [" + fieldName + "] field from table!");
                    }
            }
            return num;
        }

        /// <summary>
        /// ClearChildren
        /// </summary>
        /// <summary>
        /// The master of a chart feature is the MASTER feature cached by SetChildren with the same
        /// CLIENT_KEY.
        /// </summary>
        public pltsParentFinderResult GetParent(IRow childRow, out IRow parentRow)
        {
            // parentRow is set first so it is null on the NoParents and ExceptionThrown paths.
            parentRow = null;
            try
            {
                // A child table without CLIENT_KEY throws here, and the catch below returns
                // ExceptionThrown.
                int ClientKeyIdx = FieldIndex(childRow.Fields, "CLIENT_KEY");
                // A value that is not a string, such as DBNull, becomes null and gives NoParents.
                string strKey = childRow.get_Value(ClientKeyIdx) as string;
                IFeature pMaster;
                // Also gives NoParents when SetChildren has not built the cache or ClearChildren
                // has reset it.
                if (m_masterFeatures != null && strKey != null && m_masterFeatures.TryGetValue(strKey, out pMaster))
                {
                    parentRow = pMaster;
                    return pltsParentFinderResult.OneParent;
                }
                return pltsParentFinderResult.NoParents;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                return pltsParentFinderResult.ExceptionThrown;
            }
        }

        /// <summary>
        /// After this call GetParent returns NoParents until SetChildren runs again.
        /// </summary>
        public void ClearChildren()
        {
            try
            {
                m_cartoFeatures = null;
                m_masterFeatures = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
    }

    /// <summary>
    /// Provides a means of synchronizing the data of Masters, Updaters, 
    /// and Remasters for the workspace BELVEDORTables by PCatInstanceList. The 
    /// workspace contains the message bins from the MXD's, and the 
    /// ipPCatInstanceList contains a subset of the MXD's that have 
    /// entered the message bin.
    /// </summary>
    public class SyncCharts : ISyncCharts, ISyncChildrenToParents
    {
        /// <summary>
        /// Must hold at least one entry, or Sync does nothing.
        /// </summary>
        private ITableSyncCriteriaCollection m_tableSyncCriteriaCollection;
        private IParentFinder m_parentFinder;

        private IPCatInstanceList m_ipPCatInstanceList;
        private IReviewerWriter m_reviewerWriter;
        
        /// <summary>
        /// Built again by each Sync that is not cancelled, and holds the last run's synchronizer.
        /// </summary>
        private SyncSelectionSets m_syncSelectionSets;
        /// <summary>
        /// Filled with one selection set criteria per table during Sync and handed to
        /// SyncSelectionSets.
        /// </summary>
        private ISelectionSetSyncCriteriaCollection m_selectionSetSyncCriteriaCollection;

        private ITrackCancel m_trackCancel;

        /// <summary>
        /// SyncCharts constructor
        /// </summary>
        public SyncCharts()
            : this(null, null, null, null)
        {

        }

        /// <summary>
        /// Resource lookups in the AeronauticalEngine resources of this assembly.
        /// </summary>
        System.Resources.ResourceManager LocRM = new System.Resources.ResourceManager("ESRI.PLTS.Aeronautical.Engine.Aeronautical.AeronauticalEngine", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// SyncCharts constructor
        /// </summary>
        /// <param name="finder"></param>
        /// <param name="writer"></param>
        /// <param name="ipPCatInstanceList"></param>
        /// <param name="trackCancel"></param>
        public SyncCharts(
            IParentFinder finder,
            IReviewerWriter writer,
            IPCatInstanceList ipPCatInstanceList,
            ITrackCancel trackCancel)
        {
            // Assigned through the property setters, so any setter error goes to ExceptionHandler
            // and does not stop construction.
            ParentFinder = finder;
            ReviewerWriter = writer;
            PCatInstanceList = ipPCatInstanceList;
            TrackCancel = trackCancel;
        }


        /// <summary>
        /// TableSyncCriteriaCollection
        /// </summary>
        public ITableSyncCriteriaCollection TableSyncCriteriaCollection
        {
            get
            {
                return m_tableSyncCriteriaCollection;
            }
            set
            {
                try
                {
                    m_tableSyncCriteriaCollection = value;
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
            }
        }

        /// <summary>
        /// PCatInstanceList
        /// </summary>
        public IPCatInstanceList PCatInstanceList
        {
            get
            {
                return m_ipPCatInstanceList;
            }
            set
            {
                try
                {
                    m_ipPCatInstanceList = value;
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
            }
        }

        /// <summary>
        /// TrackCancel
        /// </summary>
        public ITrackCancel TrackCancel
        {
            get
            {
                return m_trackCancel;
            }
            set
            {
                try
                {
                    m_trackCancel = value;
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
            }
        }

        /// <summary>
        /// ParentFinder
        /// </summary>
        public IParentFinder ParentFinder
        {
            get
            {
                return m_parentFinder;
            }
            set
            {
                try
                {
                    m_parentFinder = value;
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
            }
        }

        /// <summary>
        /// ReviewerWriter
        /// </summary>
        public IReviewerWriter ReviewerWriter
        {
            get
            {
                return m_reviewerWriter;
            }
            set
            {
                try
                {
                    m_reviewerWriter = value;
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
            }
        }

        /// <summary>
        /// Selects, for each table, the features of the instances in the instance list
        /// and synchronizes the resulting selection sets.
        /// </summary>
        /// <returns></returns>
        public pltsProcessExecuteResult Sync()
        {
            // Once this is false it stays false: later tables are skipped and the finally block
            // reports pltsCancelled.
            bool bTrackCancelOK = true;
            IStepProgressor pProgressor = null;
            // Stays pltsSuccess if any dependency is null or the criteria collection is empty,
            // since nothing then runs.
            pltsProcessExecuteResult nStatus = pltsProcessExecuteResult.pltsSuccess;

            try
            {
                // All five dependencies have to be set and at least one table criterion present
                // before any selection is made.
                if (m_parentFinder != null && m_reviewerWriter != null && m_trackCancel != null &&
                    m_tableSyncCriteriaCollection != null && m_ipPCatInstanceList != null && m_tableSyncCriteriaCollection.Count > 0)
                {
                    string sMapIDs = null;
                    IPCatInstance ipPCatInstance = null;
                    for (int i = 0; i < m_ipPCatInstanceList.Count; i++)
                    {
                        ipPCatInstance = m_ipPCatInstanceList.Item(i);
                        if (ipPCatInstance != null)
                        {
                            if (sMapIDs != null)
                            {
                                sMapIDs += ",";
                            }
                            // Each path is put in single quotes with inner quotes doubled. For
                            // example, paths A and O'B give 'A','O''B' for the IN list, and a null
                            // path gives ''.
                            sMapIDs += @"'" + (ipPCatInstance.PCatID.Path ?? string.Empty).Replace("'", "''") + @"'";
                        }
                    }
                    m_selectionSetSyncCriteriaCollection = new SelectionSetSyncCriteriaCollection();

                    // The collection is rewound before the foreach.
                    m_tableSyncCriteriaCollection.Reset();

                    // Progressor
                    if ((m_trackCancel.Progressor != null))
                    {
                        pProgressor = m_trackCancel.Progressor as IStepProgressor;
                        if (pProgressor != null)
                        {
                            // The range counts one unit per table.
                            pProgressor.MinRange = 0;
                            pProgressor.MaxRange = m_tableSyncCriteriaCollection.Count;
                            pProgressor.Position = 0;
                            pProgressor.StepValue = 1;
                            pProgressor.Show();
                        }
                    }
                    m_trackCancel.Reset();
                    // The cast requires the concrete TableSyncCriteriaCollection type; any other
                    // implementation throws and the run ends as pltsFailed.
                    foreach (ITableSyncCriteria tableSyncCriteria in (TableSyncCriteriaCollection)m_tableSyncCriteriaCollection)
                    {
                        if (bTrackCancelOK)
                        {
                            if (pProgressor != null)
                            {
                                IDataset ipDataset = tableSyncCriteria.table as IDataset;
                                if (ipDataset != null)
                                {
                                    pProgressor.Message = string.Format("Initializing {0}...", WorkspaceUtilities.GetDatasetLessUser(ipDataset));
                                }
                            }

                            // Copies the table's included and excluded field names onto the new
                            // selection set criteria, rewinding each list before reading it.
                            ISelectionSetSyncCriteria selectionSetSyncCriteria = new SelectionSetSyncCriteria();
                            (tableSyncCriteria as IFieldSyncCriteria).IncludedFieldNames.Reset();

                            foreach (string sIncludedField in (FieldCollection)(tableSyncCriteria as IFieldSyncCriteria).IncludedFieldNames)
                            {
                                (selectionSetSyncCriteria as IFieldSyncCriteria).AddIncludedFieldName(sIncludedField);
                            }
                            (tableSyncCriteria as IFieldSyncCriteria).ExcludedFieldNames.Reset();
                            foreach (string sExcludedField in (FieldCollection)(tableSyncCriteria as IFieldSyncCriteria).ExcludedFieldNames)
                            {
                                (selectionSetSyncCriteria as IFieldSyncCriteria).AddExcludedFieldName(sExcludedField);
                            }
                            ITable ipTable = tableSyncCriteria.table;
                            // A table that is not a feature class fails this cast, and Sync then
                            // returns pltsFailed.
                            IFeatureClass ipFeatureClass = (IFeatureClass)ipTable;
                            IWorkspace ipWorkspace;
                            // A standalone feature class takes its own workspace; one inside a
                            // feature dataset takes the dataset's workspace.
                            if (ipFeatureClass.FeatureDataset == null)
                            {
                                ipWorkspace = ((IDataset)ipFeatureClass).Workspace;
                            }
                            else
                            {
                                ipWorkspace = ipFeatureClass.FeatureDataset.Workspace;
                            }
                            IQueryFilter ipQueryFilter = new QueryFilterClass();
                            // For example, this gives MAPID in ('A','O''B').
                            ipQueryFilter.WhereClause = string.Format("{0} in ({1})", "MAPID", sMapIDs);
                            // A snapshot selection fixes the matched rows now, so later edits
                            // during sync do not change the set; every feature of the charts is in it.
                            ISelectionSet ipSelectionSet = ipFeatureClass.Select(ipQueryFilter, esriSelectionType.esriSelectionTypeSnapshot, esriSelectionOption.esriSelectionOptionNormal, ipWorkspace);
                            // The selection set and the copied field lists travel together into
                            // the collection.
                            selectionSetSyncCriteria.SelectionSet = ipSelectionSet;

                            ((SelectionSetSyncCriteriaCollection)m_selectionSetSyncCriteriaCollection).AddSelectionSetSyncCriteria(selectionSetSyncCriteria);
                            // Make sure the process has not been cancelled.
                            if (!m_trackCancel.Continue())
                            {
                                // Stopping also calls Cancel on the tracker, so the remaining
                                // tables are skipped and the selection sets are never
                                // synchronized.
                                bTrackCancelOK = false;
                                m_trackCancel.Cancel();
                            }
                        }
                    }
                    // The selection sets are synchronized only after every table has been selected
                    // without a cancel.
                    if (bTrackCancelOK)
                    {
                        m_syncSelectionSets = new SyncSelectionSets(
                            m_selectionSetSyncCriteriaCollection, m_parentFinder, m_reviewerWriter, m_trackCancel);
                        nStatus = m_syncSelectionSets.Sync();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any error ends the run as pltsFailed, unless a cancel came first, in which case
                // the finally block overrides it.
                nStatus = pltsProcessExecuteResult.pltsFailed;
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                if (pProgressor != null)
                {
                    // The progressor is hidden whether the run succeeded, failed or was cancelled.
                    pProgressor.Hide();
                }
                if (!bTrackCancelOK)
                {
                    // Cancellation takes priority over any earlier status.
                    nStatus = pltsProcessExecuteResult.pltsCancelled;
                }
            }

            return nStatus;
        }

        /// <summary>
        /// Get the feature count
        /// </summary>
        /// <returns></returns>
        public int FeatureCount()
        {
            // Keeps the running total, so an error part way through returns the count of the
            // tables summed before it.
            int i = 0;
            try
            {
                bool bInvalidSpecs = false;
                // Only the criteria collection and the instance list are required here, unlike
                // Sync.
                if (m_tableSyncCriteriaCollection == null)
                {
                    bInvalidSpecs = true;
                }
                if (m_ipPCatInstanceList == null)
                {
                    bInvalidSpecs = true;
                }
                if (!bInvalidSpecs)
                {

                    string sMapIDs = null;
                    IPCatInstance ipPCatInstance = null;
                    for (int k = 0; k < m_ipPCatInstanceList.Count; k++)
                    {
                        ipPCatInstance = m_ipPCatInstanceList.Item(k);
                        if (ipPCatInstance != null)
                        {
                            if (sMapIDs != null)
                            {
                                sMapIDs += ",";
                            }
                            // The quoting is the same as in Sync, so the count matches the rows
                            // that Sync would select.
                            sMapIDs += @"'" + (ipPCatInstance.PCatID.Path ?? string.Empty).Replace("'", "''") + @"'";
                        }
                    }

                    m_tableSyncCriteriaCollection.Reset();
                    foreach (ITableSyncCriteria tableSyncCriteria in (TableSyncCriteriaCollection)m_tableSyncCriteriaCollection)
                    {
                        ISelectionSetSyncCriteria selectionSetSyncCriteria = new SelectionSetSyncCriteria();
                        ITable ipTable = tableSyncCriteria.table;
                        // Each table must be a feature class, or the cast throws and the partial
                        // total is returned.
                        IFeatureClass ipFeatureClass = (IFeatureClass)ipTable;
                        IWorkspace ipTargetWorkspace = null;
                        if (ipFeatureClass.FeatureDataset == null)
                        {
                            ipTargetWorkspace = ((IDataset)ipFeatureClass).Workspace;
                        }
                        else
                        {
                            ipTargetWorkspace = ipFeatureClass.FeatureDataset.Workspace;
                        }
                        IQueryFilter ipQueryFilter = new QueryFilterClass();
                        // The same MAPID filter as Sync; each table's matching rows are added to
                        // the total.
                        ipQueryFilter.WhereClause = "MAPID in (" + sMapIDs + ")";
                        ISelectionSet ipSelectionSet = ipFeatureClass.Select(ipQueryFilter, esriSelectionType.esriSelectionTypeSnapshot, esriSelectionOption.esriSelectionOptionNormal, ipTargetWorkspace);
                        // The selection set is used only for its Count; no criteria are stored.
                        i += ipSelectionSet.Count;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return i;
        }
    }
}
