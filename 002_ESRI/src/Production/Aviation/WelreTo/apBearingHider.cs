/*
 * For each product catalog instance given to Init, the code works on one map, identified by the
 * instance's PCatID path. It reads that map's ATS route rows and the bearing annotation rows of
 * the two annotation classes into wrapper objects. BearingUtils and StackedBearingHider then
 * decide which bearings to show or hide. The computed route attribute values, and a ShowIt value
 * of 1 or 0 for each affected annotation, are written back through update cursors, with LastUpdate
 * stamped where that field exists. All writes share one edit session, which is saved only when no
 * cancel was seen. Execute relies on Init for the instance list, the database and the cancel
 * tracker, and on Validate, which selects the two annotation classes and is the only place that
 * opens the ATS routes class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Exposed to COM as an IAeroProcess. Its members expect Init first, then Validate, then
    /// Execute.
    /// </summary>
    [ComVisible(true)]
    [Guid("C311A8A8-EFBD-49D2-B4B5-78CB332EBCD3")]
    [ClassInterface(ClassInterfaceType.None)]
    public class apBearingHider : IAeroProcess
    {
        #region Feilds

        /// <summary>
        /// Feature-workspace view of the production database workspace. Init assigns it only when
        /// the production database is not null.
        /// </summary>
        IFeatureWorkspace           m_pAeroWorkspace;
        /// <summary>
        /// Bearing 1 annotation class. It is set through Wpt1FC or by the selection form in
        /// Validate, and its alias name tags the annotation wrappers read from it.
        /// </summary>
        IFeatureClass               m_pWpt1FC;
        /// <summary>
        /// Bearing 2 annotation class. It is set the same way as the bearing 1 class and its alias
        /// name tags its wrappers.
        /// </summary>
        IFeatureClass               m_pWpt2FC;
        /// <summary>
        /// ATS routes class. Validate opens it by name, and Execute both searches it and updates it
        /// with the same filter.
        /// </summary>
        IFeatureClass               m_pATSRoutesFC;
        /// <summary>
        /// Cancel tracker from Init or CancelTracker. Execute polls it after each hiding pass and
        /// after each map, and hides its progressor at the end.
        /// </summary>
        ITrackCancel                m_pTrackCancel;

        /// <summary>
        /// Production Database object
        /// </summary>
        IProductionDatabase         m_pProductionDatabase;
        /// <summary>
        /// Production Library object
        /// </summary>
        IProductLibrary             m_pProductLibrary;
        /// <summary>
        /// Collection contains instance classes
        /// </summary>
        IPCatInstanceList           m_ipPCatInstanceList;

        /// <summary>
        /// Holds hWD
        /// </summary>
        int                         m_lHWnd;

        #endregion

        #region IAPPluginRegister Implementations

        /// <summary>
        /// registers aeronautical component category
        /// </summary>
        /// <param name="regKey">regkey string to pass to underlying method</param>
        [ComRegisterFunction()]
        private static void Reg(string regKey)
        {
            // Adds this class to the aeronautical process component category when the assembly is
            // registered for COM.
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.IAeroProcessComponenetCategory.Register(regKey);
        }

        /// <summary>
        /// unregisters component category
        /// </summary>
        /// <param name="regKey">regkey string to pass to underlying method</param>
        [ComUnregisterFunction()]
        private static void Unreg(string regKey)
        {
            // Removes this class from the same component category when the assembly is
            // unregistered.
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.IAeroProcessComponenetCategory.UnRegister(regKey);
        }
        #endregion

        #region IAeroProcess Members


        #region IAeroProcess Members

        /// <summary>
        /// Execute method
        /// </summary>
        /// <returns></returns>
        public aeroProcessExecuteResult Execute()
        {

            // With no instances the method returns before an edit session is started, so nothing
            // is opened or left to close.
            if (m_ipPCatInstanceList.Count == 0) return aeroProcessExecuteResult.PROCESS_EXECUTE_RESULT_NOT_EXECUTED;

            // Declared outside the try so the catch block can stop the edit session.
            EditSessionHelper pEditSession = null;
            ISelectionSet pMapSelection = null;

            IQueryFilter pQueryFilter = null;
            IPCatInstance pCatInst = null;

            //===BEGIN  BRAVO-019  02/09/2012===
            StackedBearingHider pObjStackedHider = null;
            BearingUtils pObjUtils = null;
            //===END    BRAVO-019  02/09/2012===

            bool bCancel = false;
            string strMapName = string.Empty;
            int intCount = 0;

            // The route cursors are declared here so the catch block can release whichever of them
            // is still open.
            ICursor pATSRouteCursor = null;
            IRow pATSRouteRow = null;

            IFeatureCursor pATSFeatureCursor = null;
            IFeature pATSFeature = null;

            try
            {
                // One filter serves the route search and, later, the route update cursor. Both
                // therefore visit the same rows of the current map.
                pQueryFilter = new QueryFilter();

                // Every edit made below for every map happens inside this single session. It is
                // stopped with saving only at the end of a run that was not cancelled.
                pEditSession = new EditSessionHelper(m_pProductionDatabase.Workspace as IWorkspaceEdit);
                pEditSession.StartEditing(false);

                // The cancel flag is tested only here, so a map that is in progress when a cancel
                // is seen still finishes its write-back.
                while (intCount < m_ipPCatInstanceList.Count && !bCancel)
                {
                    //===BEGIN  BRAVO-019  02/09/2012===
                    pObjStackedHider = new StackedBearingHider();
                    pObjUtils = new BearingUtils();
                    //===END    BRAVO-019  02/09/2012===
                    pCatInst = m_ipPCatInstanceList.Item(intCount);
                    // The instance path is used as the MapID value in both the route query and the
                    // annotation query.
                    strMapName = pCatInst.PCatID.Path;

                    //Defect#CHD201205_12316 Distance Bearing reSequence tool does not work.
                    //Following fixes make sure that we handl Zero record in Route Feature Class.
                    string[] strATSRoutesFieldNames = {"wpt1_key", "wpt2_key","wpt1_brg","wpt2_brg",
															"wpt1_desc_1", "wpt2_desc_1", "fc_subtype", "ShowIt",
															"t_flag", "MapID", "direction", "ats_ident", "Wpt1AnnoAbbrIt",
																"Wpt2AnnoAbbrIt", "course_grid", "status", "freq_class", "LastUpdate"};
                    // Fields the annotation wrappers read. The ShowIt entry of the resulting index
                    // maps is later used directly to write ShowIt.
                    string[] strBearAnnoFieldNames = {"FeatureID", "ShowIt", "MapID" };

                    //===BEGIN  BRAVO-019  02/09/2012===
                    Dictionary<string, int> oATSFieldIdxDict = SummaryTableUtilities.GetFieldIndices(m_pATSRoutesFC.Fields, strATSRoutesFieldNames, true);
                    // Name-to-index maps for each annotation class, handed to every BearingAnnoRow
                    // built from that class.
                    Dictionary<string, int> oWpt1FieldIdxDict = SummaryTableUtilities.GetFieldIndices(m_pWpt1FC.Fields, strBearAnnoFieldNames, true);
                    Dictionary<string, int> oWpt2FieldIdxDict = SummaryTableUtilities.GetFieldIndices(m_pWpt2FC.Fields, strBearAnnoFieldNames, true);
                    //===END    BRAVO-019  02/09/2012===

                    pQueryFilter.WhereClause = string.Format("{0} <> {1} AND {0} <> {2} AND {3} = '{4}'",
                        "fc_subtype", 7, 8, "MAPID", strMapName);
                    // All fields are requested because the wrappers read their values through the
                    // index map built above.
                    pQueryFilter.SubFields = "*";

                    // This search does not recycle rows, so each row is its own object; it is
                    // wrapped and then released before the next NextRow.
                    pATSRouteCursor = (ICursor)m_pATSRoutesFC.Search(pQueryFilter, false);
                    pATSRouteRow = pATSRouteCursor.NextRow();
                    List<ATSAnnoHiderRow> oATSAnnoHiderList = new List<ATSAnnoHiderRow>();

                    while (pATSRouteRow !=null)
                    {
                        ATSAnnoHiderRow oATSAnnoHiderRow = new ATSAnnoHiderRow(pATSRouteRow, oATSFieldIdxDict);

                        // Rows whose wrapper reports OID -99999 are left out of the list, so
                        // neither hiding pass ever sees them.
                        if (oATSAnnoHiderRow.OID != -99999) oATSAnnoHiderList.Add(oATSAnnoHiderRow);

                        if (pATSRouteRow != null)
                        {
                            // Each row is released as soon as it has been wrapped, so COM
                            // references do not pile up over a long route table.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pATSRouteRow);
                            pATSRouteRow = null;
                        }

                        pATSRouteRow = pATSRouteCursor.NextRow();
                    }

                    //===BEGIN  BRAVO-019  02/09/2012===
                    // Sort the ATS routes so that the route anno hider for each route
                    //   will consistently look at the other routes in the same sequence.
                    oATSAnnoHiderList.Sort();
                    //===END    BRAVO-019  02/09/2012===

                    if (pATSRouteCursor != null)
                    {
                        // The read cursor is released before the update cursor on the same class
                        // is opened further down.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pATSRouteCursor);
                        pATSRouteCursor = null;
                    }

                    // Annotations of both classes go into one list. Each wrapper keeps its class
                    // alias name, which is how the filters below split them back per class.
                    List<BearingAnnoRow> oBearingAnnoList = new List<BearingAnnoRow>();
                    // A separate filter that selects only by MapID, used for both annotation
                    // classes and their later update cursors. For a path M1 it reads MAPID = 'M1'.
                    IQueryFilter pQF = new QueryFilter();
                    pQF.WhereClause = String.Format("{0} = '{1}'", "MAPID", strMapName);
                    // This cursor recycles rows, so each row's values are copied into a
                    // BearingAnnoRow before the next NextRow call.
                    ICursor pBearCur = m_pWpt1FC.Search(pQF, true) as ICursor;
                    IRow pBearRow = pBearCur.NextRow();

                    //Defect#CHD201205_12316 Distance Bearing reSequence tool does not work.
                    //Following fixes make sure that we handle Zero record in Bearing Anno FC. BRAVO-2796.
                    while (pBearRow != null)
                    {
                        // Wrapped with the bearing 1 field map and alias name.
                        BearingAnnoRow oBearingAnno = new BearingAnnoRow(pBearRow, oWpt1FieldIdxDict, m_pWpt1FC.AliasName);
                        oBearingAnnoList.Add(oBearingAnno);
                        if (pBearRow != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pBearRow);
                            pBearRow = null;
                        }
                        pBearRow = pBearCur.NextRow();
                    }

                    if (pBearCur != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pBearCur);
                        pBearCur = null;
                    }
                    // The same MapID filter is reused for the bearing 2 class.
                    pBearCur = m_pWpt2FC.Search(pQF, true) as ICursor;
                    pBearRow = pBearCur.NextRow();

                    while (pBearRow != null)
                    {
                        // Wrapped with the bearing 2 field map and alias name, so these wrappers
                        // can later be told apart from the bearing 1 wrappers.
                        BearingAnnoRow oBearingAnno = new BearingAnnoRow(pBearRow, oWpt2FieldIdxDict, m_pWpt2FC.AliasName);
                        oBearingAnnoList.Add(oBearingAnno);
                        if (pBearRow != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pBearRow);
                            pBearRow = null;
                        }
                        pBearRow = pBearCur.NextRow();
                    }

                    if (pBearCur != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pBearCur);
                        pBearCur = null;
                    }

                    // When the map has no routes, both hiding passes are skipped.
                    if (oATSAnnoHiderList.Count > 0)
                    {
                        //===BEGIN  BRAVO-019  02/09/2012===
                        pObjUtils.HideBearingsForConsecutiveRoutes(oATSAnnoHiderList, m_pWpt1FC, m_pWpt2FC, oBearingAnnoList, m_pTrackCancel);

                        // A cancel seen after the first pass stops the overlapping-route pass from
                        // running.
                        if (!m_pTrackCancel.Continue())
                        {
                            bCancel = true;
                        }
                        //===END    BRAVO-019  02/09/2012===

                        if (!bCancel)
                        {
                            //===BEGIN  BRAVO-019  02/09/2012===
                            pObjStackedHider.HideBearingsForOverlappingRoutes(oATSAnnoHiderList, m_pWpt1FC, m_pWpt2FC, oBearingAnnoList, m_pTrackCancel);

                            if (!m_pTrackCancel.Continue())
                            {
                                bCancel = true;
                            }
                            //===END    BRAVO-019  02/09/2012===
                        }
                    }
                    // This check also covers maps without routes. The current map's write-back
                    // below still runs after a cancel, but the session is later stopped without
                    // saving.
                    if (!m_pTrackCancel.Continue())
                    {
                        bCancel = true;
                    }
                    // Advanced before the write-back, so the loop test sees the next instance even
                    // if an exception is thrown later.
                    intCount++;

                    //===BEGIN  BRAVO-019  02/09/2012===
                    // Only update if something's been applied or hidden.
                    int index = -1;

                    // The routes are rewritten only when the consecutive pass recorded values.
                    // That dictionary is keyed by route OID, and each value maps a field name to a
                    // computed integer.
                    if (pObjUtils.m_oATSAnnoHiderDict.Count > 0)
                    {
                        // The update cursor uses the same filter as the read, so it visits exactly
                        // the routes that were passed to the hiders.
                        pATSFeatureCursor = m_pATSRoutesFC.Update(pQueryFilter, false);

                        pATSFeature = pATSFeatureCursor.NextFeature();

                        string strFieldName = string.Empty;
                        int intFieldIndex = -1;
                        if (pATSFeature != null)
                        {
                            // The LastUpdate position is taken from the first feature and stays -1
                            // when the field is absent. This shared index variable is reassigned
                            // before each annotation update.
                            index = pATSFeature.Fields.FindField("LastUpdate");
                        }

                        while (pATSFeature != null)
                        {
                            // The feature is wrapped again, only to get its OID through the same
                            // field map that the read step used.
                            ATSAnnoHiderRow poATSAnnoHiderRow = new ATSAnnoHiderRow(pATSFeature, oATSFieldIdxDict);

                            if (pObjUtils.m_oATSAnnoHiderDict.ContainsKey(poATSAnnoHiderRow.OID))
                            {
                                Dictionary<string, int> pATSAnnoHiderFields = pObjUtils.m_oATSAnnoHiderDict[poATSAnnoHiderRow.OID];

                                bool attributeNeedsUpdate = false;
                                foreach (string strKey in pATSAnnoHiderFields.Keys)
                                {
                                    int intCalculatedValue = pATSAnnoHiderFields[strKey];
                                    // Field names that the class lacks give -1 and are skipped.
                                    intFieldIndex = pATSFeature.Fields.FindField(strKey);

                                    if (intFieldIndex >= 0)
                                    {
                                        // The value is compared as an integer read with -1 as the
                                        // default. For example, a current 1 and a computed 0
                                        // writes 0 and marks the feature changed, while equal
                                        // values cause no write.
                                        int currentVal = SummaryTableUtilities.GetValue<int>(pATSFeature, intFieldIndex, -1);

                                        if (currentVal != intCalculatedValue)
                                        {
                                            pATSFeature.set_Value(intFieldIndex, intCalculatedValue);
                                            attributeNeedsUpdate = true;
                                        }
                                    }
                                }

                                //Fixed Defect#CHD201204_11814 Show Bearing on ATS routes not turned off
                                // Need to have an update only if something was hidden or applied.
                                if (attributeNeedsUpdate)
                                {
                                    // LastUpdate is stamped only on features that had at least one
                                    // field changed, just before Store.
                                    if (index != -1)
                                    {
                                        pATSFeature.set_Value(index, DateTime.Now);
                                    }
                                    pATSFeature.Store();
                                }
                            }

                            if (pATSFeature != null)
                            {
                                // Every feature is released, whether or not it was stored.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(pATSFeature);
                                pATSFeature = null;
                            }
                            pATSFeature = pATSFeatureCursor.NextFeature();
                        }
                    }
                    //===END    BRAVO-019  02/09/2012===

                    if (pATSFeatureCursor != null)
                    {
                        // The cursor is released at the end of each map, including maps where it
                        // was never opened.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pATSFeatureCursor);
                        pATSFeatureCursor = null;
                    }

                    // Collect the bearing annotation features whose ShowIt value has to change.
                    List<int> oWpt1ShowList = pObjUtils.m_oVisibleBearingAnnoList
                        .Where(oBearingRow => oBearingRow.AnnotationClassName == m_pWpt1FC.AliasName && ((int)oBearingRow.Show_It == 0 || oBearingRow.Show_It == aeroShowIt.Null))
                        .Select(oBearingRow => oBearingRow.OID).ToList();
                    // A hidden bearing 1 annotation qualifies only when its ShowIt is Yes or Null.
                    // A hidden annotation whose ShowIt is already 0 lands in no list and is not
                    // rewritten.
                    List<int> oWpt1HideList = pObjUtils.m_oHiddenBearingAnnoList
                        .Where(oBearingRow => oBearingRow.AnnotationClassName == m_pWpt1FC.AliasName && (oBearingRow.Show_It == aeroShowIt.Yes || oBearingRow.Show_It == aeroShowIt.Null))
                        .Select(oBearingRow => oBearingRow.OID).ToList();
                    // Annotations hidden by the overlapping-route pass are merged in under the
                    // same rule.
                    oWpt1HideList.AddRange(pObjStackedHider.m_oHiddenBearingAnnoList
                        .Where(oBearingRow => oBearingRow.AnnotationClassName == m_pWpt1FC.AliasName && (oBearingRow.Show_It == aeroShowIt.Yes || oBearingRow.Show_It == aeroShowIt.Null))
                        .Select(oBearingRow => oBearingRow.OID).ToList());

                    // Bearing 2 annotations are selected by the same rules as bearing 1, filtered
                    // by the bearing 2 alias name.
                    List<int> oWpt2ShowList = pObjUtils.m_oVisibleBearingAnnoList
                        .Where(oBearingRow => oBearingRow.AnnotationClassName == m_pWpt2FC.AliasName && ((int)oBearingRow.Show_It == 0 || oBearingRow.Show_It == aeroShowIt.Null))
                        .Select(oBearingRow => oBearingRow.OID).ToList();
                    // Hidden bearing 2 annotations from the consecutive pass, kept when their
                    // ShowIt is Yes or Null.
                    List<int> oWpt2HideList = pObjUtils.m_oHiddenBearingAnnoList
                        .Where(oBearingRow => oBearingRow.AnnotationClassName == m_pWpt2FC.AliasName && (oBearingRow.Show_It == aeroShowIt.Yes || oBearingRow.Show_It == aeroShowIt.Null))
                        .Select(oBearingRow => oBearingRow.OID).ToList();
                    // Hidden bearing 2 annotations from the overlapping pass are merged in the
                    // same way.
                    oWpt2HideList.AddRange(pObjStackedHider.m_oHiddenBearingAnnoList
                        .Where(oBearingRow => oBearingRow.AnnotationClassName == m_pWpt2FC.AliasName && (oBearingRow.Show_It == aeroShowIt.Yes || oBearingRow.Show_It == aeroShowIt.Null))
                        .Select(oBearingRow => oBearingRow.OID).ToList());

                    IFeature pBearFeature = null;
                    IFeatureCursor pBearFeatureCursor = null;

                    // Update the Bearing 1 annotation features.
                    if (oWpt1ShowList.Count > 0 || oWpt1HideList.Count > 0)
                    {
                        // The update cursor visits every annotation of the map and matches each
                        // one by OID against the two lists.
                        pBearFeatureCursor = m_pWpt1FC.Update(pQF, false);
                        pBearFeature = pBearFeatureCursor.NextFeature();

                        if (pBearFeature != null)
                        {
                            // The bearing 1 class's own LastUpdate position replaces the routes
                            // class's position here.
                            index = pBearFeature.Fields.FindField("LastUpdate");
                        }

                        while (pBearFeature != null)
                        {
                            // The show list is tested first, so an OID that appears in both lists
                            // ends up with ShowIt set to 1.
                            if (oWpt1ShowList.Contains(pBearFeature.OID))
                            {
                                if (index != -1)
                                {
                                    pBearFeature.set_Value(index, DateTime.Now);
                                }
                                // ShowIt is written through the index from the bearing 1 field
                                // map.
                                pBearFeature.set_Value(oWpt1FieldIdxDict["ShowIt"], 1);
                                pBearFeature.Store();
                            }
                            else if (oWpt1HideList.Contains(pBearFeature.OID))
                            {
                                if (index != -1)
                                {
                                    pBearFeature.set_Value(index, DateTime.Now);
                                }
                                // Hidden annotations get ShowIt set to 0 and are stored.
                                pBearFeature.set_Value(oWpt1FieldIdxDict["ShowIt"], 0);
                                pBearFeature.Store();
                            }

                            if (pBearFeature != null)
                            {
                                // Each feature is released whether it matched a list or not.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(pBearFeature);
                                pBearFeature = null;
                            }
                            pBearFeature = pBearFeatureCursor.NextFeature();
                        }
                    }

                    if (pBearFeatureCursor != null)
                    {
                        // Released here, and set to null so the bearing 2 block starts clean.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pBearFeatureCursor);
                        pBearFeatureCursor = null;
                    }

                    // Update the Bearing 2 annotation features.
                    if (oWpt2ShowList.Count > 0 || oWpt2HideList.Count > 0)
                    {
                        // Same update pass for the bearing 2 class, matched against the bearing 2
                        // lists.
                        pBearFeatureCursor = m_pWpt2FC.Update(pQF, false);
                        pBearFeature = pBearFeatureCursor.NextFeature();

                        if (pBearFeature != null)
                        {
                            // LastUpdate position in the bearing 2 class.
                            index = pBearFeature.Fields.FindField("LastUpdate");
                        }

                        while (pBearFeature != null)
                        {
                            // The show test comes first, as in the bearing 1 pass.
                            if (oWpt2ShowList.Contains(pBearFeature.OID))
                            {
                                if (index != -1)
                                {
                                    pBearFeature.set_Value(index, DateTime.Now);
                                }
                                // ShowIt is written through the bearing 2 field map index.
                                pBearFeature.set_Value(oWpt2FieldIdxDict["ShowIt"], 1);
                                pBearFeature.Store();
                            }
                            else if (oWpt2HideList.Contains(pBearFeature.OID))
                            {
                                if (index != -1)
                                {
                                    pBearFeature.set_Value(index, DateTime.Now);
                                }
                                // Hidden bearing 2 annotations get ShowIt set to 0.
                                pBearFeature.set_Value(oWpt2FieldIdxDict["ShowIt"], 0);
                                pBearFeature.Store();
                            }

                            if (pBearFeature != null)
                            {
                                // The feature is released before the next one is fetched.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(pBearFeature);
                                pBearFeature = null;
                            }
                            pBearFeature = pBearFeatureCursor.NextFeature();
                        }
                    }

                    if (pBearFeatureCursor != null)
                    {
                        // Released at the end of each map's iteration.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pBearFeatureCursor);
                        pBearFeatureCursor = null;
                    }
                }

                // The progressor is hidden after the loop ends, whether it ended normally or
                // through a cancel.
                m_pTrackCancel.Progressor.Hide();

                if (!bCancel)
                {
                    // Saves the edits of all processed maps together.
                    pEditSession.StopEditing(true);
                    return aeroProcessExecuteResult.PROCESS_EXECUTE_RESULT_OK;
                }
                else
                {
                    // Discards the edits of every map processed in this run, not only the map that
                    // was in progress when the cancel came, then tells the user.
                    pEditSession.StopEditing(false);
                    MessageBox.Show(Properties.Resources.ProcessCancle);
                    return aeroProcessExecuteResult.PROCESS_EXECUTE_RESULT_CANCEL;
                }
            }
            catch (Exception ex)
            {
                // On an exception the open cursors are released and the edit session opened
                // above is stopped without saving.
                if (pATSRouteCursor != null) Marshal.ReleaseComObject(pATSRouteCursor);
                // Releases the route update cursor if the exception came while it was open.
                if (pATSFeatureCursor != null) Marshal.ReleaseComObject(pATSFeatureCursor);
                if (pEditSession != null)
                {
                    // Stopping without saving is wrapped in its own try, so a failure here cannot
                    // replace the original exception that is handled below.
                    try { pEditSession.StopEditing(false); }
                    catch (Exception) { }
                }
                ExceptionHandler.HandleException(typeof(ATSDistAnnoHider).Namespace, ex);
                // After the handler runs, the result is ERROR.
                return aeroProcessExecuteResult.PROCESS_EXECUTE_RESULT_ERROR;
            }
        }

        /// <summary>
        /// Validate method
        /// </summary>
        /// <returns></returns>
        public aeroProcessValidateResult Validate()
        {
            string sFCWpt = string.Empty;
            int iWpt1Field = 0;
            int iWpt2Field = 0;
            int iFreqClassField = 0;
            int iATSFilterField = 0;

            try
            {
                // Both the production database and the product library must have open workspaces
                // before anything else is checked.
                if (m_pProductionDatabase.Workspace == null || m_pProductLibrary.Workspace == null)
                {
                    MessageBox.Show(Properties.Resources.NotConnectAWorkSpace,
                        Properties.Resources.ATSBearHiding,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    return aeroProcessValidateResult.PROCESS_VALIDATE_RESULT_INVALID;
                }

                // When either annotation class is unset, the user is asked to pick both through
                // the form.
                if (m_pWpt1FC == null || m_pWpt2FC == null)
                {
                    ESRI.Production.Aviation.WelreTo.Forms.SelectAnnotationClassesForm frm = new Forms.SelectAnnotationClassesForm();
                    frm.Initialize("Bearing 1", "Bearing1_Anno", "ATSRoutes", "Bearing 2", "Bearing2_Anno");
                    frm.ShowDialog();

                    // The form's choices are kept only if the dialog was not cancelled. A
                    // cancelled dialog leaves the fields as they were, and the next check catches
                    // that.
                    if (!frm.WasCanceled)
                    {
                        m_pWpt1FC = frm.FeatureClass1;
                        m_pWpt2FC = frm.FeatureClass2;
                    }
                }

                // Reached with a missing class either after a cancelled dialog or when the form
                // returned no class.
                if (m_pWpt1FC == null || m_pWpt2FC == null)
                {
                    MessageBox.Show(string.Format(Properties.Resources.NoAnnotationClassSelected, "Bearing"),
                        Properties.Resources.ATSBearHiding,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return aeroProcessValidateResult.PROCESS_VALIDATE_RESULT_INVALID;
                }

                // The helper is given both annotation classes and returns the name of the linked
                // ATS routes class.
                sFCWpt = modPublicUtils.getLinkedATSRoutesFCName(m_pWpt1FC, m_pWpt2FC);

                // When no linked routes class name comes back, validation fails. The name is only
                // tested here.
                if (sFCWpt == string.Empty)
                {
                    MessageBox.Show(Properties.Resources.ATSRFCWpt1Wpt2);
                    return aeroProcessValidateResult.PROCESS_VALIDATE_RESULT_INVALID;
                }

                //       No Need to get Field References from ATSRoute_Anno..Use the field references from ATSRoute FeatureClass 
                //       Collecting Field References
                m_pATSRoutesFC = ESRI.Production.Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass(
                    AeroReferenceUtilities.ProductionDatabase.Workspace, "ATSRoutes");
                // The routes class must have these four fields; if any one is missing, validation
                // fails.
                iWpt1Field = m_pATSRoutesFC.Fields.FindField("wpt1_key");
                iWpt2Field = m_pATSRoutesFC.Fields.FindField("wpt2_key");
                iFreqClassField = m_pATSRoutesFC.Fields.FindField("freq_class");
                iATSFilterField = m_pATSRoutesFC.Fields.FindField("t_flag");

                if (iWpt1Field == -1 || iWpt2Field == -1 || iFreqClassField == -1 || iATSFilterField == -1)
                {
                    MessageBox.Show(Properties.Resources.FCNotLocatedAllFeilds, string.Empty,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return aeroProcessValidateResult.PROCESS_VALIDATE_RESULT_INVALID;
                }

                return aeroProcessValidateResult.PROCESS_VALIDATE_RESULT_VALID;
            }
            catch (Exception ex)
            {
                // Any exception is handled and reported as INVALID.
                ExceptionHandler.HandleException(typeof(ATSDistAnnoHider).Namespace, ex);
                return aeroProcessValidateResult.PROCESS_VALIDATE_RESULT_INVALID;
            }
        }

        /// <summary>
        /// Initialize method
        /// </summary>
        /// <param name="ipPCatInstanceList"></param>
        /// <param name="lHWD"></param>
        /// <param name="pTrackCancel"></param>
        public void Init(IPCatInstanceList ipPCatInstanceList, int lHWD, ITrackCancel pTrackCancel)
        {
            try
            {
                // The instance list is stored as given. Execute reads its Count and items.
                m_ipPCatInstanceList = ipPCatInstanceList;

                // The product library and the production database come from
                // AeroReferenceUtilities, and Validate checks both of their workspaces.
                m_pProductLibrary = AeroReferenceUtilities.ProductLibrary;
                m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;

                //open needed workspaces
                if (m_pProductionDatabase != null)
                    m_pAeroWorkspace = (ESRI.ArcGIS.Geodatabase.IFeatureWorkspace)m_pProductionDatabase.Workspace;

                // The window handle is stored but not read by the code here.
                m_lHWnd = lHWD;
                // Execute needs this tracker; CancelTracker can replace it later.
                m_pTrackCancel = pTrackCancel;
            }
            catch (Exception ex)
            {
                // Exceptions are handled here and not rethrown, so fields after the failing step
                // may stay unset.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Name property
        /// </summary>
        public string Name
        {
            // The process name comes from resources and is the same text used as the caption of
            // Validate's message boxes.
            get { return Properties.Resources.ATSBearHiding; }
        }

        /// <summary>
        /// Description property
        /// </summary>
        public string Description
        {
            // The description text comes from resources.
            get { return Properties.Resources.ATSHideRoute; }
        }
        #endregion

        /// <summary>
        /// Setting both class properties beforehand lets Validate skip the selection form.
        /// </summary>
        public IFeatureClass Wpt1FC { get { return m_pWpt1FC; } set { m_pWpt1FC = value; } }
        public IFeatureClass Wpt2FC { get { return m_pWpt2FC; } set { m_pWpt2FC = value; } }
        /// <summary>
        /// Write-only property that replaces the tracker given to Init.
        /// </summary>
        public ITrackCancel CancelTracker { set { m_pTrackCancel=value; } }
        #endregion
    }
}
