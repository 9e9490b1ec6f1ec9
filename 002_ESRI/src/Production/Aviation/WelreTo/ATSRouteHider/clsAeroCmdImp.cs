/*
 * Implements the aeronautical process that hides overlapping ATS routes on one chart. The dialog
 * calls Init to store the chart instance list, production workspace, cancel tracker and focus map,
 * then calls Validate and Execute. Execute reads those fields, so Init must come first. Execute
 * selects routes of the first chart by subtype, MAPID and ShowIt in several passes and hands each
 * selection to the route-hiding helpers inside one edit session, checking the cancel tracker after
 * every pass. Edits are saved only when all passes finish without a cancel; cancels and exceptions
 * stop the session with false and return Canceled or Failed.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;

using Managed = ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.IAeroProcessComponenetCategory;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aviation.WelreTo.ATSRouteHider
{
    [ProgId("ATSRouteHider_NET.ATSRouteHider")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("CAEA5253-D8C0-4B45-B1A6-27670F269441")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class clsAeroCmdImp : IAeroProcess
    {
        /// <summary>
        /// Set by Init from the production database and checked by Validate; Execute casts it to
        /// IWorkspaceEdit to start the edit session.
        /// </summary>
        private IWorkspace m_pAeroWorkspace = null;
        private IFeatureClass m_pATSRoutesFC = null;
        private IFeatureClass m_pWaypointsFC = null;
        /// <summary>
        /// Recreated at the start of each Execute, and the same instance is handed to both
        /// two-degree hiding passes, Hide2DegreeRNAVRoutes and later Hide2DegreeRoute.
        /// </summary>
        private List<int> m_pExclusionList = null;
        /// <summary>
        /// Polled with Continue() after each pass. Its progressor is hidden before every return
        /// except the early NothingToDo return and the Failed return from the exception handler.
        /// </summary>
        private ESRI.ArcGIS.esriSystem.ITrackCancel m_pTrackCancel;
        private ESRI.Production.Aeronautical.Engine.IPCatInstanceList m_ipPCatInstanceList;
        private ESRI.ArcGIS.Carto.IMap m_pFocusMap = null;
        public clsAeroCmdImp()
        {
            
        }

        /// <summary>
        /// COM registration passes its registry key to the aliased category's Register method.
        /// </summary>
        [System.Runtime.InteropServices.ComRegisterFunction()]
        private static void Reg(string regKey)
        {
            Managed.Register(regKey);
        }


        /// <summary>
        /// COM unregistration passes its registry key to the aliased category's UnRegister method,
        /// undoing Reg.
        /// </summary>
        [System.Runtime.InteropServices.ComUnregisterFunction()]
        private static void Unreg(string regKey)
        {
            Managed.UnRegister(regKey);
        }

        #region IAeroCmdImp Members

        public string Description
        {
            get 
            {
                return Properties.Resources.clsAeroCmdImp_Description;                
            }
        }

        public string Name
        {
            get 
            {
                return Properties.Resources.ATSRouteHider;
            }
        }

        public ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult Execute()
        {
            EditSessionHelper pEditSession = null;
            try
            {
                bool isProcessCancled = false;

                // An empty instance list ends the run before any feature class is opened or any
                // edit session is started.
                if (m_ipPCatInstanceList.Count == 0)
                {
                    return aeroProcessExecuteResult.aeroProcessExecuteResult_NothingToDo;
                }
                //Get the PCatID Entry Info 
                string sPCatID = string.Empty;
                // Only the first chart instance is processed, and any further instances in the
                // list are ignored.
                IPCatInstance ipPCatInstance1 = m_ipPCatInstanceList.Item(0);
                sPCatID = ipPCatInstance1.PCatID.Path;
                // The raw path goes to the helper methods, and the escaped copy is used only
                // inside SQL literals. For example, a path A'B becomes A''B, giving MAPID =
                // 'A''B'.
                string sPCatIDValue = EscapeSqlValue(sPCatID);

                IFeatureWorkspace pFeatureWorkspace = (IFeatureWorkspace)m_pAeroWorkspace;
                m_pATSRoutesFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace,
                    "ATSRoutes");
                m_pWaypointsFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace,
                    "Waypoints");
                // Check if the user pressed cancel button
                if (m_pTrackCancel.Continue() == false)
                {
                    isProcessCancled = true;
                }

                // This first cancel check comes before the edit session exists, so this branch has
                // no session to stop.
                if (isProcessCancled)
                {
                    m_pTrackCancel.Progressor.Hide();
                    MessageBox.Show(Properties.Resources.ProcessCancle);
                    return aeroProcessExecuteResult.aeroProcessExecuteResult_Canceled;
                }
                // Query to get all ATSRoutes, Domestic, Military and Oceanic Routes
                // ( Added fc_subtype <> 9 to exclude RNAV Routes which segments does not get removed 
                // by NSR Segments Hider Command)
                IQueryFilter pQueryFilter = new QueryFilterClass();
                // Selects every route of this chart except subtypes 7, 8 and 9. This hybrid
                // selection is kept until the priority pass further down uses it.
                string strWhere = "fc_subtype <> 8 AND fc_subtype <> 7 AND fc_subtype <> 9 AND MAPID = '" + sPCatIDValue + "'";
                pQueryFilter.WhereClause = strWhere;
                ISelectionSet pATSRoutesSelSet = m_pATSRoutesFC.Select(pQueryFilter, 
                    esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, 
                    null);

                // Start Editing
                pEditSession = new EditSessionHelper(m_pAeroWorkspace as IWorkspaceEdit);
                // All hiding passes write inside this one edit session. Every cancel and exception
                // path stops it with false, and only the successful end passes true.
                pEditSession.StartEditing(false);
                
                // Start hiding Overlapping ATSRoutes (Non-RNAV Routes)
                // Get the information about the Route already hidden by the system else we cannot
                // re-hide the route
                // Initialize the exclusion list, it prevent already hide ATSRoute being shown again
                m_pExclusionList = new List<int>();
                
                IQueryFilter pQueryFilter1 = new QueryFilterClass();
                // Formats to (fc_subtype <> 7 AND fc_subtype <> 8) AND ShowIt = 0 AND MapID =
                // '<chart>': routes of this chart already marked hidden, subtype 9 included. These
                // are what setVisible receives.
                string strWhereClause = string.Format("(fc_subtype <> {0} AND fc_subtype <> {1}) AND {2} = {3} AND {4} = '{5}'", 
                    7, 8, "ShowIt", 0, "MapID", sPCatIDValue);
                pQueryFilter1.WhereClause = strWhereClause;
                ISelectionSet pATSRouteSelSetNonRNAV = m_pATSRoutesFC.Select(pQueryFilter1,
                    esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, 
                    null);

                modUtilities.setVisible(m_pATSRoutesFC, sPCatID, m_pTrackCancel, pATSRouteSelSetNonRNAV);
                // Check if the user pressed cancel button
                if (!m_pTrackCancel.Continue())
                {
                    isProcessCancled = true;
                }
                if (isProcessCancled)
                {
                    m_pTrackCancel.Progressor.Hide();
                    // From here on the edit session is open, so each cancel branch stops it with
                    // false before reporting.
                    pEditSession.StopEditing(false);
                    MessageBox.Show(Properties.Resources.ProcessCancle);
                    return aeroProcessExecuteResult.aeroProcessExecuteResult_Canceled;
                }

                // Start hiding Overlapping ATSRoutes (RNAV Routes)
                // Get the information about the Route already hidden by the system else we cannot
                // re-hide the route
                IQueryFilter pQueryFilter2 = new QueryFilterClass();
                // Formats to (fc_subtype = 9) AND ShowIt= 1 AND MAPID = '<chart>'. This ID-set
                // selection feeds both HideRNAVRoutes and Hide2DegreeRNAVRoutes.
                string strWhereClause2 = string.Format("({0} = {1}) AND {2}= {3} AND {4} = '{5}'", 
                    "fc_subtype", 9, "ShowIt", 1, "MAPID", sPCatIDValue);
                pQueryFilter2.WhereClause = strWhereClause2;
                ISelectionSet pATSRouteSelSetRNAV = m_pATSRoutesFC.Select(pQueryFilter2,
                    esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal,
                    null);

                modUtilities.HideRNAVRoutes(m_pATSRoutesFC, sPCatID, m_pTrackCancel, pATSRouteSelSetRNAV);
                // Check if the user pressed cancel button
                if (!m_pTrackCancel.Continue())
                {
                    isProcessCancled = true;
                }
                if (isProcessCancled)
                {
                    m_pTrackCancel.Progressor.Hide();
                    pEditSession.StopEditing(false);
                    MessageBox.Show(Properties.Resources.ProcessCancle);
                    return aeroProcessExecuteResult.aeroProcessExecuteResult_Canceled;
                }

                // Reuses the selection taken before HideRNAVRoutes ran; it is not selected again
                // after that call changed the data.
                modUtilities.Hide2DegreeRNAVRoutes(m_pATSRoutesFC, sPCatID, m_pFocusMap, 
                    m_pExclusionList, m_pTrackCancel, pATSRouteSelSetRNAV);
                
                // Check if the user pressed cancel button
                if (!m_pTrackCancel.Continue())
                {
                    isProcessCancled = true;
                }
                if (isProcessCancled)
                {
                    m_pTrackCancel.Progressor.Hide();
                    pEditSession.StopEditing(false);
                    MessageBox.Show(Properties.Resources.ProcessCancle);
                    return aeroProcessExecuteResult.aeroProcessExecuteResult_Canceled;
                }

                modHideATSRoutesBasedOnPriority pHideATSRDobj = new modHideATSRoutesBasedOnPriority();
                // The focus-map pass runs only when hideLowPriorityATSRoutes returns true. On
                // false, control goes straight to the final cancel check and save.
                if (pHideATSRDobj.hideLowPriorityATSRoutes(m_pATSRoutesFC, m_pWaypointsFC,
                    sPCatID, m_pTrackCancel, pATSRoutesSelSet))
                {
                    // Check if the user pressed cancel button
                    if (!m_pTrackCancel.Continue())
                    {
                        isProcessCancled = true;
                    }
                    if (isProcessCancled)
                    {
                        m_pTrackCancel.Progressor.Hide();
                        pEditSession.StopEditing(false);
                        MessageBox.Show(Properties.Resources.ProcessCancle);
                        return aeroProcessExecuteResult.aeroProcessExecuteResult_Canceled;
                    }

                    // Start searching the route which is in focus map
                    string strWhereClause3 = string.Format("({2} <> {3} AND {2} <> {4} and {2} <> 9) AND {1} = 1 AND {0} = '{5}'",
                        "MAPID", "ShowIt", "fc_subtype", 7, 8, sPCatIDValue);

                    // Reuses the second query filter with a new clause, which formats to
                    // (fc_subtype <> 7 AND fc_subtype <> 8 and fc_subtype <> 9) AND ShowIt = 1 AND
                    // MAPID = '<chart>': routes still shown after the priority pass.
                    pQueryFilter2.WhereClause = strWhereClause3;
                    // select
                    ISelectionSet pATSRouteSelSetRNAV1 = m_pATSRoutesFC.Select(pQueryFilter2,
                        esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal,
                        null);

                    modUtilities.Hide2DegreeRoute(m_pATSRoutesFC, m_pWaypointsFC, 
                        sPCatID, m_pFocusMap, m_pExclusionList, m_pTrackCancel, 
                        pATSRouteSelSetRNAV1);

                    // Check if the user pressed cancel button
                    if (!m_pTrackCancel.Continue())
                    {
                        isProcessCancled = true;
                    }
                    if (isProcessCancled)
                    {
                        m_pTrackCancel.Progressor.Hide();
                        pEditSession.StopEditing(false);
                        MessageBox.Show(Properties.Resources.ProcessCancle);
                        return aeroProcessExecuteResult.aeroProcessExecuteResult_Canceled;
                    }
                }

                // Check if the user pressed cancel button
                if (!m_pTrackCancel.Continue())
                {
                    isProcessCancled = true;
                }

                // Hide progress bar
                m_pTrackCancel.Progressor.Hide();
                // Edits are saved only when this last cancel check passes; otherwise they are
                // stopped with false and Canceled is returned.
                if (!isProcessCancled)
                {
                    pEditSession.StopEditing(true);
                    return aeroProcessExecuteResult.aeroProcessExecuteResult_OK;
                }
                else
                {
                    pEditSession.StopEditing(false);
                    MessageBox.Show(Properties.Resources.ProcessCancle);
                    return aeroProcessExecuteResult.aeroProcessExecuteResult_Canceled;
                }
            }
            catch (Exception ex)
            {
                // The session exists only once setup has reached it. Errors before that point,
                // such as a null instance list when Init was not called, skip StopEditing and
                // still return Failed.
                if (pEditSession != null)
                {
                    pEditSession.StopEditing(false);
                }
                ExceptionHandler.HandleException(typeof(clsAeroCmdImp).Namespace, ex);
                return aeroProcessExecuteResult.aeroProcessExecuteResult_Failed;
            }
        }

        /// <summary>
        /// Stores what Execute needs. An exception here is reported and swallowed, leaving fields
        /// unset, and Validate detects that only for the workspace.
        /// </summary>
        public void Init(ESRI.Production.Aeronautical.Engine.IPCatInstanceList ipPCatInstanceList, 
            int lHWD, ESRI.ArcGIS.esriSystem.ITrackCancel pTrackCancel)
        {
            try
            {
                m_ipPCatInstanceList = ipPCatInstanceList;
                m_pAeroWorkspace = AeroReferenceUtilities.ProductionDatabase.Workspace;
                m_pTrackCancel = pTrackCancel;
                m_pFocusMap = DotNetArcApplicationProperties.FocusMap;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(clsAeroCmdImp).Namespace, ex);
            }
        }

        public ESRI.Production.Aeronautical.Engine.aeroProcessValidateResult Validate()
        {
            // Only the workspace is checked here; a null instance list or tracker is not caught
            // and instead surfaces as a failure in Execute.
            if (m_pAeroWorkspace == null)
            {
                //This should never be out unless user is directly running the DLl's outside the PLTS Aeronautical Application
                MessageBox.Show(Properties.Resources.ATSRouteHider_WorkspaceMissing);
                return aeroProcessValidateResult.aeroProcessValidateResult_Failed;
            }
            return aeroProcessValidateResult.aeroProcessValidateResult_OK;
        }

        #endregion

        // doubles single quotes so that a value can be placed inside a quoted SQL literal
        private static string EscapeSqlValue(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }
    }
}
