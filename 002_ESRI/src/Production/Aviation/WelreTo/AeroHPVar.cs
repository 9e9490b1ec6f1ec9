/*
 * Copies magnetic variation from waypoints onto the matching features of the "HoldingPattern"
 * feature class and recomputes each feature's rotation, one chart at a time. The host calls Init,
 * then Validate, then Execute. Init caches the production database, product library, PCat
 * environment, chart instance list and progress/cancel objects in fields that the other two
 * methods read. Execute opens one edit session for the whole run, walks each chart's waypoints,
 * looks up the holding-pattern feature tied to each waypoint, and stores that feature only when a
 * value changed. Edits are saved only when every chart is processed without a cancel; a cancel, a
 * missing field or an exception stops editing without saving.
 */
using System.Runtime.InteropServices;

using System.Windows.Forms;

using System;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using System.Windows.Forms;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// This class contains code for calculating values for the MagVar and RotationAngle fields of the HoldingPattern Feature Class.
    /// </summary>
    [ComVisible(true), Guid("81CDB99B-2D21-4982-B8EA-10450740878F")]
    [ClassInterface(ClassInterfaceType.None)]
    public class AeroHPVar : IAeroProcess
    {
        /// <summary>
        /// Execute checks this after every waypoint and every chart to detect a cancel request, and
        /// resets it on every exit.
        /// </summary>
        private ITrackCancel m_pTrackCancel = null;

        /// <summary>
        /// Set by Init and stays null when the reference utilities return no production database.
        /// Its Workspace is checked by Validate and supplies the feature workspace whose edit
        /// session Execute opens.
        /// </summary>
        private IProductionDatabase m_pProductionDatabase = null;
        /// <summary>
        /// Only read by Validate, which rejects a null workspace.
        /// </summary>
        private IProductLibrary m_pProductLibrary = null;
        /// <summary>
        /// Left null unless a production database was found; Validate refuses to run when it is
        /// null.
        /// </summary>
        private IPCatEnvironment m_pPCatEnvironment = null;

        /// <summary>
        /// Chart instances to process; each instance's PCatID.Path is matched against the MAPID
        /// field of both feature classes.
        /// </summary>
        private IPCatInstanceList m_ipPCatInstanceList = null;
        /// <summary>
        /// Obtained with an as-cast from the cancel tracker's progressor, so it is null when that
        /// progressor is not a step progressor.
        /// </summary>
        private IStepProgressor m_pStepProg = null;

        /// <summary>
        /// Component category registration function.
        /// </summary>
        /// <param name="regKey">regKey.</param>
        [ComRegisterFunction()]
        static void Reg(String regKey)
        {
            // Called during COM registration with the class's registry key, which is passed on to
            // the category's Register helper; Unreg passes it to UnRegister.
            IAeroProcessComponenetCategory.Register(regKey);
        }

        /// <summary>
        /// Component category unregistration function.
        /// </summary>
        /// <param name="regKey">regKey.</param>
        [ComUnregisterFunction()]
        static void Unreg(String regKey)
        {
            IAeroProcessComponenetCategory.UnRegister(regKey);
        }

        /// <summary>
        /// Implementation of Init interface method
        /// </summary>
        public void Init(IPCatInstanceList pPCatInstanceList
            , int lHWnd
            , ITrackCancel pTrackCancel)
        {
            // Any exception is passed to the handler and swallowed, so Init never throws; fields
            // not yet assigned keep their null values.
            try
            {
                m_ipPCatInstanceList = pPCatInstanceList;

                m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase as IProductionDatabase;
                // The library and environment are looked up only when a production database
                // exists, so both stay null otherwise.
                if (m_pProductionDatabase != null)
                {
                    IProductEnvironment pProductEnvir = (IProductEnvironment)m_pProductionDatabase;
                    m_pProductLibrary = AeroReferenceUtilities.ProductLibrary as IProductLibrary;
                    m_pPCatEnvironment = AeroReferenceUtilities.PCatEnvironment as IPCatEnvironment;
                }

                m_pTrackCancel = pTrackCancel;
                m_pStepProg = pTrackCancel.Progressor as IStepProgressor;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Implementation of Validate interface method
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            try
            {
                // The workspace checks return without a message, while the two later checks show a
                // warning before returning the same invalid-workspace result.
                if (m_pProductionDatabase.Workspace == null || m_pProductLibrary.Workspace == null)
                {
                    return aeroProcessValidateResult.aeroEditAction_InvalidWorkspace;
                }
                if (m_ipPCatInstanceList == null)
                {
                    System.Windows.Forms.MessageBox.Show(Resources.NotSetPCatInstanceList, Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return aeroProcessValidateResult.aeroEditAction_InvalidWorkspace;
                }

                if (m_pPCatEnvironment == null)
                {
                    System.Windows.Forms.MessageBox.Show(Resources.NoValidPCat, Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return aeroProcessValidateResult.aeroEditAction_InvalidWorkspace;
                }
                return aeroProcessValidateResult.aeroEditAction_Enable;

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                return aeroProcessValidateResult.aeroEditAction_Enable;
            }
        }

        /// <summary>
        /// Implementation of Execute interface method
        /// </summary>
        public aeroProcessExecuteResult Execute()
        {
            // An empty chart list returns Canceled before any feature class is opened or any edit
            // session is started.
            if (m_ipPCatInstanceList.Count == 0)
            {
                return aeroProcessExecuteResult.aeroEditResult_Canceled;
            }

            IQueryFilter2 pQueryFilter_WPt = null;
            IFeatureCursor pFeatureCursor_WPt = null;
            IFeature pCurrentWPt_WPt = null;

            IQueryFilter pQueryFilter_FC = null;
            IFeatureCursor pFeatureCursor_FC = null;
            IFeature pCurrentFC_FC = null;

            EditSessionHelper pEditHelper = null;

            IFeatureWorkspace pFeatureWorkspace = null;
            IFeatureClass pFeatureClass_FC = null;//HoldingPatternFeature 
            IFeatureClass pFeatureClass_WPt = null;//WayPoint

            IPCatInstance pPCatInstance = null;
            string sMapNum = string.Empty;
            string sWayPointKey = string.Empty;
            // Index into the chart instance list; it advances once per chart, after that chart's
            // waypoints are done.
            int i = 0;

            double dCurrentBearing, dCurrentVar, dCurrentAngle;
            bool bChanged;
            // Set when Continue returns false. Both loops test it, and it decides whether the
            // edits are saved.
            bool bCanceled = false;
            try
            {
                pFeatureWorkspace = m_pProductionDatabase.Workspace as IFeatureWorkspace;
                // Both classes are opened by name. A null result shows a message and ends the run
                // with Error before editing starts.
                pFeatureClass_FC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "HoldingPattern");

                if (pFeatureClass_FC == null)
                {
                    MessageBox.Show(Resources.FCNotExist);
                    return aeroProcessExecuteResult.aeroEditResult_Error;
                }

                pFeatureClass_WPt = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "Waypoints");
                if (pFeatureClass_WPt == null)
                {
                    MessageBox.Show(Resources.FCWayPointNotExist);
                    return aeroProcessExecuteResult.aeroEditResult_Error;
                }

                // Field positions are looked up once for the whole run. FindField returns -1 for a
                // missing field, and only three of these positions are tested inside the chart
                // loop.
                int ClientKeyFieldIndex_WPt = pFeatureClass_WPt.Fields.FindField("client_key");
                int MagVarFieldIndex_WPt = pFeatureClass_WPt.Fields.FindField("mag_var");
                int AngleFieldIndex_WPt = pFeatureClass_WPt.Fields.FindField("ANGLE");

                int MagVarFieldIndex_FC = pFeatureClass_FC.Fields.FindField("mag_var");
                int RotationFieldIndex_FC = pFeatureClass_FC.Fields.FindField("rotation");
                int BearingFieldIndex_FC = pFeatureClass_FC.Fields.FindField("bearing");
                int LastUpdateFieldIndex_FC = pFeatureClass_FC.Fields.FindField("LastUpdate");

                // A single session spans all charts, so the whole run is either saved or discarded
                // together.
                pEditHelper = new EditSessionHelper(pFeatureWorkspace as IWorkspaceEdit); ;
                pEditHelper.StartEditing(false);
                while (i < m_ipPCatInstanceList.Count && bCanceled == false)
                {
                    pPCatInstance = m_ipPCatInstanceList.Item(i);
                    sMapNum = pPCatInstance.PCatID.Path;
                    pQueryFilter_WPt = new QueryFilterClass();
                    // Selects this chart's waypoints whose ShowIt field is 1. Single quotes in the
                    // map ID are doubled to keep the SQL literal intact, so a'b becomes a''b.
                    pQueryFilter_WPt.WhereClause = string.Format("{0} = '{1}' AND {2} = 1", "MAPID", (sMapNum ?? string.Empty).Replace("'", "''"), "ShowIt");
                    pFeatureCursor_WPt = pFeatureClass_WPt.Search(pQueryFilter_WPt, false);
                    pCurrentWPt_WPt = pFeatureCursor_WPt.NextFeature();

                    m_pStepProg.Message = Resources.MagneticWaypoints + sMapNum;
                    m_pStepProg.Position = 0;
                    m_pStepProg.MinRange = 0;
                    // The range is never below 1, so a chart with no matching waypoints still gets
                    // a valid 0-to-1 range. When the count is positive, FeatureCount runs the
                    // query a second time.
                    if (pFeatureClass_WPt.FeatureCount(pQueryFilter_WPt) <= 0)
                    {
                        m_pStepProg.MaxRange = 1;
                    }
                    else
                    {
                        m_pStepProg.MaxRange = pFeatureClass_WPt.FeatureCount(pQueryFilter_WPt);

                    }
                    m_pStepProg.StepValue = 1;
                    m_pStepProg.Show();
                    // The field checks run inside the chart loop, after the progressor is shown,
                    // so a missing field ends the process on the first chart; the edit session is
                    // stopped without saving.
                    if (ClientKeyFieldIndex_WPt == -1)
                    {
                        MessageBox.Show(Resources.WFCClientKey);
                        pEditHelper.StopEditing(false);
                        return aeroProcessExecuteResult.aeroEditResult_Error;
                    }
                    if (MagVarFieldIndex_WPt == -1)
                    {
                        MessageBox.Show(Resources.WFCMagVar);
                        pEditHelper.StopEditing(false);
                        return aeroProcessExecuteResult.aeroEditResult_Error;
                    }
                    if (MagVarFieldIndex_FC == -1)
                    {
                        MessageBox.Show(Resources.HPFCMagVar);
                        pEditHelper.StopEditing(false);
                        return aeroProcessExecuteResult.aeroEditResult_Error;
                    }
                    // One filter object is reused for every waypoint of the chart; only its where
                    // clause is replaced.
                    pQueryFilter_FC = new QueryFilterClass();

                    while (pCurrentWPt_WPt != null && bCanceled == false)
                    {
                        // Steps once per waypoint, matching a MaxRange equal to the waypoint
                        // count.
                        m_pStepProg.Step();

                        // The waypoint's client key is matched against the wptkey field of
                        // holding-pattern features on the same chart, with quotes doubled as
                        // above.
                        sWayPointKey = (string)pCurrentWPt_WPt.get_Value(ClientKeyFieldIndex_WPt);
                        pQueryFilter_FC.WhereClause = string.Format("{0} = '{1}' AND {2} = '{3}'"
                            , "MAPID", (sMapNum ?? string.Empty).Replace("'", "''"), "wptkey", (sWayPointKey ?? string.Empty).Replace("'", "''"));
                        pFeatureCursor_FC = pFeatureClass_FC.Search(pQueryFilter_FC, false);
                        // Only the first matching feature is read. When several features share the
                        // same MAPID and wptkey, only one of them is updated for each waypoint.
                        pCurrentFC_FC = pFeatureCursor_FC.NextFeature();

                        if (pCurrentFC_FC != null)
                        {
                            bChanged = false;
                            double dMagVarValue_FC = SummaryTableUtilities.GetValue<double>(pCurrentFC_FC, MagVarFieldIndex_FC, 0);
                            double dMagVarValue_WPt = SummaryTableUtilities.GetValue<double>(pCurrentWPt_WPt, MagVarFieldIndex_WPt, 0);
                            // The variation is copied when the two values differ or when the
                            // feature's value is null, so nulls are filled even if the read values
                            // compare equal. The waypoint's raw field value is written, not the
                            // converted double.
                            if (dMagVarValue_FC != dMagVarValue_WPt || Utilities.GetValueIsNull(pCurrentFC_FC.get_Value(MagVarFieldIndex_FC)))
                            {
                                // Keeps the local value in step with what was written, so the
                                // rotation below uses the new variation.
                                dMagVarValue_FC = dMagVarValue_WPt;
                                pCurrentFC_FC.set_Value(MagVarFieldIndex_FC, pCurrentWPt_WPt.get_Value(MagVarFieldIndex_WPt));
                                bChanged = true;
                            }
                            dCurrentBearing = SummaryTableUtilities.GetValue<double>(pCurrentFC_FC, BearingFieldIndex_FC, 0);
                            // Rotation is recomputed only when the waypoint has an ANGLE value;
                            // otherwise the stored rotation is kept. Rotation is bearing plus
                            // angle plus variation: bearing 90, angle 10 and variation -5 give 95.
                            if (!Utilities.GetValueIsNull(pCurrentWPt_WPt.get_Value(AngleFieldIndex_WPt)))
                            {
                                dCurrentAngle = SummaryTableUtilities.GetValue<double>(pCurrentWPt_WPt, AngleFieldIndex_WPt, 0);
                                double dRotationValue = SummaryTableUtilities.GetValue<double>(pCurrentFC_FC, RotationFieldIndex_FC, 0);
                                // The doubles are compared exactly, so any difference, or a null
                                // rotation, triggers the write.
                                if (dRotationValue != dCurrentBearing + dCurrentAngle + dMagVarValue_FC ||
                                    Utilities.GetValueIsNull(pCurrentFC_FC.get_Value(RotationFieldIndex_FC)))
                                {
                                    pCurrentFC_FC.set_Value(RotationFieldIndex_FC, dCurrentBearing + dCurrentAngle + dMagVarValue_FC);
                                    bChanged = true;
                                }
                            }

                            // Unchanged features are not stored, so their LastUpdate keeps its old
                            // value. Changed ones get the local current time.
                            if (bChanged)
                            {
                                pCurrentFC_FC.set_Value(LastUpdateFieldIndex_FC, DateTime.Now);
                                pCurrentFC_FC.Store();
                            }
                        }
                        // Checked after each waypoint. A cancel ends both loops, and the pending
                        // edits are discarded below.
                        if (m_pTrackCancel.Continue() == false)
                            bCanceled = true;

                        // Releases this waypoint's COM objects at once rather than waiting for
                        // garbage collection, so cursor and row references do not build up over
                        // many waypoints.
                        if (pCurrentFC_FC != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pCurrentFC_FC);
                            pCurrentFC_FC = null;
                        }

                        if (pCurrentWPt_WPt != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pCurrentWPt_WPt);
                            pCurrentWPt_WPt = null;
                        }
                        if (pFeatureCursor_FC != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureCursor_FC);
                            pFeatureCursor_FC = null;
                        }
                        // The next waypoint is fetched after the release above, which nulled the
                        // old reference.
                        pCurrentWPt_WPt = pFeatureCursor_WPt.NextFeature();
                    }
                    i++;
                    // A second check between charts catches a cancel on a chart that had no
                    // waypoints.
                    if (m_pTrackCancel.Continue() == false)
                        bCanceled = true;

                    if (pFeatureCursor_WPt != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureCursor_WPt);
                        pFeatureCursor_WPt = null;
                    }
                }
                // Saving happens only on a full run. A cancel discards the edits for every chart
                // and shows a message.
                if (!bCanceled)
                {
                    pEditHelper.StopEditing(true);
                    return aeroProcessExecuteResult.aeroEditResult_Succeeded;
                }
                else
                {
                    pEditHelper.StopEditing(false);
                    MessageBox.Show(Resources.ProcessCancle);
                    return aeroProcessExecuteResult.aeroEditResult_Canceled;
                }
            }
            catch (Exception ex)
            {
                // After logging, the holding-pattern feature and cursor are released here;
                // waypoint objects are left to the finally block.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                if (pCurrentFC_FC != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pCurrentFC_FC);
                    pCurrentFC_FC = null;
                }
                if (pFeatureCursor_FC != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureCursor_FC);
                    pFeatureCursor_FC = null;
                }
                IWorkspaceEdit pWorkspaceEdit = pFeatureWorkspace as IWorkspaceEdit;
                // Stops editing without saving only while a session is actually open, since the
                // exception may arise before StartEditing or after StopEditing.
                if (pEditHelper != null && pWorkspaceEdit != null && pWorkspaceEdit.IsBeingEdited())
                {
                    pEditHelper.StopEditing(false);
                }
                return aeroProcessExecuteResult.aeroEditResult_Error;
            }
            finally
            {
                // Runs on every exit, including the early Error returns. It releases the waypoint
                // cursor and feature, hides the progressor and resets the cancel tracker.
                if (pCurrentWPt_WPt != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pCurrentWPt_WPt);
                    pCurrentWPt_WPt = null;
                }
                if (pFeatureCursor_WPt != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureCursor_WPt);
                    pFeatureCursor_WPt = null;
                }
                m_pStepProg.Hide();
                m_pTrackCancel.Reset();
            }

        }

        /// <summary>
        /// Implementation of Name interface property
        /// </summary>
        public string Name
        {
            get
            {
                // The name and description shown to the host come from resource strings.
                return Resources.CalHoldingPatternVar;
            }
        }

        /// <summary>
        /// Implementation of Description interface property
        /// </summary>
        public string Description
        {
            get
            {
                return Resources.CalHoldingPattern;
            }
        }
    }
}
