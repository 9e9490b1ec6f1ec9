/*
 * Batch process that builds combined air boundary area features for every chart in a list. The
 * order of calls is fixed: the constructor opens a trace log and loads resource strings, Init
 * stores the chart list, cancel tracker and production database, and Validate opens
 * "AirBoundaryArea" and "MultiAirBoundaryAreas" and builds the class adapter that Execute relies
 * on. Execute selects the source features for each chart and passes them to CreateNewMabas. It
 * commits the workspace edit session after each chart, so a cancel discards only the chart being
 * processed when it was seen. CreateNewMabas creates one combined feature per source feature and
 * marks it ShowIt = No.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aeronautical.Desktop.Utilities;

namespace ESRI.Production.Aviation.WelreTo.Mabas
{
    [ComVisible(true), Guid("40CDE331-9B93-4D1A-BC7A-8DA6B9984148")]
    [ClassInterface(ClassInterfaceType.None), ProgId("apCreateMabas_NET.apCreateMabas")]
    public class apCreateMabas : IAeroProcess
    {
        #region Variables
        // Track cancel
        private ITrackCancel m_pTrackCancel;

        // Multi feature class
        private IMultiFeatureClassAdapter m_pMultiFCAdapter;

        // Debugger
        private ITraceDebugger m_pDebugger;

        // Strings
        private string m_pAeroProDescription;
        private string m_pAeroProName;
        private string m_pStrMessage;

        // ProductionDatabase
        private IProductionDatabase m_pProductionDatabase;
        /// <summary>
        /// Chart list stored by Init; Execute walks it by index.
        /// </summary>
        private IPCatInstanceList m_ipPCatInstanceList;
        #endregion

        #region COM Registration Function(s)
        /// <summary>
        /// Registers the component in the aero process component category.
        /// </summary>
        [ComRegisterFunction()]
        static void Reg(string regKey)
        {
            IAeroProcessComponenetCategory.Register(regKey);
        }

        /// <summary>
        /// Unregisters the component from the aero process component category.
        /// </summary>
        [ComUnregisterFunction()]
        static void Unreg(string regKey)
        {
            IAeroProcessComponenetCategory.UnRegister(regKey);
        }
        #endregion

        #region Constructors / Destructors
        /// <summary>
        /// The log file path is the resource format string with the debug log directory inserted
        /// into it. If anything here throws, the error is handled and the remaining fields stay
        /// null.
        /// </summary>
        public apCreateMabas()
        {
            try
            {
                m_pDebugger = new TraceDebuggerClass();
                m_pDebugger.SetDebugFile(string.Format(Resources.MabasLogPath, AeroLogPaths.GetDebugLogPath()));
                m_pDebugger.SetIndentSize(4);
                m_pDebugger.TurnOn();

                m_pAeroProDescription = ESRI.Production.Aviation.WelreTo.Properties.Resources.MabasCreatExists;
                m_pAeroProName = ESRI.Production.Aviation.WelreTo.Properties.Resources.MabasCreate;
                m_pStrMessage = ESRI.Production.Aviation.WelreTo.Properties.Resources.MabasProcCancel;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(apCreateMabas).Namespace, ex);
            }
        }

        /// <summary>
        /// The finalizer only clears references and releases nothing explicitly.
        /// </summary>
        ~apCreateMabas()
        {
            m_pTrackCancel = null;
            m_ipPCatInstanceList = null;
            m_pMultiFCAdapter = null;
            m_pDebugger = null;
        }
        #endregion

        #region IAeroProcess Implementation
        public string Description
        {
            get { return m_pAeroProDescription; }
        }

        public string Name
        {
            get { return m_pAeroProName; }
        }

        /// <summary>
        /// This method will be called on execute of the process. If it returns PROC_EXE_OK,
        /// chart processes are continued.
        /// </summary>
        public aeroProcessExecuteResult Execute()
        {
            EditSessionHelper pSessionHelp = null;
            try
            {
                // An empty chart list returns NORESULT before any edit session is opened. If Init
                // never ran, the null list throws here and Execute ends with PROC_EXE_FAIL_SOFT.
                if (m_ipPCatInstanceList.Count == 0)
                    return aeroProcessExecuteResult.PROC_EXE_NORESULT;

                bool canceled = false;
                
                pSessionHelp = new EditSessionHelper(m_pProductionDatabase.Workspace as IWorkspaceEdit);
                pSessionHelp.StartEditing(false);
                // The loop stops after the chart during which the cancel was seen, so that chart
                // is not committed.
                for (int i = 0; i < m_ipPCatInstanceList.Count && !canceled; i++)
                {
                    IPCatInstance pChart = m_ipPCatInstanceList.Item(i);

                    string sProductName = pChart.PCatID.Path;
                    string sChartType = string.Empty;
                    IQueryFilter pQFilter;
                    // When the source has cartographic features, rows are matched by MAPID to the
                    // chart's path, with single quotes doubled. For example, a path A'B becomes
                    // MAPID = 'A''B'.
                    if (modUtilities.HasCartoFeatures(m_pMultiFCAdapter.SourceFeatureClass))
                    {
                        pQFilter = new QueryFilterClass();
                        pQFilter.WhereClause = string.Format("{0} = '{1}'", "MAPID", (sProductName ?? string.Empty).Replace("'", "''"));
                    }
                    else
                    {
                        // Otherwise rows must intersect the shape of the chart's first related
                        // AOI.
                        pQFilter = new SpatialFilterClass();
                        ISpatialFilter pSpatialFilter = (ISpatialFilter)pQFilter;
                        sChartType = PCatUtilities.GetChartType(pChart);
                        pSpatialFilter.Geometry = pChart.RelatedAOIs.Item(0).Shape;
                        pSpatialFilter.SearchOrder = esriSearchOrder.esriSearchOrderSpatial;
                        pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                        pSpatialFilter.GeometryField = m_pMultiFCAdapter.SourceFeatureClass.ShapeFieldName;
                        // Chart type "B" applies no attribute clause, so every intersecting
                        // boundary is taken. "Area Arrival" maps to level L, and any other type is
                        // used as the level itself. Boundaries of level B are always added, so
                        // type H gives "bdry_level = 'H' OR bdry_level = 'B'".
                        if(sChartType !="B")
                        {
                            if (sChartType == "Area Arrival")
                            { pSpatialFilter.WhereClause = string.Format("{0} = '{1}'", "bdry_level", "L"); }
                            else
                            { pSpatialFilter.WhereClause = string.Format("{0} = '{1}'", "bdry_level", (sChartType ?? string.Empty).Replace("'", "''")); }
                            pSpatialFilter.WhereClause = string.Format("{0} OR {1} = '{2}'", pSpatialFilter.WhereClause, "bdry_level", "B");
                        }
                    }
                    pQFilter.SubFields = "*";
                    // The selection is built against the source class that Validate gave the
                    // adapter.
                    ISelectionSet pSelectionSet = m_pMultiFCAdapter.SourceFeatureClass.Select(pQFilter, esriSelectionType.esriSelectionTypeHybrid,
                        esriSelectionOption.esriSelectionOptionNormal, null);

                    CreateNewMabas(pSelectionSet, pChart);

                    // Cancel is checked once per chart, after its features have been processed.
                    if (!m_pTrackCancel.Continue())
                    {
                        canceled = true;
                    }
                    // Commits this chart's edits and reopens the session for the next chart.
                    if (!canceled)
                    {
                        pSessionHelp.StopEditing(true);
                        pSessionHelp.StartEditing(false);                        
                    }
                }

                if (m_pTrackCancel.Progressor != null)
                {
                    m_pTrackCancel.Progressor.Hide();
                }

                // Without a cancel the last chart is committed and OK is returned. After a cancel
                // the open session is stopped without saving and the cancel message is shown.
                if (!canceled)
                {
                    pSessionHelp.StopEditing(true);
                    return aeroProcessExecuteResult.PROC_EXE_OK;
                }
                else
                {
                    pSessionHelp.StopEditing(false);
                    MessageBox.Show(m_pStrMessage);
                    return aeroProcessExecuteResult.PROC_EXE_CANCEL;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(apCreateMabas).Namespace, ex);
                // The session is stopped only if one was created and the workspace is still being
                // edited. A failure while stopping is also handled, so the method still returns
                // PROC_EXE_FAIL_SOFT.
                IWorkspaceEdit pWorkspaceEdit = m_pProductionDatabase != null ? m_pProductionDatabase.Workspace as IWorkspaceEdit : null;
                if (pSessionHelp != null && pWorkspaceEdit != null && pWorkspaceEdit.IsBeingEdited())
                {
                    try
                    {
                        pSessionHelp.StopEditing(false);
                    }
                    catch (Exception exStop)
                    {
                        ExceptionHandler.HandleException(typeof(apCreateMabas).Namespace, exStop);
                    }
                }
            }
            // Reached only after an exception was handled; any edit session still open at that
            // point has been stopped without saving the current chart's edits.
            return aeroProcessExecuteResult.PROC_EXE_FAIL_SOFT;
        }

        public void Init(IPCatInstanceList ipPCatInstanceList, int lHWD, ITrackCancel pTrackCancel)
        {
            try
            {
                m_ipPCatInstanceList = ipPCatInstanceList;
                m_pTrackCancel = pTrackCancel;
                // Execute uses this database's workspace for its edit session; Validate reads
                // AeroReferenceUtilities directly.
                m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(apCreateMabas).Namespace, ex);
            }
        }

        /// <summary>
        /// This method returns PROC_VALIDATE_OK if the process can be executed.
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            try
            {
                // Source
                IFeatureClass pSourceFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "AirBoundaryArea");
                if (pSourceFC == null)
                {
                    System.Windows.Forms.MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.MabasAirBdryAreaNotFound, ESRI.Production.Aviation.WelreTo.Properties.Resources.MabasCreate, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return aeroProcessValidateResult.PROC_ERROR_CAN_NOT_INITIALIZE;
                }
                // Multifeature
                IFeatureClass pMultiFeatureClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "MultiAirBoundaryAreas");
                if (pMultiFeatureClass == null)
                {
                    System.Windows.Forms.MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.MabasMulAirBdryAreaNotFound, ESRI.Production.Aviation.WelreTo.Properties.Resources.MabasCreate, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return aeroProcessValidateResult.PROC_ERROR_CAN_NOT_INITIALIZE;
                }

                // Each Validate call replaces the adapter with a new one bound to the two classes
                // just opened.
                m_pMultiFCAdapter = new MabaFeatureClassAdapter();
                m_pMultiFCAdapter.SourceFeatureClass = pSourceFC;
                m_pMultiFCAdapter.MultiFeatureClass = pMultiFeatureClass;

                return aeroProcessValidateResult.PROC_VALIDATE_OK;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(apCreateMabas).Namespace, ex);
            }
            return aeroProcessValidateResult.PROC_ERROR_CAN_NOT_INITIALIZE;
        }
        #endregion

        #region Private/Protected/Internal methods
        /// <summary>
        /// For each selected source feature, creates the combined feature for the chart and stores
        /// it with ShowIt set to No. Nothing happens for an empty selection. Cursor, source feature
        /// and the last held combined feature are released in the finally block.
        /// </summary>
        private void CreateNewMabas(ISelectionSet pSelectionSet, IPCatInstance pPCatInstance)
        {
            IFeatureCursor pFCursor = null;
            ICursor pCursor = null;
            IFeature pSourceFeature = null;
            IFeature pMultiFeature = null;

            try
            {
                // PRODUCT receives the chart's class name, while Execute's MAPID filter uses the
                // chart's path.
                string sProductName = pPCatInstance.PCatID.ClassName;

                if (pSelectionSet.Count > 0)
                {
                    m_pDebugger.PrintDebug(string.Format(Resources.MabasCreateMsg, pPCatInstance.PCatID.Path));
                    // A progress dialog gets a title, and a step progressor gets a range of 0 to
                    // the selection count with a step of 1.
                    if (m_pTrackCancel.Progressor != null)
                    {
                        if (m_pTrackCancel.Progressor is IProgressDialog2)
                        {
                            IProgressDialog2 pProgDialog = (IProgressDialog2)m_pTrackCancel.Progressor;
                            pProgDialog.Title = ESRI.Production.Aviation.WelreTo.Properties.Resources.MabasCreateMultiArea;
                            pProgDialog.ShowDialog();
                        }

                        if (m_pTrackCancel.Progressor is IStepProgressor)
                        {
                            IStepProgressor pStepPro = (IStepProgressor)m_pTrackCancel.Progressor;
                            pStepPro.MinRange = 0;
                            pStepPro.MaxRange = pSelectionSet.Count;
                            pStepPro.Position = 0;
                            pStepPro.StepValue = 1;
                            pStepPro.Message = string.Format(Resources.MabasCreateMsg, pPCatInstance.Name);
                            pStepPro.Show();
                        }
                    }
                    // The tracker is reset so that the per-feature Continue checks below start
                    // fresh for this chart.
                    m_pTrackCancel.Reset();

                    pSelectionSet.Search(null, false, out pCursor);
                    pFCursor = (IFeatureCursor)pCursor;
                    pSourceFeature = (IFeature)pFCursor.NextFeature();

                    int showIt_Fld = -1;
                    int updateTime_Fld = -1;
                    int product_Fld = -1;

                    bool boolFieldsFound = false;
                    bool boolShowItFld = false;
                    bool boolUpdateTimeFld = false;
                    bool boolProductFld = false;

                    // Stops when the cursor is exhausted or the user cancels; Execute then sees
                    // the same cancel on its own check.
                    while (pSourceFeature != null && m_pTrackCancel.Continue())
                    {
                        // A null adapter from Create skips the feature without writing anything.
                        IMultiFeatureAdapter pMFeatureAdapter = m_pMultiFCAdapter.Create(pSourceFeature, pPCatInstance);

                        if (pMFeatureAdapter != null)
                        {
                            // Field indexes are read once from the first created combined feature
                            // and reused for the rest, which assumes all of them share one class
                            // layout. A missing field (-1) is simply never written.
                            if (!boolFieldsFound)
                            {
                                showIt_Fld = pMFeatureAdapter.MultiFeature.Fields.FindField("ShowIt");
                                updateTime_Fld = pMFeatureAdapter.MultiFeature.Fields.FindField("LastUpdate");
                                product_Fld = pMFeatureAdapter.MultiFeature.Fields.FindField("PRODUCT");
                                boolFieldsFound = true;

                                if (showIt_Fld > -1) boolShowItFld = true;
                                if (updateTime_Fld > -1) boolUpdateTimeFld = true;
                                if (product_Fld > -1) boolProductFld = true;
                            }

                            // A combined feature is written only when ShowIt is null or not
                            // already No. One already at No keeps its LastUpdate and PRODUCT
                            // unchanged.
                            if (boolShowItFld)
                            {
                                if (Utilities.GetValueIsNull(pMFeatureAdapter.MultiFeature.get_Value(showIt_Fld)) ||
                                         (aeroShowIt)pMFeatureAdapter.MultiFeature.get_Value(showIt_Fld) != aeroShowIt.No)
                                {
                                    pMFeatureAdapter.MultiFeature.set_Value(showIt_Fld, aeroShowIt.No);
                                    if (boolUpdateTimeFld) pMFeatureAdapter.MultiFeature.set_Value(updateTime_Fld, DateTime.Now);
                                    if (boolProductFld) pMFeatureAdapter.MultiFeature.set_Value(product_Fld, sProductName);

                                    // The previously held combined feature is released before the
                                    // new one is held, so at most one is kept at a time.
                                    if (pMultiFeature != null)
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pMultiFeature);
                                        pMultiFeature = null;
                                    }
                                    pMultiFeature = pMFeatureAdapter.MultiFeature;
                                    // Each store gets its own edit session on the combined
                                    // feature's class, saved by StopEditing(true).
                                    EditSessionHelper pSessionHelper = new EditSessionHelper(pMultiFeature.Class as IFeatureClass);
                                    pSessionHelper.StartEditing(false);
                                    pMFeatureAdapter.MultiFeature.Store();

                                    pSessionHelper.StopEditing(true);
                                }
                            }
                        }

                        // Each source feature is released before the cursor advances, so only the
                        // current row is held.
                        if (pSourceFeature != null)
                        {
                            Marshal.ReleaseComObject(pSourceFeature);
                            pSourceFeature = null;
                        }
                        pSourceFeature = (IFeature)pFCursor.NextFeature();
                    }

                    // The shared error flag in modUtilities produces one error message per chart
                    // and is then cleared, so the next chart starts clean.
                    if (modUtilities.g_blnErrorOccured)
                    {
                        System.Windows.Forms.MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.MabasCreateError, ESRI.Production.Aviation.WelreTo.Properties.Resources.MabasCreate, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        modUtilities.g_blnErrorOccured = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(apCreateMabas).Namespace, ex);
            }
            finally
            {
                // Cleanup runs on normal exit and after a handled exception; a feature left over
                // from an interrupted loop is released here.
                if (pSourceFeature != null)
                {
                    Marshal.ReleaseComObject(pSourceFeature);
                    pSourceFeature = null;
                }
                if (pFCursor != null)
                {
                    Marshal.ReleaseComObject(pFCursor);
                    pFCursor = null;
                }
                if (pCursor != null)
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }
                if (pMultiFeature != null)
                {
                    Marshal.ReleaseComObject(pMultiFeature);
                    pMultiFeature = null;
                }
            }
        }

        #endregion
    }
}
