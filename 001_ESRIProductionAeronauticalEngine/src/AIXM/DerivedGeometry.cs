/*
 * Derives airspace shapes and vertical limits from association records and writes them back into
 * the Airspace feature class. Execute reads every AirspaceAssociation row and loads the Airspace
 * features those rows name. It then works in rounds: each round takes the target airspaces whose
 * inputs are no longer waiting to be derived and passes them to UpdateDerivedGeometry. That method
 * starts from a base shape and applies union, difference or intersection with the other members in
 * sequence order. Results are kept in shared DGAirspaceRow objects, so a target finished in one
 * round can be an input in a later round, before an update cursor stores them. Execute2 wraps
 * Execute for callers that have only a workspace path string and want the last error text back.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem; 
#endregion

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The Guid and ComVisible attributes register this class as a COM object under a fixed class
    /// ID, so COM clients can create it through IDerivedGeometry.
    /// </summary>
    [Guid("7CDAD121-7703-4C5F-858B-68C7DF6E8C71")]
    [ComVisible(true)]
    public sealed class DerivedGeometry : IDerivedGeometry
    {
        // This is How the user Interacts with the process.
        ITrackCancel m_ipTrackCancel = null;
        /// <summary>
        /// Both fields are set at the start of Execute and read by EndProcess and ReportProgress.
        /// Either may be null: a null tracker means the run is never cancelled, and a null message
        /// container means messages are dropped.
        /// </summary>
        IGPMessages m_ipGPMessages = null;

        #region IDerivedGeometry Members

        /// <summary>
        /// All cancellation points return early. Before editing starts, an early return leaves the
        /// data untouched. After editing starts, each cancellation path closes the edit operation
        /// and discards the session, but only if this method opened that session. Any exception,
        /// including a MissingFieldException from GetFieldIndices, ends in the outer catch, which
        /// aborts the open operation.
        /// </summary>
        public void Execute(IWorkspace ipWorkspace, string strWhereClause, IGPMessages ipMessages, ITrackCancel ipTrackCancel)
        {
            // Built only after a full successful run, from the load, analysis and save durations.
            string postProcessInfoMessage = "Error";
            // Kept outside the try block so the catch handler can abort the edit operation and
            // stop a session this method started.
            IWorkspaceEdit ipWkspEdit = null;
            // Becomes true only when this method starts the edit session itself. An edit session
            // the caller already had open is never stopped here.
            bool blnStopEdit = false;
            try
            {
                DateTime startTime = DateTime.Now;
                m_ipGPMessages = ipMessages;
                m_ipTrackCancel = ipTrackCancel;

                // Association rows that are still waiting to be processed. The dependency loop
                // removes rows from this list as their targets are derived.
                List<DGAirspaceAssociationRow> oAirspaceAssociationList = new List<DGAirspaceAssociationRow>();
                // Airspace rows read from the feature class. UpdateDerivedGeometry overwrites
                // their geometry and limits in place, and the save loop reads them back.
                List<DGAirspaceRow> oDGAirspaceRowList = new List<DGAirspaceRow>();
                // GFIDs of Airspace features that passed the where clause. Used to drop
                // associations whose target was filtered out.
                List<string> ipQueriedAirspaceList = new List<string>();
                // Distinct FIRSTMEMBER_IDs, i.e. the airspaces to derive and later update. Its
                // count is the total shown in progress messages.
                List<string> ipFIGUIDList = new List<string>();
                // Every GFID named on either side of an association. Only Airspace features in
                // this list are kept in memory.
                List<string> ipQueriedFIGUIDList = new List<string>();

                //open the table;
                bool blnAirspaceAssociationExists = GeodatabaseUtilities.Workspace_DatasetExists(ipWorkspace, "AirspaceAssociation");
                bool blnAirspaceExists = GeodatabaseUtilities.Workspace_DatasetExists(ipWorkspace, "Airspace");

                ITable ipAirspaceAssociationTable = null;
                IFeatureClass ipDGAirspaceFeatureClass = null;
                // A second lookup by qualified name is tried only when neither dataset is found by
                // plain name and the workspace is a remote database. That lookup also returns the
                // opened table and feature class, so the open calls further down are skipped.
                if ((!blnAirspaceExists && !blnAirspaceAssociationExists) && ipWorkspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
                {
                    IAeroQualifiedName oQualifiedName = new AeroQualifiedName(ipWorkspace, false);
                    blnAirspaceAssociationExists = oQualifiedName.DatasetExists("AirspaceAssociation");
                    blnAirspaceExists = oQualifiedName.DatasetExists("Airspace");
                    if (blnAirspaceAssociationExists)
                        ipAirspaceAssociationTable = oQualifiedName.GetTable("AirspaceAssociation");
                    if (blnAirspaceExists)
                        ipDGAirspaceFeatureClass = oQualifiedName.GetFeatureClass("Airspace");
                }
                List<string> oInputMissingList = new List<string>();
                if (!blnAirspaceAssociationExists)
                    oInputMissingList.Add(string.Format(AeronauticalEngine.DG_Missing, "AirspaceAssociation", AeronauticalEngine.DG_Table));
                if (!blnAirspaceExists)
                    oInputMissingList.Add(string.Format(AeronauticalEngine.DG_Missing, "Airspace", AeronauticalEngine.DG_FeatureClass));

                // All missing inputs are reported together in one error message, and the run stops
                // before any cursor is opened.
                if (oInputMissingList.Count > 0)
                {
                    ReportProgress(string.Format(AeronauticalEngine.DG_WorkspaceMissing, string.Join(",", oInputMissingList.ToArray())), esriGPMessageType.esriGPMessageTypeError);
                    return;
                }

                ReportProgress(string.Format("", "AirspaceAssociation"), esriGPMessageType.esriGPMessageTypeInformative);
                // Opened here only if the qualified-name path did not already supply it.
                if (null == ipAirspaceAssociationTable)
                {
                    ipAirspaceAssociationTable = GeodatabaseUtilities.Workspace_OpenTable(ipWorkspace, "AirspaceAssociation");
                }

                ReportProgress(string.Format(AeronauticalEngine.DG_Opening, "Airspace", AeronauticalEngine.DG_FeatureClass), esriGPMessageType.esriGPMessageTypeInformative);
                if (null == ipDGAirspaceFeatureClass)
                {
                    ipDGAirspaceFeatureClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(ipWorkspace, "Airspace");
                }

                if (EndProcess(true))
                    return;

                //Apply filter
                IQueryFilter ipQueryFilter = null;
                //Note that the where clause is left null here 
                //because the filter is applied later on the parents fetched by feature class

                string[] astrFieldNames = new string[] { "FIRSTMEMBER_ID", "SECONDMEMBER_ID", "OPR_CODE", "NUMSEQ_VAL", "CLIENTKEY_ID" };
                // Throws if any listed field is missing. The outer catch then reports the
                // exception message as an error.
                Dictionary<string, int> oFieldIndices = GetFieldIndices(ipAirspaceAssociationTable.Fields, astrFieldNames);
                // A null filter reads every association row. A recycling cursor may return the
                // same row object on every NextRow call, which suits this single forward pass.
                ICursor ipCursor = ipAirspaceAssociationTable.Search(ipQueryFilter, true);
                IRow ipRow = ipCursor.NextRow();

                ReportProgress(string.Format(AeronauticalEngine.DG_Reading, "AirspaceAssociation", AeronauticalEngine.DG_Table), esriGPMessageType.esriGPMessageTypeInformative);

                if (EndProcess(true))
                    return;

                #region "Get AirspaceAssociation Records"
                while (ipRow != null)
                {
                    if (EndProcess(true))
                        return;

                    DGAirspaceAssociationRow oAirspaceAssociationRow = new DGAirspaceAssociationRow(ipRow, oFieldIndices);

                    // Rows with an empty or null member on either side are skipped without any
                    // message.
                    if (!String.IsNullOrEmpty(oAirspaceAssociationRow.FirstMemberGUID) &&
                        !String.IsNullOrEmpty(oAirspaceAssociationRow.SecondMemberGUID))
                    {
                        // An airspace cannot be derived from itself, so a self-referencing row is
                        // reported with its CLIENTKEY_ID and skipped. The member IDs are compared
                        // without regard to case here.
                        if (oAirspaceAssociationRow.FirstMemberGUID.Equals(oAirspaceAssociationRow.SecondMemberGUID, StringComparison.OrdinalIgnoreCase))
                        {
                            string sClientKey = ipRow.GetValue<string>(oFieldIndices["CLIENTKEY_ID"], "");
                            string strMessage = "Value for AirspaceAssociation FirstMember_ID matches SecondMember_ID. Skipping Airspace feature with GFID = " + oAirspaceAssociationRow.FirstMemberGUID + " and CLIENTKEY_ID = " + sClientKey + ". Check source AIXM 4.5 for invalid AIRSPACE_DERIV_GEOMETRY where PRIMARY_ID = Base_AIRSPACE_ID";
                            this.ReportProgress(strMessage, esriGPMessageType.esriGPMessageTypeWarning);
                            ipRow = ipCursor.NextRow();
                            continue;
                        }

                        oAirspaceAssociationList.Add(oAirspaceAssociationRow);

                        // A first member is the airspace being derived, so it goes into the update
                        // list only once.
                        if (!ipFIGUIDList.Contains(oAirspaceAssociationRow.FirstMemberGUID))
                            ipFIGUIDList.Add(oAirspaceAssociationRow.FirstMemberGUID);

                        if (!ipQueriedFIGUIDList.Contains(oAirspaceAssociationRow.FirstMemberGUID))
                            ipQueriedFIGUIDList.Add(oAirspaceAssociationRow.FirstMemberGUID);

                        // Second members are the inputs. They are also recorded so that their
                        // features get loaded in the next step.
                        if (!ipQueriedFIGUIDList.Contains(oAirspaceAssociationRow.SecondMemberGUID))
                            ipQueriedFIGUIDList.Add(oAirspaceAssociationRow.SecondMemberGUID);
                    }

                    ipRow = ipCursor.NextRow();
                }

                ReportProgress(string.Format(AeronauticalEngine.DG_RecordsRead, oAirspaceAssociationList.Count, "AirspaceAssociation", AeronauticalEngine.DG_Table), esriGPMessageType.esriGPMessageTypeInformative);
                #endregion

                #region "Get Airspace Data"
                string[] astrFIFieldNames = new string[] { "GFID", "DISTVERTLOWER_VAL", "DISTVERTUPPER_VAL", "DISTVERTLOWER_UOM", "DISTVERTUPPER_UOM"};
                // Throws if any of these fields is missing from the Airspace feature class.
                Dictionary<string, int> oDGFieldIndices = GetFieldIndices(ipDGAirspaceFeatureClass.Fields, astrFIFieldNames);

                // The where clause limits only the Airspace features, not the associations. The
                // same filter object is reused later by the update cursor.
                if (!string.IsNullOrEmpty(strWhereClause))
                {
                    ipQueryFilter = new ESRI.ArcGIS.Geodatabase.QueryFilterClass();
                    ipQueryFilter.WhereClause = strWhereClause;
                }

                IFeatureCursor ipFeatureCursor = null;

                // Any failure while opening the search is reported as an error and ends the run
                // before anything is edited.
                try
                {
                    ipFeatureCursor = ipDGAirspaceFeatureClass.Search(ipQueryFilter, true);
                }
                catch (Exception ex)
                {
                    ReportProgress(ex.Message, esriGPMessageType.esriGPMessageTypeError);
                    return;
                }

                IFeature ipFeature = ipFeatureCursor.NextFeature();
                // Looked up once. The save loop uses it to make each stored shape match the Z
                // setting of the feature class.
                bool blnFCZAware = GeodatabaseUtilities.FeatureClass_IsZAware(ipDGAirspaceFeatureClass);

                if (EndProcess(true))
                    return;

                ReportProgress(string.Format(AeronauticalEngine.DG_Reading, "Airspace", AeronauticalEngine.DG_FeatureClass), esriGPMessageType.esriGPMessageTypeInformative);

                while (ipFeature != null)
                {
                    if (EndProcess(true))
                        return;

                    DGAirspaceRow oDGRow = new DGAirspaceRow(ipFeature, oDGFieldIndices);

                    // Features that no association mentions are not kept. Lookups in this list are
                    // case-sensitive.
                    if (ipQueriedFIGUIDList.Contains(oDGRow.AirspaceGUID))
                    {
                        ipQueriedAirspaceList.Add(oDGRow.AirspaceGUID);
                        oDGAirspaceRowList.Add(oDGRow);
                    }

                    ipFeature = ipFeatureCursor.NextFeature();
                }

                ReportProgress(string.Format(AeronauticalEngine.DG_RecordsRead, oDGAirspaceRowList.Count, "Airspace", AeronauticalEngine.DG_FeatureClass), esriGPMessageType.esriGPMessageTypeInformative);

                // With a where clause, association rows whose target feature was not read are
                // dropped. Input features outside the filter are also never read, so
                // UpdateDerivedGeometry reports them as not found.
                if (!string.IsNullOrEmpty(strWhereClause))
                {
                    if (EndProcess(true))
                        return;

                    ReportProgress(string.Format(AeronauticalEngine.DG_FilteringRecords, "AirspaceAssociation"), esriGPMessageType.esriGPMessageTypeInformative);
                    oAirspaceAssociationList = oAirspaceAssociationList.Where(delegate (DGAirspaceAssociationRow oRow) { return ipQueriedAirspaceList.Contains(oRow.FirstMemberGUID); }).ToList<DGAirspaceAssociationRow>();
                }

                DateTime time2 = DateTime.Now;
                TimeSpan loadTime = time2 - startTime;
                TimeSpan timeSpan = time2 - startTime;

                if (EndProcess(true))
                    return;

                int iProcessCounter = 0;
                // Each pass derives only targets whose inputs are not still waiting. Example: A is
                // built from B, and B is built from C and D. In pass one the first members are
                // {A,B}; A names B, which is still pending, so only B is processed and B's rows
                // are removed. In pass two A's input B is finished, so A is processed using B's
                // new shape.
                while (oAirspaceAssociationList.Count > 0)
                {
                    List<string> ipTempFirstMemberIDList = oAirspaceAssociationList.Select(delegate (DGAirspaceAssociationRow oDGRow) { return oDGRow.FirstMemberGUID; }).Distinct<string>().ToList<string>();
                    // First members that have at least one input which is itself a target still in
                    // the list.
                    List<string> ipDependentFMIDList = oAirspaceAssociationList.Where(delegate (DGAirspaceAssociationRow oRow) { return ipTempFirstMemberIDList.Contains(oRow.SecondMemberGUID); }).Select(delegate (DGAirspaceAssociationRow oDGRow) { return oDGRow.FirstMemberGUID; }).Distinct<string>().ToList<string>();
                    List<string> ipInDependentFMIDList = oAirspaceAssociationList.Where(delegate (DGAirspaceAssociationRow oRow) { return !ipDependentFMIDList.Contains(oRow.FirstMemberGUID); }).Select(delegate (DGAirspaceAssociationRow oDGRow) { return oDGRow.FirstMemberGUID; }).Distinct<string>().ToList<string>();

                    if (EndProcess(true))
                        return;

                    // If every remaining target depends on another remaining target, no order can
                    // finish them all, so the loop stops. Those targets stay in ipFIGUIDList, and
                    // the save loop writes their values as they were read.
                    if (ipInDependentFMIDList.Count == 0)
                    {
                        ReportProgress("Circular AirspaceAssociation dependency found. Skipping Airspace features with GFID = " + string.Join(",", ipTempFirstMemberIDList.ToArray()), esriGPMessageType.esriGPMessageTypeWarning);
                        break;
                    }

                    // The message arguments are the count done before this pass, the count done
                    // after it, and the total number of targets.
                    ReportProgress(string.Format(AeronauticalEngine.DG_ProcessingRecords, iProcessCounter, iProcessCounter + ipInDependentFMIDList.Count, ipFIGUIDList.Count), esriGPMessageType.esriGPMessageTypeInformative);
                    UpdateDerivedGeometry(oAirspaceAssociationList, oDGAirspaceRowList, ipInDependentFMIDList);

                    // Removing the processed targets' rows is what lets their dependents become
                    // independent in the next pass.
                    oAirspaceAssociationList.RemoveAll(delegate (DGAirspaceAssociationRow o) { return ipInDependentFMIDList.Contains(o.FirstMemberGUID); });

                    iProcessCounter += ipInDependentFMIDList.Count;
                }

                DateTime time3 = DateTime.Now;
                TimeSpan analysisTime = time3 - time2;

                #endregion

                #region "SaveEdits to Geometry"

                if (EndProcess(true))
                    return;

                ReportProgress(string.Format(AeronauticalEngine.DG_StartEditing), esriGPMessageType.esriGPMessageTypeInformative);

                // An edit session is started only if none is open, and without undo/redo.
                // blnStopEdit records whether this method owns the session.
                ipWkspEdit = (IWorkspaceEdit)ipWorkspace;
                blnStopEdit = false;
                if (!ipWkspEdit.IsBeingEdited())
                {
                    blnStopEdit = true;
                    ipWkspEdit.StartEditing(false);
                }
                
                // All stores go into edit operations. The save loop splits them into batches of
                // 1000.
                ipWkspEdit.StartEditOperation();

                // A non-recycling update cursor built on the same filter, so only features that
                // passed the where clause are visited again.
                IFeatureCursor ipUpdateFC = ipDGAirspaceFeatureClass.Update(ipQueryFilter, false);
                IFeature ipUpdateFeature = ipUpdateFC.NextFeature();

                // FindField returns -1 if LASTMOD_DATE is absent, and then no date is stamped.
                int iDateField = ipDGAirspaceFeatureClass.FindField("LASTMOD_DATE");
                int iEditCount = 0;
                int iOverallCount = 0;

                // On cancellation the open operation is closed, and a session this method started
                // is stopped without saving, which discards its edits.
                if (EndProcess(true))
                {
                    ipWkspEdit.StopEditOperation();
                    if (blnStopEdit)
                    {
                        ipWkspEdit.StopEditing(false);
                    }
                    return;
                }

                ReportProgress(string.Format(AeronauticalEngine.DG_UpdatingFeatures), esriGPMessageType.esriGPMessageTypeInformative);

                while (ipUpdateFeature != null)
                {
                    if (EndProcess(true))
                    {
                        ipWkspEdit.StopEditOperation();
                        if (blnStopEdit)
                        {
                            ipWkspEdit.StopEditing(false);
                        }
                        return;
                    }

                    // Features whose GFID is not a derived target are passed over unchanged.
                    string strGUID = ipUpdateFeature.GetValue<string>(oDGFieldIndices["GFID"], null);
                    if (ipFIGUIDList.Contains(strGUID))
                    {
                        DGAirspaceRow ipDGASRow = oDGAirspaceRowList.FirstOrDefault(delegate (DGAirspaceRow oRow) { return oRow.AirspaceGUID == strGUID; });
                        // A negative limit leaves the stored value as it is. The unit fields are
                        // always overwritten.
                        if (ipDGASRow.LowerLimit >= 0)
                            ipUpdateFeature.Value[oDGFieldIndices["DISTVERTLOWER_VAL"]] = ipDGASRow.LowerLimit;

                        ipUpdateFeature.Value[oDGFieldIndices["DISTVERTLOWER_UOM"]] = ipDGASRow.LowerLimitUOM;

                        if (ipDGASRow.UpperLimit >= 0)
                            ipUpdateFeature.Value[oDGFieldIndices["DISTVERTUPPER_VAL"]] = ipDGASRow.UpperLimit;

                        ipUpdateFeature.Value[oDGFieldIndices["DISTVERTUPPER_UOM"]] = ipDGASRow.UpperLimitUOM;

                        if (null != ipDGASRow.AirspaceGeometry)
                        {
                            // The derived shape must match the feature class. For a Z-aware class,
                            // a shape without Z values gets constant Z 0. Otherwise Z values are
                            // dropped.
                            if (blnFCZAware)
                            {
                                if (!(ipDGASRow.AirspaceGeometry as IZAware).ZAware)
                                {
                                    (ipDGASRow.AirspaceGeometry as IZAware).ZAware = true;
                                    (ipDGASRow.AirspaceGeometry as IZ).SetConstantZ(0);
                                }
                            }
                            else
                            {
                                if ((ipDGASRow.AirspaceGeometry as IZAware).ZAware)
                                {
                                    (ipDGASRow.AirspaceGeometry as IZAware).DropZs();
                                    (ipDGASRow.AirspaceGeometry as IZAware).ZAware = false;
                                }
                            }
                            // The modification date is stamped only when a shape is about to be
                            // stored.
                            if (iDateField >= 0)
                                ipUpdateFeature.Value[iDateField] = DateTime.Now;


                            // A failed store (for example, a rejected shape) is reported as a
                            // warning, and the loop goes on with the next feature.
                            try
                            {
                                ipUpdateFeature.Shape = ipDGASRow.AirspaceGeometry;
                                ipUpdateFeature.Store();
                                iOverallCount++;
                                iEditCount++;
                            }
                            catch
                            {
                                ReportProgress(string.Format(AeronauticalEngine.DG_ErrorSavingGeometry, ipDGASRow.AirspaceGUID), esriGPMessageType.esriGPMessageTypeWarning);
                            }
                        }
                        else
                        {
                            // If there is no derived shape, the limits, units and date are still
                            // stored, and a warning names the empty geometry.
                            if (iDateField >= 0)
                                ipUpdateFeature.Value[iDateField] = DateTime.Now;

                            try
                            {
                                ipUpdateFeature.Store();
                                iOverallCount++;
                                iEditCount++;

                                ReportProgress(string.Format(AeronauticalEngine.DG_EmptyGeometry, ipDGASRow.AirspaceGUID), esriGPMessageType.esriGPMessageTypeWarning);
                            }
                            catch
                            {
                                ReportProgress(string.Format(AeronauticalEngine.DG_ErrorSaving, ipDGASRow.AirspaceGUID), esriGPMessageType.esriGPMessageTypeWarning);
                            }
                        }

                        // After 1000 successful stores the operation is closed and a new one
                        // opened, so no single edit operation grows without bound.
                        if (iEditCount > 999)
                        {
                            ipWkspEdit.StopEditOperation();
                            ipWkspEdit.StartEditOperation();

                            iEditCount = 0;
                        }
                    }

                    // Each feature from a non-recycling cursor is its own COM object. Releasing it
                    // right away keeps large runs from holding every feature until garbage
                    // collection.
                    Marshal.ReleaseComObject(ipUpdateFeature);
                    ipUpdateFeature = null;
                    ipUpdateFeature = ipUpdateFC.NextFeature();
                }

                if (EndProcess(true))
                {
                    ipWkspEdit.StopEditOperation();
                    if (blnStopEdit)
                    {
                        ipWkspEdit.StopEditing(false);
                    }
                    return;
                }

                ReportProgress(string.Format(AeronauticalEngine.DG_SavingEdits), esriGPMessageType.esriGPMessageTypeInformative);

                // Closing the last operation and stopping the session with save commits the edits.
                // If the caller owns the session, the edits stay in it for the caller to save.
                ipWkspEdit.StopEditOperation();
                if (blnStopEdit)
                {
                    ipWkspEdit.StopEditing(true);
                }

                DateTime endTime = DateTime.Now;
                TimeSpan postProcessTime = endTime - time3;
                timeSpan = endTime - startTime;
                // TimeSpan.Minutes and Seconds are the parts of each duration, not total minutes.
                // For example, 75 minutes 10 seconds would show as 15 Mins 10 seconds.
                postProcessInfoMessage = string.Format("Time taken to load data {0} Mins {1} seconds." +
                                                     "{2}Time taken to calculate data {3} Mins {4} seconds." +
                                                     "{2}Time taken to calculate data {5} Mins {6} seconds." +
                                                     "{2}Total Time taken {7} Mins {8} seconds.",
                                        loadTime.Minutes, loadTime.Seconds, System.Environment.NewLine,
                                        analysisTime.Minutes, analysisTime.Seconds,
                                        postProcessTime.Minutes, postProcessTime.Seconds,
                                        timeSpan.Minutes, timeSpan.Seconds);
                #endregion
            }
            catch (Exception ex)
            {
                // AbortEditOperation may throw when no operation is open, so that exception is
                // swallowed. The session is stopped without saving only if this method started it
                // and it is still open.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                ReportProgress(ex.Message, esriGPMessageType.esriGPMessageTypeError);
                if (null != ipWkspEdit)
                {
                    try
                    {
                        ipWkspEdit.AbortEditOperation();
                    }
                    catch
                    {
                    }
                    if (blnStopEdit && ipWkspEdit.IsBeingEdited())
                        ipWkspEdit.StopEditing(false);
                }
            }
        }

        /// <summary>
        /// Derives each target in ipFMIDList from its association rows and writes the result into
        /// the target's own DGAirspaceRow. Targets that cannot be derived get a warning and keep
        /// the geometry and limits they were read with. Any unexpected exception is only logged, so
        /// targets after the failing one in this call are not derived.
        /// </summary>
        private void UpdateDerivedGeometry(List<DGAirspaceAssociationRow> ipAirspaceAssociationList, List<DGAirspaceRow> ipDGAirspaceRowList, List<string> ipFMIDList)
        {
            try
            {
                List<string> ipProcessedFIDList = new List<string>();

                // The list passed in is already distinct, and the processed list also guards
                // against a repeated ID.
                foreach (string sFirstMemberId in ipFMIDList)
                {
                    if (!ipProcessedFIDList.Contains(sFirstMemberId))
                        ipProcessedFIDList.Add(sFirstMemberId);
                    else
                        continue;

                    if (EndProcess(false))
                        return;

                    // Finds the target's own in-memory row. The shape found for it is written into
                    // this row.
                    DGAirspaceRow ipDGASRow = ipDGAirspaceRowList.FirstOrDefault(delegate (DGAirspaceRow oRow) { return oRow.AirspaceGUID == sFirstMemberId; });
                    if (null == ipDGASRow)
                    {
                        ReportProgress(string.Format(AeronauticalEngine.DG_CouldNotFindAirspace, "FIRSTMEMBER_ID", sFirstMemberId), esriGPMessageType.esriGPMessageTypeWarning);
                        continue;
                    }

                    // Sorted by NUMSEQ_VAL, which sets the order of operations. OrderBy keeps the
                    // original order between rows with equal sequence numbers.
                    List<DGAirspaceAssociationRow> ipProcessASList = ipAirspaceAssociationList.Where(delegate (DGAirspaceAssociationRow oRow) { return oRow.FirstMemberGUID == sFirstMemberId; }).OrderBy(delegate (DGAirspaceAssociationRow oRow) { return oRow.SequenceVal; }).ToList<DGAirspaceAssociationRow>();

                    int iProcessingSeqVal = -1;
                    
                    // Any negative sequence number rejects the whole target, because the step
                    // check below counts upward from the base.
                    if (ipProcessASList.Count(delegate (DGAirspaceAssociationRow oRow) { return oRow.SequenceVal < 0; }) > 0)
                    {
                        ReportProgress(string.Format(AeronauticalEngine.DG_IncorrectNumberSequence, "FIRSTMEMBER_ID", sFirstMemberId), esriGPMessageType.esriGPMessageTypeWarning);
                        continue;
                    }

                    DGAirspaceAssociationRow ipBaseASARow = null;
                    DGAirspaceRow ipBaseASRow = null;

                    // Returns the shape of the first Base or SameExtent row in sequence order,
                    // along with that row's sequence number and records.
                    IGeometry ipAirspaceGeometry = GetBaseGeometry(ipProcessASList, ipDGAirspaceRowList, out iProcessingSeqVal, out ipBaseASARow, out ipBaseASRow);

                    if (null == ipAirspaceGeometry || null == ipDGASRow)
                    {
                        ReportProgress(string.Format(AeronauticalEngine.DG_CouldNotFindBase, "FIRSTMEMBER_ID", sFirstMemberId), esriGPMessageType.esriGPMessageTypeWarning);
                        continue;
                    }

                    // With SameExtent, the target keeps its own vertical limits. With Base, it
                    // starts from the base airspace's limits.
                    double dUL = ((ipBaseASARow.OpCode == aeroDGOperationCode.SameExtent) ? ipDGASRow.LowerLimit : ipBaseASRow.LowerLimit);
                    double dUU = ((ipBaseASARow.OpCode == aeroDGOperationCode.SameExtent) ? ipDGASRow.UpperLimit : ipBaseASRow.UpperLimit);
                    string sLUOM = ((ipBaseASARow.OpCode == aeroDGOperationCode.SameExtent) ? ipDGASRow.LowerLimitUOM : ipBaseASRow.LowerLimitUOM);
                    string sUUOM = ((ipBaseASARow.OpCode == aeroDGOperationCode.SameExtent) ? ipDGASRow.UpperLimitUOM : ipBaseASRow.UpperLimitUOM);

                    double dULInMeters = ((ipBaseASARow.OpCode == aeroDGOperationCode.SameExtent) ? ipDGASRow.LowerLimitInM : ipBaseASRow.LowerLimitInM);
                    double dUUInMeters = ((ipBaseASARow.OpCode == aeroDGOperationCode.SameExtent) ? ipDGASRow.UpperLimitInM : ipBaseASRow.UpperLimitInM);

                    bool blnUpdateLimits = true;

                    // With only the base row there is nothing to combine, so the base shape and
                    // limits are used as they are.
                    if (ipProcessASList.Count > 1)
                    {
                        foreach (DGAirspaceAssociationRow oASARow in ipProcessASList)
                        {
                            if (EndProcess(false))
                                return;

                            // Taken anew on each pass, so every operation applies to the shape
                            // built by the steps before it.
                            ITopologicalOperator ipTopoOp = ipAirspaceGeometry as ITopologicalOperator;
                            int iSeqVal = oASARow.SequenceVal;
                            // Rows at or below the base's sequence number are skipped. This
                            // includes the base row itself and any later row that repeats an
                            // already used number.
                            if (iSeqVal <= iProcessingSeqVal)
                                continue;

                            // Each further step must be exactly one above the last. Example: base
                            // 0 followed by 1 and 2 is accepted, but base 0 followed by 2 fails as
                            // a gap.
                            if (iSeqVal - iProcessingSeqVal == 1)
                                iProcessingSeqVal = iSeqVal;
                            else
                            {
                                ReportProgress(string.Format(AeronauticalEngine.DG_IncorrectNumberSequence, "FIRSTMEMBER_ID", sFirstMemberId), esriGPMessageType.esriGPMessageTypeWarning);
                                ipAirspaceGeometry = null;
                                break;
                            }

                            DGAirspaceRow ipProcessingRow = ipDGAirspaceRowList.FirstOrDefault(delegate (DGAirspaceRow oRow) { return oRow.AirspaceGUID == oASARow.SecondMemberGUID; });
                            if (null == ipProcessingRow)
                            {
                                ReportProgress(string.Format(AeronauticalEngine.DG_CouldNotFindAirspace, "GFID", oASARow.SecondMemberGUID), esriGPMessageType.esriGPMessageTypeWarning);
                                ipAirspaceGeometry = null;
                                break;
                            }

                            // Any geometry error warns and sets the result to null, so the target
                            // is not updated.
                            try
                            {
                            switch (oASARow.OpCode)
                            {
                                // In a switch inside a foreach, continue moves on to the next
                                // association row, so these codes add nothing after the base.
                                case aeroDGOperationCode.Base:
                                case aeroDGOperationCode.Other:
                                case aeroDGOperationCode.SameExtent:
                                    continue;
                                case aeroDGOperationCode.Union:
                                    // blnUpdateLimits is never set to false, so limits are always
                                    // written along with a non-null shape.
                                    blnUpdateLimits = true;
                                    if (null != ipProcessingRow.AirspaceGeometry)
                                        ipAirspaceGeometry = ipTopoOp.Union(ipProcessingRow.AirspaceGeometry);

                                    // The lower limit moves down to the member's value when that
                                    // value is lower, or when the current value is negative, but
                                    // only if the member's value is above zero. Example: a base of
                                    // 500 m–3000 m unioned with 300 m–4000 m gives 300 m–4000 m.
                                    if (((ipProcessingRow.LowerLimitInM < dULInMeters) || dULInMeters<0) && ipProcessingRow.LowerLimitInM > 0)
                                    {
                                        dULInMeters = ipProcessingRow.LowerLimitInM;
                                        dUL = ipProcessingRow.LowerLimit;
                                        sLUOM = ipProcessingRow.LowerLimitUOM;
                                    }
                                    // The upper limit only ever goes up, compared in meters, and
                                    // the member's original value and unit are kept.
                                    if (ipProcessingRow.UpperLimitInM > dUUInMeters)
                                    {
                                        dUUInMeters = ipProcessingRow.UpperLimitInM;
                                        dUU = ipProcessingRow.UpperLimit;
                                        sUUOM = ipProcessingRow.UpperLimitUOM;
                                    }
                                    break;
                                case aeroDGOperationCode.Subtract:
                                    blnUpdateLimits = true;
                                    // Subtracting removes area but leaves the vertical limits
                                    // unchanged.
                                    if (null != ipProcessingRow.AirspaceGeometry)
                                        ipAirspaceGeometry = ipTopoOp.Difference(ipProcessingRow.AirspaceGeometry);
                                    break;
                                case aeroDGOperationCode.Intersect:
                                    blnUpdateLimits = true;
                                    // An intersection widens the limits with the same rules as a
                                    // union before the shape is clipped. The clip keeps only the
                                    // two-dimensional (area) result.
                                    if (((ipProcessingRow.LowerLimitInM < dULInMeters) || dULInMeters < 0) && ipProcessingRow.LowerLimitInM > 0)
                                    {
                                        dULInMeters = ipProcessingRow.LowerLimitInM;
                                        dUL = ipProcessingRow.LowerLimit;
                                        sLUOM = ipProcessingRow.LowerLimitUOM;
                                    }
                                    if (ipProcessingRow.UpperLimitInM > dUUInMeters)
                                    {
                                        dUUInMeters = ipProcessingRow.UpperLimitInM;
                                        dUU = ipProcessingRow.UpperLimit;
                                        sUUOM = ipProcessingRow.UpperLimitUOM;
                                    }
                                    if (null != ipProcessingRow.AirspaceGeometry)
                                        ipAirspaceGeometry = ipTopoOp.Intersect(ipProcessingRow.AirspaceGeometry, esriGeometryDimension.esriGeometry2Dimension);
                                    break;
                            }
                            }
                            catch (Exception ex)
                            {
                                ReportProgress(ex.Message, esriGPMessageType.esriGPMessageTypeWarning);
                                ipAirspaceGeometry = null;
                                break;
                            }
                        }
                    }

                    // A null result here comes from a missing base, a sequence gap, a missing
                    // member or a geometry error.
                    if (null != ipAirspaceGeometry && null != ipDGASRow)
                    {
                        // Written into the shared row, so a dependent target processed in a later
                        // pass uses this derived shape.
                        ipDGASRow.AirspaceGeometry = ipAirspaceGeometry;
                        if (blnUpdateLimits)
                        {
                            ipDGASRow.LowerLimit = dUL;
                            ipDGASRow.LowerLimitInM = dULInMeters;
                            ipDGASRow.LowerLimitUOM = sLUOM;
                            ipDGASRow.UpperLimit = dUU;
                            ipDGASRow.UpperLimitInM = dUUInMeters;
                            ipDGASRow.UpperLimitUOM = sUUOM;
                        }
                    }
                    else
                    {
                        ReportProgress(string.Format(AeronauticalEngine.DG_CouldNotUpdateAirspace, "GFID", ipDGASRow.AirspaceGUID), esriGPMessageType.esriGPMessageTypeWarning);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Picks the first Base or SameExtent association, in the order of the list passed in, and
        /// resolves its second member to an in-memory Airspace row. When no base row or matching
        /// airspace exists, it returns null with iSeqVal -1 and null out records. Exceptions are
        /// logged and also give null.
        /// </summary>
        private IGeometry GetBaseGeometry(List<DGAirspaceAssociationRow> ipProcessList, List<DGAirspaceRow> ipDGAirspaceRowList, out int iSeqVal, out DGAirspaceAssociationRow oDGASARow, out DGAirspaceRow oDGASRow)
        {
            IGeometry ipAirspaceGeometry = null;
            iSeqVal = -1;
            oDGASARow = null;
            oDGASRow = null;

            try
            {
                DGAirspaceAssociationRow oDGRow = ipProcessList.FirstOrDefault(delegate (DGAirspaceAssociationRow oRow) { return oRow.OpCode == aeroDGOperationCode.Base || oRow.OpCode == aeroDGOperationCode.SameExtent; });
                if (null != oDGRow)
                {
                    oDGASARow = oDGRow;
                    DGAirspaceRow ipDGASRow = ipDGAirspaceRowList.FirstOrDefault(delegate (DGAirspaceRow oASRow) { return oASRow.AirspaceGUID == oDGRow.SecondMemberGUID; });
                    if (ipDGASRow != null)
                    {
                        oDGASRow = ipDGASRow;
                        ipAirspaceGeometry = ipDGASRow.AirspaceGeometry;
                        iSeqVal = oDGRow.SequenceVal;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return ipAirspaceGeometry;
        }

        /// <summary>
        /// Uses the same base-row rule as GetBaseGeometry but returns only the resolved Airspace
        /// row, or null if no base exists or an exception is logged.
        /// </summary>
        DGAirspaceRow GetBaseRecord(List<DGAirspaceAssociationRow> ipProcessList, List<DGAirspaceRow> ipDGAirspaceRowList)
        {
            try
            {
                DGAirspaceAssociationRow oDGRow = ipProcessList.FirstOrDefault(delegate (DGAirspaceAssociationRow oRow) { return oRow.OpCode == aeroDGOperationCode.Base || oRow.OpCode == aeroDGOperationCode.SameExtent; });
                if (null != oDGRow)
                {
                    return ipDGAirspaceRowList.FirstOrDefault(delegate (DGAirspaceRow oASRow) { return oASRow.AirspaceGUID == oDGRow.SecondMemberGUID; });
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// Maps each field name to its index. Every missing name gets -1 from FindField, and all
        /// missing names are then listed together in one MissingFieldException.
        /// </summary>
        private Dictionary<string, int> GetFieldIndices(IFields ipFields, string[] sFieldNames)
        {
            Dictionary<string, int> oDictionary = new Dictionary<string, int>();
            foreach (string strFieldName in sFieldNames)
            {
                oDictionary[strFieldName] = ipFields.FindField(strFieldName);
            }
            if (oDictionary.Count(kv => kv.Value < 0) > 0)
            {
                IEnumerable<string> ienuMissingFields = oDictionary.Where(kv => kv.Value < 0).Select(kv => kv.Key);
                throw new System.MissingFieldException(
                    string.Format(AeronauticalEngine.FixMakeupMissingFieldList, string.Join(",", ienuMissingFields.ToArray())));
            }
            return oDictionary;
        }

        /// <summary>
        /// Returns true when the user has cancelled. Without a tracker it always returns false, as
        /// in runs started from Execute2.
        /// </summary>
        private bool EndProcess(bool blnReportProgress)
        {
            if (null != m_ipTrackCancel)
            {
                bool blnContinue = m_ipTrackCancel.Continue();
                // The cancellation warning is added only when the caller asks for it, which keeps
                // repeated checks inside UpdateDerivedGeometry quiet.
                if (!blnContinue & blnReportProgress)
                    ReportProgress(AeronauticalEngine.DG_ProcessCancelled, esriGPMessageType.esriGPMessageTypeWarning);

                return !blnContinue;
            }

            return false;
        }

        /// <summary>
        /// Sends each message to the error, warning or informative list. Messages of any other
        /// type, or sent while no message container is set, are dropped.
        /// </summary>
        private void ReportProgress(string strMessage, esriGPMessageType eType)
        {
            if (null != m_ipGPMessages)
            {
                switch (eType)
                {
                    case esriGPMessageType.esriGPMessageTypeError:
                        m_ipGPMessages.AddError(0, strMessage);
                        break;
                    case esriGPMessageType.esriGPMessageTypeInformative:
                        m_ipGPMessages.AddMessage(strMessage);
                        break;
                    case esriGPMessageType.esriGPMessageTypeWarning:
                        m_ipGPMessages.AddWarning(strMessage);
                        break;
                }
            }
        }
        #endregion

        #region IDerivedGeometryScriptTool Members

        /// <summary>
        /// Opens the workspace from a path string and runs Execute without a cancel tracker.
        /// Returns the text of the most recent error, or an empty string when the run had no
        /// errors.
        /// </summary>
        public string Execute2(string bstrWorkspacePath, string bstrWhereClause, IGPMessages ipGPMessages)
        {
            IGPUtilities4 ipUtils = new GPUtilitiesClass() as IGPUtilities4;
            // A private container is created when none is passed in, so the error scan below still
            // has messages to read.
            if (null == ipGPMessages)
                ipGPMessages = new GPMessagesClass();

            IWorkspace ipWorkspace = ipUtils.OpenFromString(bstrWorkspacePath) as IWorkspace;
            if (null != ipWorkspace)
            {
                this.Execute(ipWorkspace, bstrWhereClause, ipGPMessages, null);
                esriGPMessageSeverity iMaxSignificance = ipGPMessages.MaxSeverity;
                // Scanning from the end returns the last error added, which is usually the one
                // that ended the run.
                if (iMaxSignificance == esriGPMessageSeverity.esriGPMessageSeverityError)
                {
                    for (int i = ipGPMessages.Count - 1; i >= 0; i--)
                    {
                        if (ipGPMessages.GetMessage(i).IsError())
                            return ipGPMessages.GetMessage(i).Description;
                    }
                }
            }
            else
            {
                // An invalid path is reported both in the messages and as the return value.
                ipGPMessages.AddError(0, AeronauticalEngine.DG_InvalidWorkspace);
                return AeronauticalEngine.DG_InvalidWorkspace;
            }
            return "";
        }
        #endregion
    }

}
