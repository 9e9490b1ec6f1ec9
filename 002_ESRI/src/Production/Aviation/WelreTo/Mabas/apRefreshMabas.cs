/*
 * Refreshes the existing multi-boundary-area records (feature class MultiAirBoundaryAreas) for
 * each selected product instance, as a COM-visible aeronautical process. Callers must call Init,
 * then Validate, then Execute. Init stores the instance list, cancel tracker and production
 * database. Validate opens AirBoundaryArea and MultiAirBoundaryAreas and builds the adapter that
 * links them. Execute walks the instances inside an edit session on the production workspace, and
 * for each instance UpdateExistingMabas finds its records by MAPID, re-feeds their member
 * features, deletes records left empty, marks changed ones with ShowIt set to No, and then asks
 * the adapter to combine eligible records.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using stdole;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo.Properties;


namespace ESRI.Production.Aviation.WelreTo.Mabas
{
    /// <summary>
    /// <B>Summary</B><BR/>
    /// Class derived from .net IAeroProcess interface. Provides basic functionality for creating refreshing MABAS during 
    ///the map production process.
    /// 
    /// <B>Remarks</B><BR/>
    /// The proper ProgID for this production object is apRefreshMabas_NET.apRefreshMabas.
    /// </summary>
    [ComVisible(true)]
    [Guid("61708652-8136-4ECC-B641-4C366A8D72BF")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("apRefreshMabas_NET.apRefreshMabas")]
    public class apRefreshMabas : IAeroProcess
    {
        #region DLL Config Functions
        /// <summary>
        /// Runs during COM registration and adds this class to the IAeroProcess component category.
        /// </summary>
        [ComRegisterFunctionAttribute]
        static void Reg(string regKey)
        {
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.IAeroProcessComponenetCategory.Register(regKey);
        }

        /// <summary>
        /// Runs during COM unregistration and removes the class from the IAeroProcess component
        /// category.
        /// </summary>
        [ComUnregisterFunctionAttribute]
        static void Unreg(string regKey)
        {
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.IAeroProcessComponenetCategory.UnRegister(regKey);
        }

        #endregion

        #region Class Level Members
        /// <summary>
        /// Cancel tracker passed to Init. It is checked between instances and between features, and
        /// its Progressor may be null, so every use of the Progressor is guarded.
        /// </summary>
        private ITrackCancel m_pTrackCancel;
        /// <summary>
        /// Built only by a passing Validate. Execute and UpdateExistingMabas both read it, so
        /// Validate must succeed before Execute is called.
        /// </summary>
        private IMultiFeatureClassAdapter m_pMultiFCAdapter;
        /// <summary>
        /// Debug log writer, set up in the constructor and used to record each map ID that is
        /// updated.
        /// </summary>
        private ITraceDebugger m_pDebugger;
        private string m_pAeroProDescription;
        private string m_pAeroProName;
        /// <summary>
        /// Message shown to the user when Execute ends through cancellation.
        /// </summary>
        private string m_pStrMessage;
        /// <summary>
        /// Taken from AeroReferenceUtilities in Init. Its workspace hosts the edit session that
        /// Execute opens.
        /// </summary>
        private IProductionDatabase m_pProductionDatabase;
        /// <summary>
        /// Stays null until Init. Execute reads its Count first, so Init must run before Execute.
        /// </summary>
        private IPCatInstanceList m_ipPCatInstanceList = null;
        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Points the debugger at a log file built from a resource format string and the
        /// aeronautical debug log folder, then loads the display strings. Any failure is passed to
        /// ExceptionHandler, so the object is still created, possibly with null fields.
        /// </summary>
        public apRefreshMabas()
            : base()
        {
            try
            {
                m_pDebugger = new TraceDebuggerClass();
                m_pDebugger.SetDebugFile(string.Format(Resources.MabasLogPath, AeroLogPaths.GetDebugLogPath()));
                m_pDebugger.SetIndentSize(4);
                m_pDebugger.TurnOn();

                m_pAeroProDescription = Resources.MabasExistRefresh;
                m_pAeroProName = Resources.MabasRefresh;
                m_pStrMessage = Resources.MabasProcCancel;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(apRefreshMabas).Namespace, ex);
            }
        }

        /// <summary>
        /// The finalizer drops the references to the COM objects this instance holds.
        /// </summary>
        ~apRefreshMabas()
        {
            m_pTrackCancel = null;
            m_ipPCatInstanceList = null;
            m_pMultiFCAdapter = null;
            m_pDebugger = null;
        }
        #endregion
        
        #region IAeroProcess Members

        #region Implementations of properties
        public string Description
        {
            get { return m_pAeroProDescription; }
        }

        public string Name
        {
            get { return m_pAeroProName; }
        }
        #endregion

        #region Implementation of methods

        /// <summary>
        ///Method to execute the refresh of the MABAs.
        /// </summary>
        public aeroProcessExecuteResult Execute()
        {
            try
            {
                // An empty list returns CompletedWithoutAction without opening an edit session.
                if (m_ipPCatInstanceList.Count == 0)
                {
                    return aeroProcessExecuteResult.aePECompletedWithoutAction;
                }

                bool bCancel = false;
                // This outer edit session on the production workspace is kept open between
                // instances and reopened after each one.
                EditSessionHelper pEditSessionHelper = new EditSessionHelper(m_pProductionDatabase.Workspace as IWorkspaceEdit);
                pEditSessionHelper.StartEditing(false);
                // The loop ends after the last instance or as soon as cancellation is seen.
                for (int i = 0; (i < m_ipPCatInstanceList.Count) && (!bCancel); i++)
                {
                    IPCatInstance ipInstance = m_ipPCatInstanceList.Item(i);
                    if (ipInstance != null)
                    {
                        UpdateExistingMabas(ipInstance);
                    }

                    // Cancellation is checked only after the current instance has been fully
                    // processed.
                    if (!m_pTrackCancel.Continue())
                    {
                        bCancel = true;
                    }

                    // When not cancelled, the session is stopped with saving and then restarted,
                    // so each instance is committed on its own. For example, with three instances
                    // and a cancel seen after the second, the first is committed here and the
                    // session is then ended without saving.
                    if (!bCancel)
                    {
                        pEditSessionHelper.StopEditing(true);
                        pEditSessionHelper.StartEditing(false);
                    }
                }

                // The progressor is hidden on both the completed path and the cancelled path.
                if (m_pTrackCancel.Progressor != null)
                {
                    m_pTrackCancel.Progressor.Hide();
                }
                if (!bCancel)
                {
                    pEditSessionHelper.StopEditing(true);
                    return aeroProcessExecuteResult.aePECompleted;
                }

                // On cancel, the outer session is stopped without saving, the cancel message is
                // shown, and Canceled is returned.
                pEditSessionHelper.StopEditing(false);
                System.Windows.Forms.MessageBox.Show(m_pStrMessage);
                return aeroProcessExecuteResult.aePECanceled;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(apRefreshMabas).Namespace, ex);
            }

            // Reached only when an exception has been caught and reported.
            return aeroProcessExecuteResult.aePEFailed;
        }
        
        /// <summary>
        ///Method to Initialize the refresh of MABAs.
        /// </summary>
        public void Init(IPCatInstanceList ipPCatInstanceList, int lHWD, ITrackCancel pTrackCancel)
        {
            try
            {
                // The list and tracker are stored as given. The production database comes from the
                // shared utilities, not from the list.
                m_ipPCatInstanceList = ipPCatInstanceList;
                m_pTrackCancel = pTrackCancel;
                m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(apRefreshMabas).Namespace, ex);
            }
        }
        
        public aeroProcessValidateResult Validate()
        {
            try
            {
                // Both feature classes must exist in the production workspace. If either one is
                // missing, a message is shown and Failed is returned before the adapter is built.
                IFeatureClass pAirBdryArea = GeodatabaseUtilities.Workspace_OpenFeatureClass(
                    AeroReferenceUtilities.ProductionDatabase.Workspace, "AirBoundaryArea");

                if (pAirBdryArea == null)
                {
                    System.Windows.Forms.MessageBox.Show(
                        Resources.MabasAirBdryAreaNotFound, Resources.MabasRefresh,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return aeroProcessValidateResult.aePVFailed;
                }

                IFeatureClass pMultipleAirBdryAreaClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(
                    AeroReferenceUtilities.ProductionDatabase.Workspace, "MultiAirBoundaryAreas");

                if (pMultipleAirBdryAreaClass == null)
                {
                    System.Windows.Forms.MessageBox.Show(
                        Resources.MabasMulAirBdryAreaNotFound, Resources.MabasRefresh,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return aeroProcessValidateResult.aePVFailed;
                }

                // The adapter pairs the source class AirBoundaryArea with the multi-feature class.
                // This is the state that Execute depends on.
                m_pMultiFCAdapter = new MabaFeatureClassAdapter();
                m_pMultiFCAdapter.SourceFeatureClass = pAirBdryArea;
                m_pMultiFCAdapter.MultiFeatureClass = pMultipleAirBdryAreaClass;

                return aeroProcessValidateResult.aePVPassed;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(apRefreshMabas).Namespace, ex);
            }

            return aeroProcessValidateResult.aePVFailed;
        }
        #endregion

        #endregion

        #region Class Methods
        /// <summary>
        /// Refreshes every multi-feature record whose MAPID equals the instance's PCatID path.
        /// Exceptions are logged and not rethrown, so Execute moves on to the next instance.
        /// </summary>
        private void UpdateExistingMabas(IPCatInstance pPCatInstance)
        {
            // These COM references are released in the finally block even when the method ends
            // through an exception.
            IFeatureCursor pCursor = null;
            IFeature pMABA = null;
            IFeature[] pProcessedFeatures = null;
            IFeature lastFeature = null;

            try
            {
                IQueryFilter lMabasQueryFilter = new QueryFilterClass();
                lMabasQueryFilter.SubFields = "*";
                // Single quotes are doubled so the path forms a valid SQL string literal, and a
                // null path becomes an empty string. For example, the path A'B gives the clause
                // MAPID = 'A''B'.
                string mapID = pPCatInstance.PCatID.Path;
                lMabasQueryFilter.WhereClause = string.Format("{0} = '{1}'",
                    "MAPID",
                    (mapID ?? string.Empty).Replace("'", "''"));
                string productName = pPCatInstance.PCatID.ClassName;

                // The count decides whether anything is done at all, and it also becomes the
                // maximum of the step progressor.
                int lCount = m_pMultiFCAdapter.MultiFeatureClass.FeatureCount(lMabasQueryFilter);
                if (lCount > 0)
                {
                    m_pDebugger.PrintDebug(string.Format(Resources.MabasUpdateExists, mapID));

                    if (m_pTrackCancel.Progressor != null)
                    {
                        // A progress dialog gets a title naming the alias of the multi-feature
                        // class and is shown.
                        if (m_pTrackCancel.Progressor is IProgressDialog2)
                        {
                            IProgressDialog2 pProgressDialog2 = (IProgressDialog2)m_pTrackCancel.Progressor;
                            pProgressDialog2.Title = string.Format(
                                Resources.MabasUpdtExistsFeat,
                                m_pMultiFCAdapter.MultiFeatureClass.AliasName);
                            pProgressDialog2.ShowDialog();
                        }
                        // A step progressor runs from 0 to lCount in steps of 1, with a message
                        // naming the instance.
                        if (m_pTrackCancel.Progressor is IStepProgressor)
                        {
                            IStepProgressor pStepProgressor = (IStepProgressor)m_pTrackCancel.Progressor;
                            pStepProgressor.MinRange = 0;
                            pStepProgressor.MaxRange = lCount;
                            pStepProgressor.Position = 0;
                            pStepProgressor.StepValue = 1;
                            pStepProgressor.Message = string.Format(Resources.MabasUpdate, pPCatInstance.Name);
                            pStepProgressor.Show();
                        }
                    }

                    // Resets the tracker so that a cancel left over from earlier does not stop
                    // this instance's loop at once.
                    m_pTrackCancel.Reset();

                    int liShowItIndex;
                    int liLastUpdtIndex;
                    int liProdNameIndex;
                    bool lbHasShowIt = false;
                    bool lbHasLastUpdtField = false;
                    bool lbHasProdNameField = false;

                    // FindField returns -1 for a missing field. The flags let the ShowIt,
                    // LastUpdate and PRODUCT writes be skipped on classes that lack those fields.
                    liShowItIndex = m_pMultiFCAdapter.MultiFeatureClass.Fields.FindField("ShowIt");
                    liLastUpdtIndex = m_pMultiFCAdapter.MultiFeatureClass.Fields.FindField("LastUpdate");
                    liProdNameIndex = m_pMultiFCAdapter.MultiFeatureClass.Fields.FindField("PRODUCT");


                    if (liShowItIndex > -1)
                    {
                        lbHasShowIt = true;
                    }

                    if (liLastUpdtIndex > -1)
                    {
                        lbHasLastUpdtField = true;
                    }

                    if (liProdNameIndex > -1)
                    {
                        lbHasProdNameField = true;
                    }

                    // A non-recycling cursor returns a separate feature object for each row, so
                    // rows can be held and released one at a time.
                    pCursor = m_pMultiFCAdapter.MultiFeatureClass.Search(lMabasQueryFilter, false);
                    pMABA = pCursor.NextFeature();
                    // Records OIDs already handled, so a row that the cursor returns twice is
                    // processed only once.
                    Dictionary<int, int> ProcesedMabas = new Dictionary<int, int>();

                    // The session is opened on the class of the first row. This relies on the
                    // search returning at least one row, as the count said it would.
                    EditSessionHelper pEditSessionHelper = new EditSessionHelper(pMABA.Class as IFeatureClass);
                    pEditSessionHelper.StartEditing(false);
                    while ((pMABA != null) && (m_pTrackCancel.Continue()))
                    {
                        if (!ProcesedMabas.ContainsKey(pMABA.OID))
                        {
                            ProcesedMabas.Add(pMABA.OID, pMABA.OID);

                            // The adapter wraps the record and its member features.
                            IMultiFeatureAdapter pMultiFeature = m_pMultiFCAdapter.GetMultiFeature(pMABA);

                            // A record with no members is deleted straight away.
                            if (pMultiFeature.Count == 0)
                            {
                                pMultiFeature.Delete();
                            }
                            else
                            {
                                IFeatureChangesListener pFCChangesListener = (IFeatureChangesListener)pMultiFeature;

                                // Members are fetched with 1-based indexes into a 0-based array.
                                // For example, a Count of 3 reads items 1 to 3 into slots 0 to 2.
                                pProcessedFeatures = new IFeature[pMultiFeature.Count];
                                for (int i = 1; i <= pMultiFeature.Count; i++)
                                {
                                    pProcessedFeatures[i - 1] = pMultiFeature.GetFeature(i);
                                }

                                // Every member is first copied into the array and only then passed
                                // to FeatureChanged, so the notifications run over a fixed set
                                // even if they change Count, which is checked again below.
                                for (int i = pProcessedFeatures.GetLowerBound(0); i <= pProcessedFeatures.GetUpperBound(0); i++)
                                {
                                    if (pProcessedFeatures[i] != null)
                                    {
                                        pFCChangesListener.FeatureChanged(pProcessedFeatures[i]);
                                    }
                                }

                                // The notifications may have emptied the record, in which case it
                                // is deleted.
                                if (pMultiFeature.Count == 0)
                                {
                                    pMultiFeature.Delete();
                                }
                                else if (pMultiFeature != null)
                                {
                                    if (lbHasShowIt)
                                    {
                                        // The record is written only when ShowIt is null or not
                                        // already No. A record that is already No is not stored
                                        // again.
                                        if (Utilities.GetValueIsNull(pMultiFeature.MultiFeature.get_Value(liShowItIndex)) ||
                                            (aeroShowIt)pMultiFeature.MultiFeature.get_Value(liShowItIndex) != aeroShowIt.No)
                                        {
                                            pMultiFeature.MultiFeature.set_Value(liShowItIndex, aeroShowIt.No);
                                            if (lbHasLastUpdtField)
                                            {
                                                pMultiFeature.MultiFeature.set_Value(liLastUpdtIndex, DateTime.Now);
                                            }
                                            if (lbHasProdNameField)
                                            {
                                                pMultiFeature.MultiFeature.set_Value(liProdNameIndex, productName);
                                            }

                                            // Releases the record held from the previous pass
                                            // before keeping the new one, so at most one is held
                                            // at a time. The last one is released in finally.
                                            if (lastFeature != null)
                                            {
                                                System.Runtime.InteropServices.Marshal.ReleaseComObject(lastFeature);
                                                lastFeature = null;
                                            }

                                            lastFeature = pMultiFeature.MultiFeature;

                                            pMultiFeature.MultiFeature.Store();
                                        }
                                    }
                                }
                            }
                        }
                        // Each cursor row is released before the cursor advances.
                        if (pMABA != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pMABA);
                            pMABA = null;
                        }
                        pMABA = pCursor.NextFeature();
                    }
                    // Saves the edits to the records before they are combined.
                    pEditSessionHelper.StopEditing(true);

                    // The same MAPID filter is run again as a hybrid selection, and the rows are
                    // handed to the adapter to combine eligible records, with the same tracker and
                    // after the inner session has been saved.
                    m_pMultiFCAdapter.CombineElegibleMultiFeatures(m_pMultiFCAdapter.MultiFeatureClass.Select(lMabasQueryFilter,
                        esriSelectionType.esriSelectionTypeHybrid,
                        esriSelectionOption.esriSelectionOptionNormal, null),
                        pPCatInstance, m_pTrackCancel);
                }


            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(apRefreshMabas).Namespace, ex);
            }
            finally
            {
                // Releases whatever is still held when the loop ends early through cancellation or
                // an exception.
                if (pMABA != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pMABA);
                    pMABA = null;
                }
                if (lastFeature != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(lastFeature);
                    lastFeature = null;
                }
                if (pCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }
            }
        }
        #endregion
    }
}
