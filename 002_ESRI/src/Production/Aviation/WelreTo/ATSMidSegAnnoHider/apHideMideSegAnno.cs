/*
 * Runs as an aeronautical process that decides, for each chosen chart instance (pcat), which
 * mid-segment annotation features to show and which to hide, then writes that choice to their
 * ShowIt field inside one edit session. Callers must call Init, then set or pick the annotation
 * class, then Validate, and only then Execute, because Execute relies on the instance list,
 * progressor, cancel tracker and both feature classes those steps store. For each instance,
 * Execute loads the matching ATS routes into ATSMidSegAnnoHiderRow objects, sorts route OIDs into
 * a show list and a hide list through ChangeVisibility, then walks the annotation features under
 * the same MAPID filter and matches their featureid against those lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Editor;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aeronautical.Engine.Utilities;
using Microsoft.Win32;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aviation.WelreTo.Properties;

namespace ESRI.Production.Aviation.WelreTo.ATSMidSegAnnoHider
{
    [ComVisible(true)]
    [Guid("5BFA8BF6-E0C2-47D6-A533-3A141D88461D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("apHideMideSegAnno_NET.apHideMideSegAnno")]
    public class apHideMideSegAnno : IAeroProcess
    {
        #region Registration

        /// <summary>
        /// Runs during COM registration to enter this class in the aero process component category
        /// so the host can list it; Unreg removes it again.
        /// </summary>
        [ComRegisterFunction]
        static private void Reg(string regKey)
        {
            //Add the ArcGIS component category registration here
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.IAeroProcessComponenetCategory.Register(regKey);
        }

        [ComUnregisterFunction]
        static private void Unreg(string regKey)
        {
            //Remove the ArcGIS component category registration here
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.IAeroProcessComponenetCategory.UnRegister(regKey);
        }

        #endregion


        /// <summary>
        /// Member Variales
        /// </summary>
        #region Member Variables
        IWorkspace m_pAeroWorkspace = null;
        IFeatureClass m_pATSRoutes = null;
        IFeatureClass m_pATSMidSegAnno = null;
        ITrackCancel m_pTrackCancel = null;
        IProductionDatabase m_pProductionDatabase = null;
        IPCatInstanceList m_ipPCatInstanceList = null;
        IStepProgressor m_pStepProg = null;
        /// <summary>
        /// OIDs of ATS route features whose annotation should get ShowIt 1; filled by
        /// ChangeVisibility and read in the update pass against each annotation's featureid.
        /// </summary>
        List<int>   m_showAnnoList = new List<int>();
        /// <summary>
        /// OIDs whose annotation should get ShowIt 0; an OID in both lists ends up shown, because
        /// the update pass tests the show list first.
        /// </summary>
        List<int>   m_hideAnnoList = new List<int>();
        #endregion Member Variables

        //Class Constructor
        public apHideMideSegAnno() { }

        /// <summary>
        /// Member Properties
        /// </summary>
        #region Member Properties
        public string Description
        {
            // Text comes from the resource file; if the lookup throws, the exception is reported
            // and null is returned.
            get
            {
                try{
                    return Resources.ATSMidSegAnnoHider_Description;
                }catch(Exception exc){
                    ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(apHideMideSegAnno).Namespace, exc);
                }
                return null;
                
            }
        }
        public string Name
        {
            // Same pattern as Description: resource text, or null after the handler reports an
            // error.
            get
            {
                try
                {
                    return Resources.ATSMidSegAnnoHider_Name;
                }
                catch (Exception exc)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(apHideMideSegAnno).Namespace, exc);
                }
                return null;
                
            }
        }
        #endregion Member Properties

        /// <summary>
        /// Member Methods
        /// </summary>
        #region Member Methods

        #region IAeroProcess Members

        public aeroProcessExecuteResult Execute()
        {
            #region Step 1: Check pcat instance list

            // An empty instance list returns NothingToProcess before any edit session is opened,
            // so there is nothing to close.
            if (m_ipPCatInstanceList.Count == 0)
            {
                return aeroProcessExecuteResult.aeroProcessExecuteResultNothingToProcess;
            }
            #endregion

            IQueryFilter pQF = null;

            IFeatureCursor pATSRoutesCurs = null;
            IFeature pATSRouteFeat = null;

            IFeatureCursor pATSMidSegsCursor = null;
            IFeature pFeature = null;

            EditSessionHelper EditHelper = null;
            try
            {
                bool userCanceled = false;

                #region Step 2: Edit session management

                // Edits go through a helper on the production workspace; StopEditing is called
                // with true only after a full run that was not cancelled.
                EditHelper = new EditSessionHelper(m_pAeroWorkspace as IWorkspaceEdit);

                EditHelper.StartEditing(false);

                #endregion

                #region Step 3: Open Feature class & field index cache
                // ATSMidSegAnnoHiderRow reads every name here except LastUpdate from this map by
                // key, so adding a column to the row means adding its name here too.
                string[] strFieldNames = {  "wpt1_key",
                                            "wpt2_key",
                                            "wpt1_desc_1",
                                            "wpt2_desc_1",
                                            "ats_ident",
                                            "t_flag",
                                            "total_dist",
                                            "MapID",
                                            "LastUpdate"};

                Dictionary<string, int> fieldIndices = SummaryTableUtilities.GetFieldIndices(m_pATSRoutes.Fields, strFieldNames, true);

                #endregion

                #region Step 4: Process each pcat instance in list

                int i = 0;
                int nRowCount = 0;
                IPCatInstance pPCatInstance;
                string pCatId = string.Empty;

                // The outer loop walks the instances by index and stops early once the cancel
                // tracker reports a cancel.
                while ((i < m_ipPCatInstanceList.Count) && (!userCanceled))
                {

                    pPCatInstance = m_ipPCatInstanceList.Item(i);

                    pCatId = pPCatInstance.PCatID.Path;

                    #region Step 5: Get all route for passed PCatID

                    // Initialize query filter to get the selected pcat record. 
                    pQF = new QueryFilterClass();
                    pQF.SubFields = "*";
                    // Single quotes in the pcat path are doubled so the value stays one SQL string
                    // literal, e.g. a path a'b gives MAPID = 'a''b'; a null path becomes an empty
                    // string.
                    pQF.WhereClause = string.Format("{0} = '{1}'", "MAPID", (pCatId ?? string.Empty).Replace("'", "''"));
                    pATSRoutesCurs = m_pATSRoutes.Search(pQF, false);
                    pATSRouteFeat = pATSRoutesCurs.NextFeature();
                    List<ATSMidSegAnnoHiderRow> routeList = new List<ATSMidSegAnnoHiderRow>();

                    //Save all route to list
                    while (pATSRouteFeat != null) 
                    {
                        // Each feature's values are copied into a row object, so the COM feature
                        // can be released at once instead of being held while the cursor advances.
                        ATSMidSegAnnoHiderRow routeRow = new ATSMidSegAnnoHiderRow(pATSRouteFeat, fieldIndices);

                        if (routeRow.OID != -99999)
                            routeList.Add(routeRow);

                        if (pATSRouteFeat != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pATSRouteFeat);
                            pATSRouteFeat = null;
                        }
                        pATSRouteFeat = pATSRoutesCurs.NextFeature();

                    }
                    if (pATSRoutesCurs != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pATSRoutesCurs);
                        pATSRoutesCurs = null;
                    }

                    //filter the list to only routes that intersect a navaid point
                    ATSMidSegAnnoHiderRow ipRouteRow = null;
                    ATSMidSegAnnoHiderRow opRouteRow = null;

                    // Only routes with a navaid at either end are decided here, but every route in
                    // routeList stays a candidate in the neighbour search below.
                    List<ATSMidSegAnnoHiderRow> NavRouteList = routeList.Where(oATSRouteRow => (
                                                       oATSRouteRow.IsWPT1Nav || oATSRouteRow.IsWPT2Nav)).ToList();

                    m_pStepProg.Message = string.Format(Resources.ATSMidSegAnnoHider_ProgressBar,pCatId);
                    m_pStepProg.Position = 0;
                    m_pStepProg.MinRange = 0;
                    // MaxRange is kept at 1 or more so an instance with no navaid routes still
                    // gets a valid progress range.
                    m_pStepProg.MaxRange = NavRouteList.Count <= 0 ? 1 : NavRouteList.Count;
                    m_pStepProg.StepValue = 1;

                    m_pStepProg.Show();

                    for (nRowCount = 0; ((nRowCount < NavRouteList.Count) && (!userCanceled)); nRowCount++)
                    {
                        m_pStepProg.Step();

                        ipRouteRow = NavRouteList[nRowCount];

                        // Rules are checked in order: both ends navaids, a navaid first end with
                        // TFlag above 1, or a navaid second end with TFlag Wpt1 or Both each
                        // simply show this route's label; every other case is compared with the
                        // adjoining route.
                        if (ipRouteRow.IsWPT1Nav && ipRouteRow.IsWPT2Nav) // both Navs.
                        {
                            ChangeVisibility(ipRouteRow, true);
                        }
                        else if (ipRouteRow.IsWPT1Nav && (int)ipRouteRow.TFlag > 1) // if tflag > 1
                        {
                            ChangeVisibility(ipRouteRow, true);
                        }
                        else if (ipRouteRow.IsWPT2Nav &&
                                    (ipRouteRow.TFlag == aeroATS_MFAChangeFlag.Wpt1 || ipRouteRow.TFlag == aeroATS_MFAChangeFlag.Both))
                        {
                            ChangeVisibility(ipRouteRow, true);
                        }
                        else // if one nav and if TFlag is less than 2 then compare it with other routes.
                        {
                            // get the temp routes
                            List<ATSMidSegAnnoHiderRow> routeListLocal = routeList.Where(oATSRouteRow => (
                                                       (ipRouteRow.IsWPT1Nav
                                                           ? (oATSRouteRow.WPT1Key == ipRouteRow.WPT2Key || oATSRouteRow.WPT2Key == ipRouteRow.WPT2Key)
                                                           : (oATSRouteRow.WPT1Key == ipRouteRow.WPT1Key || oATSRouteRow.WPT2Key == ipRouteRow.WPT1Key))
                                                       && oATSRouteRow.ATSIdent == ipRouteRow.ATSIdent && oATSRouteRow.OID != ipRouteRow.OID)).ToList();

                            // Only the first match is used when several routes share that end;
                            // when there is none, this route's label is shown.
                            opRouteRow = null;
                            if (routeListLocal.Count > 0)
                                opRouteRow = routeListLocal[0];

                            if (opRouteRow == null)
                            {
                                ChangeVisibility(ipRouteRow, true);
                            }
                            else
                            {
                                // The longer of the two routes is shown and the shorter is hidden,
                                // e.g. length 5 here and 8 for the neighbour shows the neighbour
                                // and hides this route; equal lengths fall to the else branch and
                                // show this route. The hide is skipped whenever this route's
                                // TotalDist is -1, whichever route would have been hidden.
                                if (opRouteRow.Length > ipRouteRow.Length) // our is short so hide it.
                                {
                                    ChangeVisibility(opRouteRow, true);

                                    if (ipRouteRow.TotalDist != -1)
                                        ChangeVisibility(ipRouteRow, false);
                                }
                                else // other one is short so hide it.
                                {
                                    ChangeVisibility(ipRouteRow, true);

                                    if (ipRouteRow.TotalDist != -1)
                                        ChangeVisibility(opRouteRow, false);
                                }
                            }
                        }

                        // Cancel is polled after every route, so a cancel ends this inner loop and
                        // then the outer loop.
                        if (!m_pTrackCancel.Continue())
                            userCanceled = true;
                    }

                    #endregion

                    #region Step 5: Update all processed rows

                    if (pATSMidSegsCursor != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pATSMidSegsCursor);
                        pATSMidSegsCursor = null;
                    }

                    // The annotation class is searched with the same MAPID query filter as the
                    // routes, so that class must also have a MAPID field.
                    pATSMidSegsCursor = m_pATSMidSegAnno.Update(pQF, false);

                    if (pFeature != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
                        pFeature = null;
                    }

                    pFeature = pATSMidSegsCursor.NextFeature();

                    int showItIndex = -1;
                    int featureid = -1;
                    int lastUpdate = -1;
                    int iFId = -1;

                    // Field positions are read once from the first feature; if the class has no
                    // LastUpdate field, the timestamp writes are skipped.
                    if (pFeature != null)
                    {
                        showItIndex = pFeature.Fields.FindField("ShowIt");
                        featureid = pFeature.Fields.FindField("featureid");
                        lastUpdate = pFeature.Fields.FindField("LastUpdate");
                    }
                    while (pFeature != null)
                    {
                        // featureid is compared with the route OIDs stored in the lists;
                        // annotations whose featureid is in neither list are left unchanged.
                        iFId = Convert.ToInt32(pFeature.get_Value(featureid));
                        if (m_showAnnoList.Contains(iFId))
                        {
                            Utilities.StoreFeature( pFeature, 1, "ShowIt", showItIndex);
                            if(lastUpdate != -1)
                                Utilities.StoreFeature( pFeature, DateTime.Now, "LastUpdate", lastUpdate);
                        }
                        else if (m_hideAnnoList.Contains(iFId))
                        {
                            Utilities.StoreFeature( pFeature, 0, "ShowIt", showItIndex);
                            if (lastUpdate != -1)
                                Utilities.StoreFeature( pFeature, DateTime.Now, "LastUpdate", lastUpdate);
                        }
                        if (pFeature != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
                            pFeature = null;
                        }
                        pFeature = pATSMidSegsCursor.NextFeature();
                    }

                    #endregion

                    i++;
                    if (!m_pTrackCancel.Continue())
                        userCanceled = true;
                }
                #endregion

                // Progressor and cancel tracker are reset whether or not the run was cancelled.
                m_pStepProg.Hide();
                m_pTrackCancel.Reset();

                // A completed run saves all ShowIt changes and returns Succesful; a cancel calls
                // StopEditing(false), shows a message and returns Canceled.
                if (!userCanceled)
                {
                    #region Step 6: Close edit session, save

                    //Session logging/closing
                    EditHelper.StopEditing(true);
                    return aeroProcessExecuteResult.aeroProcessExecuteResultSuccesful;

                    #endregion
                }
                else
                {
                    #region Step 6: Close edit session, discard edits

                    //Session logging/closing
                    EditHelper.StopEditing(false);
                    MessageBox.Show(Resources.ProcessCancle);
                    return aeroProcessExecuteResult.aeroProcessExecuteResultCanceled;

                    #endregion
                }
            }
            catch (Exception exc)
            {
                // Any exception ends the edit session without saving and returns Failed after the
                // handler reports it.
                EditHelper.StopEditing(false);
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(apHideMideSegAnno).Namespace, exc);
                return aeroProcessExecuteResult.aeroProcessExecuteResultFailed;
            }
            finally
            {
                // Releases whichever COM cursor or feature is still held when the method leaves
                // through a return or an exception.
                if (pFeature != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
                    pFeature = null;
                }
                if (pATSMidSegsCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pATSMidSegsCursor);
                    pATSMidSegsCursor = null;
                }
                if (pATSRoutesCurs != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pATSRoutesCurs);
                    pATSRoutesCurs = null;
                }
                if (pATSRouteFeat != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pATSRouteFeat);
                    pATSRouteFeat = null;
                }
            }
        }

        /// <summary>
        /// Stores the instance list, the production workspace, the cancel tracker and its
        /// progressor for Execute to use. Exceptions are reported by the handler and not rethrown.
        /// </summary>
        public void Init(IPCatInstanceList ipPCatInstanceList, int lHWD, ITrackCancel pTrackCancel)
        {
            try
            {
                m_ipPCatInstanceList = ipPCatInstanceList;
                m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;

                if (m_pProductionDatabase.Workspace != null)
                    m_pAeroWorkspace = m_pProductionDatabase.Workspace;

                m_pTrackCancel = pTrackCancel;

                m_pStepProg = (IStepProgressor)pTrackCancel.Progressor;
            }
            catch (Exception exc)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(apHideMideSegAnno).Namespace, exc);
            }
        }

        /// <summary>
        /// Opens ATSRoutes from the production workspace and makes sure an annotation class is set,
        /// showing a selection dialog only when none was assigned through MidSegAnnoClass. Returns
        /// Fail with a message if either class is missing or the dialog is cancelled, and also
        /// returns Fail after any exception.
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            try
            {
                m_pATSRoutes = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace,"ATSRoutes");

                if (m_pATSRoutes == null)
                {
                    MessageBox.Show(Resources.ATSMidSegAnnoHider_NotFind_FClass);
                    return aeroProcessValidateResult.aeroProcessValidateResultFail;
                }

                if (m_pATSMidSegAnno == null)
                {
                    Forms.SelectAnnotationClassesForm frmSelectAnnotationClasses = new Forms.SelectAnnotationClassesForm();
                    frmSelectAnnotationClasses.Initialize("MidSeg", "ATSMidSeg_anno", "ATSRoutes", "", "");
                    frmSelectAnnotationClasses.ShowDialog();
                    if (frmSelectAnnotationClasses.WasCanceled == false)
                        m_pATSMidSegAnno = frmSelectAnnotationClasses.FeatureClass1;
                }

                if (m_pATSMidSegAnno == null)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(Resources.NoAnnotationClassSelected, "Mid Seg"), ESRI.Production.Aviation.WelreTo.Properties.Resources.ATSMidSegAnnoHider_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return aeroProcessValidateResult.aeroProcessValidateResultFail;
                }

                return aeroProcessValidateResult.aeroProcessValidateResultSuccesful;
            }
            catch (Exception exc)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(apHideMideSegAnno).Namespace, exc);
            }
            return aeroProcessValidateResult.aeroProcessValidateResultFail;
        }

        /// <summary>
        /// Lets the caller supply the annotation class before Validate so the selection dialog is
        /// skipped.
        /// </summary>
        public IFeatureClass MidSegAnnoClass
        {
            get
            {
                return m_pATSMidSegAnno;
            }
            set
            {
                m_pATSMidSegAnno = value;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Only records the route OID in the show list or the hide list; nothing is written until
        /// the update pass in Execute. Duplicates are allowed, since a route can be recorded once
        /// for itself and again as another route's neighbour.
        /// </summary>
        private void ChangeVisibility(ATSMidSegAnnoHiderRow pFeature, bool bMakeVisible)
        {
            try
            {
                if (bMakeVisible)
                    m_showAnnoList.Add(pFeature.OID);
                else
                    m_hideAnnoList.Add(pFeature.OID);
            }
            catch (Exception exc)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(apHideMideSegAnno).Namespace, exc);
            }
        }
        #endregion Private Methods
        #endregion Methods
    }
}
