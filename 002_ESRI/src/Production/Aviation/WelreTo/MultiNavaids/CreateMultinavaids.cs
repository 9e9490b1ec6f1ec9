/*
 * Rebuilds the MultiNavaids records of one unlocked pcat from its navaids. UpdateMultinavaids
 * reads two sets of features: the navaids chosen by GetNavaidsFilter, and the stored MultiNavaids
 * whose MapID is the pcat path. It groups same-named navaids that lie within a buffer of each
 * other, matches each group to a stored record by name, members and distance, and marks records as
 * current, updated, new or obsolete. It then saves updates, deletes and inserts in one edit
 * session through UpdateMultinavaidFeature, which fills the record fields and five navaid slots
 * via UpdateNavaidAtPosition. Field indices come from GetFieldIndices, either passed in by the
 * caller or looked up once per call, and the counts per status are returned as a tool result
 * statistic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aviation.WelreTo.MultiNavaids
{
    /// <summary>
    /// Update navaids/multinavaids in unlocked pcats
    /// </summary>
    /// <remarks></remarks>
    public class CreateMultinavaids
    {
        #region Private
        /// <summary>
        /// Property keys of the four counters in the returned statistic. The same keys are set to
        /// zero at the start and to the final counts once every navaid has been processed.
        /// </summary>
        private const string c_strFeaturesCreated = "Features Created";
        private const string c_strFeaturesUpToDate = "Features Up-to-date";
        private const string c_strFeaturesUpdated = "Features Updated";
        private const string c_strFeaturesDeleted = "Features Deleted";
       
        #endregion
        /// <summary>
        /// Create MultiNavaids on Unlocked pcats
        /// </summary>
        /// <param name="ipPCatInstance"></param>
        /// <param name="ipNavaidsFeatureClass"></param>
        /// <param name="ipMultiNavaidsFeatureClass"></param>
        /// <param name="ipTrackCancel"></param>
        /// <param name="oDicNavaidFields"></param>
        /// <param name="oDicMultiNavaids_NavaidFields"></param>
        /// <param name="oDicMultiNavaidFields"></param>
        /// <param name="oDicInternalNavaidsDictionary"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public IToolResultStatistic UpdateMultinavaids(IPCatInstance ipPCatInstance, IFeatureClass ipNavaidsFeatureClass, IFeatureClass ipMultiNavaidsFeatureClass, ITrackCancel ipTrackCancel, Dictionary<string, int> oDicNavaidFields = null, Dictionary<string, int> oDicMultiNavaids_NavaidFields = null, Dictionary<string, int> oDicMultiNavaidFields = null, Dictionary<int, Dictionary<string, int>> oDicInternalNavaidsDictionary = null)
        {
            // Builds the statistic for one pcat, grouped under its path. All four counters start
            // at zero, so a failure caught below still returns every key, with zeros if it happens
            // before the counts are taken.
            IToolResultStatistic oToolResult = new ToolResultStatisticClass();
            oToolResult.GroupKeyword = ipPCatInstance.PCatID.Path;
            oToolResult.LayerName = "MultiNavaids";
            IPropertySet oResultPropertiesSet = new PropertySetClass();
            oResultPropertiesSet.SetProperty(c_strFeaturesUpToDate, 0);
            oResultPropertiesSet.SetProperty(c_strFeaturesUpdated, 0);
            oResultPropertiesSet.SetProperty(c_strFeaturesCreated, 0);
            oResultPropertiesSet.SetProperty(c_strFeaturesDeleted, 0);

            try
            {
                // The four field maps are rebuilt together if any one of them is missing. A caller
                // must pass all four to reuse maps across pcats; passing only some means all are
                // looked up again.
                if (oDicNavaidFields == null || oDicMultiNavaids_NavaidFields == null || oDicMultiNavaidFields == null || oDicInternalNavaidsDictionary == null)
                {
                    // The first two lists are looked up by plain name in the navaid class and the
                    // attribute list in the MultiNavaids class. The insert list is looked up once
                    // per slot with an N_<slot>_ prefix, and it differs from the query list only
                    // in using OID where the query uses OBJECTID.
                    var oNavaidsFields = new List<string> { "Name", "wgs_lat", "wgs_long", "special_exclusion", "Product" };
                    var oFields2Query = new List<string> { "OBJECTID", "fc_subtype", "opr_hours", "freq", "nav_ident", "channel", "out_of_srvc", "voice", "freq_prot", "wpt_nav_flg", "tacan_dme_mode", "mult_prot", "RNAV", "paired_freq" };
                    var oFields4Insert = new List<string> { "OID", "fc_subtype", "opr_hours", "freq", "nav_ident", "channel", "out_of_srvc", "voice", "freq_prot", "wpt_nav_flg", "tacan_dme_mode", "mult_prot", "RNAV", "paired_freq" };
                    var oMultiNavaidsFields = new List<string> { "Name", "wgs_lat", "wgs_long", "fc_subtype", "ShowIt", "Product", "special_exclusion", "LastUpdate", "MapID" };
                    oDicNavaidFields = GetFieldIndices(ipNavaidsFeatureClass.Fields, oNavaidsFields);
                    oDicMultiNavaids_NavaidFields = GetFieldIndices(ipNavaidsFeatureClass.Fields, oFields2Query, -1);
                    oDicMultiNavaidFields = GetFieldIndices(ipMultiNavaidsFeatureClass.Fields, oMultiNavaidsFields, -1);
                    oDicInternalNavaidsDictionary = new Dictionary<int, Dictionary<string, int>>();
                    // Slots 1 to 5: for slot 2 the key freq maps to the index of N_2_freq.
                    // UpdateMultinavaidFeature reads these maps by the same slot numbers, so both
                    // loops must keep the same range.
                    for (int i = 1; i < 6; i++)
                    {
                        Dictionary<string, int> oDicNavaidFields_Temp = GetFieldIndices(ipMultiNavaidsFeatureClass.Fields, oFields4Insert, i);
                        oDicInternalNavaidsDictionary.Add(i, oDicNavaidFields_Temp);
                    }
                }


                // oNavaidsDictionary lets stored MultiNavaids rows resolve their member navaids by
                // OID. aoNavaidsList keeps the read order, which decides which navaid of a group
                // is processed first. oMultiNavaidRows holds the stored rows and, later, the new
                // and updated rows planned in this run.
                Dictionary<int, NavaidsRow> oNavaidsDictionary = new Dictionary<int, NavaidsRow>(); ;
                List<NavaidsRow> aoNavaidsList = new List<NavaidsRow>();
                List<MultiNavaidsRow> oMultiNavaidRows = new List<MultiNavaidsRow>();

                IQueryFilter ipNavaidsQueryFilter = GetNavaidsFilter(ipPCatInstance);
                ISpatialReference oMapSpatialReference = ipPCatInstance.SpatialReference == null ? null : ipPCatInstance.SpatialReference.SpatialReference;
                // Grouping radius is 0.005 times the scale of the pcat's first related AOI, so a
                // scale of 250000 gives 1250. Each NavaidsRow takes this value and the map spatial
                // reference, which may be null. The grouping below compares distances between
                // projected geometries against the row's BufferValue.
                double dBufferDistanceMeters = 0.005 * ipPCatInstance.RelatedAOIs.Item(0).MapScale;

                IQueryFilter ipMultiNavaidsQueryFilter = new QueryFilterClass();
                // Stored MultiNavaids belong to a pcat through a MapID equal to its path. Quotes
                // in the path are doubled so the literal stays closed. The same filter selects the
                // features to edit later.
                ipMultiNavaidsQueryFilter.WhereClause = string.Format("{0} = '{1}'", "MapID", EscapeSqlLiteral(ipPCatInstance.PCatID.Path));

                // Step Progressor Where clause
                (ipTrackCancel.Progressor as IStepProgressor).MinRange = 1;
                (ipTrackCancel.Progressor as IStepProgressor).StepValue = 1;
                (ipTrackCancel.Progressor as IStepProgressor).MaxRange = 500;
                (ipTrackCancel.Progressor as IStepProgressor).Message = string.Format("Getting Navaids for {0}",ipPCatInstance.Name);
                // While the counts are still unknown the progressor runs on a fixed range of 500;
                // the range is reset once both classes have been read. The cursor recycles its
                // feature object, so each NavaidsRow is built before the next NextFeature call.
                var ipNavaidsCussor = ipNavaidsFeatureClass.Search(ipNavaidsQueryFilter, true);
                IFeature ipNavaidsFeature = ipNavaidsCussor.NextFeature();
                while (ipNavaidsFeature != null)
                {
                    ipTrackCancel.Progressor.Step();
                    NavaidsRow oNavRow = new NavaidsRow(ipNavaidsFeature, oDicNavaidFields, oDicMultiNavaids_NavaidFields, dBufferDistanceMeters, oMapSpatialReference);
                    // Dictionary.Add throws on a repeated OID, and that would end the whole run in
                    // the outer catch.
                    oNavaidsDictionary.Add(oNavRow.OID, oNavRow);
                    aoNavaidsList.Add(oNavRow);
                    ipNavaidsFeature = ipNavaidsCussor.NextFeature();
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(ipNavaidsCussor);

                (ipTrackCancel.Progressor as IStepProgressor).Message = string.Format("Getting existing MultiNavaids for {0}",ipPCatInstance.Name);
                // Each stored row is built with the navaid lookup, so it can tie its slots to the
                // navaids read above. The variable ipMultiNavaidCussor is reused for the update
                // cursor after this cursor is released.
                var ipMultiNavaidCussor = ipMultiNavaidsFeatureClass.Search(ipMultiNavaidsQueryFilter, true);
                IFeature ipMultiNavaidFeature = ipMultiNavaidCussor.NextFeature();
                while (ipMultiNavaidFeature != null)
                {
                    ipTrackCancel.Progressor.Step();
                    MultiNavaidsRow oCurrentMultiNavaid = new MultiNavaidsRow(ipMultiNavaidFeature, oDicMultiNavaidFields, oDicInternalNavaidsDictionary, oNavaidsDictionary);
                    oMultiNavaidRows.Add(oCurrentMultiNavaid);
                    ipMultiNavaidFeature = ipMultiNavaidCussor.NextFeature();
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(ipMultiNavaidCussor);
                // OIDs of navaids already placed in a group. A navaid listed here is neither
                // processed again nor pulled into a later group.
                List<int> ipProcessedNavaidList = new List<int>();

                (ipTrackCancel.Progressor as IStepProgressor).MaxRange = aoNavaidsList.Count * 2 + oMultiNavaidRows.Count * 2;
                (ipTrackCancel.Progressor as IStepProgressor).Message = string.Format("Processing Navaids for {0}",ipPCatInstance.Name);
                // The progress range is reset to twice the navaid count plus twice the
                // MultiNavaids count now that both are known. Navaids are visited in read order,
                // so the first unprocessed navaid of a name decides its group.
                foreach (var oNavRow in aoNavaidsList)
                {
                    if (!ipProcessedNavaidList.Contains(oNavRow.OID))
                    {
                        ipTrackCancel.Progressor.Step();
                        IProximityOperator ipProximityOperator = oNavRow.ProjectedGeometry as IProximityOperator;

                        // Group candidates are unprocessed navaids with the same name, compared in
                        // upper case, other than this one. Only those within this navaid's
                        // BufferValue are kept, so distance is measured from this navaid alone.
                        // Example: A and C are each 800 from B but 1600 apart, and the buffer is
                        // 1000. Processing A first groups A with B and leaves C for a group of its
                        // own.
                        var ipLocalNavaids = aoNavaidsList.Where(oRow => !ipProcessedNavaidList.Contains(oRow.OID) && oRow.NAME.ToUpper() == oNavRow.NAME.ToUpper() && oRow.OID != oNavRow.OID).ToList();
                        List<NavaidsRow> ipNavaidsWithSameName = ipLocalNavaids.Where(oRow => ipProximityOperator.ReturnDistance(oRow.ProjectedGeometry) <= oNavRow.BufferValue).ToList();
                        ipNavaidsWithSameName.Add(oNavRow);
                        // iWptCount counts the group members, this navaid included, whose
                        // WPT_NAV_FLAG is 1.
                        int iWptCount = ipNavaidsWithSameName.Count(oRow => oRow.MultiNavaids_Navaid.WPT_NAV_FLAG == 1);
                        // A navaid with flag 0 is handled only when at most one member has flag 1.
                        // Otherwise it is skipped without being marked, so a later navaid can take
                        // it in. Example: A has flag 0 and B and C have flag 1, all within reach.
                        // A is skipped, B drops C and groups A with B, and C ends up alone.
                        if (oNavRow.MultiNavaids_Navaid.WPT_NAV_FLAG != 0 || iWptCount <= 1)   // only qualifires
                        {
                            // When several members have flag 1, only this navaid keeps its place
                            // in the group. The other flag-1 navaids stay unprocessed and can form
                            // later groups.
                            if (oNavRow.MultiNavaids_Navaid.WPT_NAV_FLAG == 1 && iWptCount > 1)
                            {
                                ipNavaidsWithSameName.RemoveAll(oRow => oRow.MultiNavaids_Navaid.WPT_NAV_FLAG == 1 && oRow.OID != oNavRow.OID);
                            }
                            if (ipNavaidsWithSameName.Count > 0)
                            {
                                // The group always contains this navaid, so the handled navaid and
                                // all its members are marked here.
                                ipProcessedNavaidList.AddRange(ipNavaidsWithSameName.Select(oRow => oRow.OID).ToList());
                            }
                            // Existing records are matched by name only, ignoring case. Position
                            // and members decide between several matches below. A record created
                            // in this run is no candidate.
                            var ipCandidateMultiNavaids = oMultiNavaidRows.Where(oMultiRow => oMultiRow.NAME.ToUpper() == oNavRow.NAME.ToUpper() && oMultiRow.RowStatus != MultiNavaidsRowStatus.New).ToList();
                            MultiNavaidsRow ipFinalMultiNavaid = null;
                            // A single name match is taken as it is. With several, matches whose
                            // members agree with the group per NavaidsExistInMultiNavaid are
                            // preferred, and exactly one such match is taken. Otherwise
                            // FindClosestMultinavaid chooses among the agreeing matches, or among
                            // all name matches when none agree. It may return null, which leads to
                            // a new record.
                            if (ipCandidateMultiNavaids.Count > 0)
                            {
                                if (ipCandidateMultiNavaids.Count > 1)
                                {
                                    List<MultiNavaidsRow> ipCandidates = ipCandidateMultiNavaids.Where(oMultiRow => oMultiRow.NavaidsExistInMultiNavaid(ipNavaidsWithSameName)).ToList();
                                    if (ipCandidates.Count == 1)
                                    {
                                        ipFinalMultiNavaid = ipCandidates[0];
                                    }
                                    else if (ipCandidates.Count == 0)
                                    {
                                        ipFinalMultiNavaid = FindClosestMultinavaid(oNavRow, ipCandidateMultiNavaids, ipNavaidsWithSameName);
                                    }
                                    else if (ipCandidates.Count > 1)
                                    {
                                        ipFinalMultiNavaid = FindClosestMultinavaid(oNavRow, ipCandidates, ipNavaidsWithSameName);
                                    }
                                }
                                else
                                {
                                    ipFinalMultiNavaid = ipCandidateMultiNavaids[0];

                                }
                            }
                            // The planned row for this group carries the matched record's OID, or
                            // -1 when nothing matched.
                            int iOID = ipFinalMultiNavaid == null ? -1 : ipFinalMultiNavaid.OID;
                            MultiNavaidsRow ipCurrentMultiNavaid = new MultiNavaidsRow(iOID, ipNavaidsWithSameName);
                            // With no match, the planned row is added as it is and is inserted
                            // later if its status is New.
                            if (ipFinalMultiNavaid == null)
                            {
                                oMultiNavaidRows.Add(ipCurrentMultiNavaid);
                            }
                            else
                            {
                                // Two hash comparisons decide the outcome. If GetHashCodeBasic and
                                // GetHashCode both match, the stored record is unchanged. If only
                                // the basic hashes match, the planned row replaces it in the list
                                // under the same OID. If the basic hashes differ, a separate
                                // record with OID -1 is planned.
                                int iOldRowHashcode = ipFinalMultiNavaid.GetHashCodeBasic();
                                int iNewRowHashCode = ipCurrentMultiNavaid.GetHashCodeBasic();
                                if (iOldRowHashcode == iNewRowHashCode)
                                {
                                    int iOldRowHashcode2 = ipFinalMultiNavaid.GetHashCode();
                                    int iNewRowHashCode2 = ipCurrentMultiNavaid.GetHashCode();
                                    if (iOldRowHashcode2 == iNewRowHashCode2)
                                    {
                                        // A record already marked Updated by an earlier group
                                        // keeps that status, so it is still rewritten.
                                        if (ipFinalMultiNavaid.RowStatus != MultiNavaidsRowStatus.Updated)
                                        {
                                            ipFinalMultiNavaid.UpdateStatus(MultiNavaidsRowStatus.Current);
                                        }
                                        //Do Nothing 100% the same
                                    }
                                    else   // Navaids have changed some attribute
                                    {
                                        // The planned row takes over the stored OID and becomes
                                        // Updated. Removing the stored row leaves one row per OID,
                                        // which the dictionary of rows to edit requires, and the
                                        // -1 guard keeps unsaved rows from being removed.
                                        ipCurrentMultiNavaid.UpdateStatus(MultiNavaidsRowStatus.Updated);
                                        // will delete the old multinavaids and insert a new one
                                        oMultiNavaidRows.RemoveAll(oRow => oRow.OID == ipFinalMultiNavaid.OID && oRow.OID != -1);
                                        oMultiNavaidRows.Add(ipCurrentMultiNavaid);
                                    }
                                }
                                else
                                {

                                    // The group no longer fits the matched record, so a new row
                                    // with OID -1 is planned. The matched record stays in the list
                                    // with the status it already had.
                                    ipCurrentMultiNavaid = new MultiNavaidsRow(-1, ipNavaidsWithSameName);
                                    oMultiNavaidRows.Add(ipCurrentMultiNavaid);

                                }
                            }
                        }
                    }
                }
                // Counts by final status. They are stored before any edit, so they report the
                // planned changes whether or not the edit session below succeeds.
                int iDeleted = oMultiNavaidRows.Count(oRow => oRow.RowStatus == MultiNavaidsRowStatus.Obsolete);
                int iInserted = oMultiNavaidRows.Count(oRow => oRow.RowStatus == MultiNavaidsRowStatus.New);
                int iUpToDate = oMultiNavaidRows.Count(oRow => oRow.RowStatus == MultiNavaidsRowStatus.Current);
                int iUpdated = oMultiNavaidRows.Count(oRow => oRow.RowStatus == MultiNavaidsRowStatus.Updated);
                oResultPropertiesSet.SetProperty(c_strFeaturesUpToDate, iUpToDate);
                oResultPropertiesSet.SetProperty(c_strFeaturesUpdated, iUpdated);
                oResultPropertiesSet.SetProperty(c_strFeaturesCreated, iInserted);
                oResultPropertiesSet.SetProperty(c_strFeaturesDeleted, iDeleted);

                // The edit session opens only when something is to be created, updated or deleted.
                // A run where every record is current writes nothing.
                if (iDeleted + iInserted + iUpdated > 0)
                {
                    // Keyed by OID: a stored record has one pending row at most, as records created
                    // in this run are never matched.
                    Dictionary<int, MultiNavaidsRow> oMultiNavToUpdate = oMultiNavaidRows.Where(oRow => oRow.RowStatus != MultiNavaidsRowStatus.Current && oRow.RowStatus != MultiNavaidsRowStatus.New).ToDictionary(oRow => oRow.OID, oRow => oRow);
                    (ipTrackCancel.Progressor as IStepProgressor).Message = string.Format("Updating MultiNavaids for {0}",ipPCatInstance.Name);

                    // Update or Delete the ones that exist:  note that this is shared processing so there is a global edit session -- but this
                    // code should not be interupted or there is will be a crash on stop edit
                    EditSessionHelper oHelper = new EditSessionHelper(ipMultiNavaidsFeatureClass);
                    // Stored features are edited first through an update cursor on the same MapID
                    // filter, and new ones are created after that. StopEditing(true) saves both
                    // together; an exception discards all of them through StopEditing(false).
                    oHelper.StartEditing(false);
                    try
                    {
                        // Only stored features whose OID is in oMultiNavToUpdate are touched:
                        // Obsolete ones are deleted and the others are rewritten and stored. Each
                        // feature is released before the next one is fetched.
                        ipMultiNavaidCussor = ipMultiNavaidsFeatureClass.Update(ipMultiNavaidsQueryFilter, false);
                        ipMultiNavaidFeature = ipMultiNavaidCussor.NextFeature();
                        while (ipMultiNavaidFeature != null)
                        {
                            ipTrackCancel.Progressor.Step();
                            if (oMultiNavToUpdate.ContainsKey(ipMultiNavaidFeature.OID))
                            {
                                MultiNavaidsRow oUpdatedRow = oMultiNavToUpdate[ipMultiNavaidFeature.OID];
                                if (oUpdatedRow.RowStatus == MultiNavaidsRowStatus.Obsolete)
                                {
                                    ipMultiNavaidFeature.Delete();
                                }
                                else
                                {
                                    // Rewrites the stored feature's attributes, slots and position
                                    // from the planned row.
                                    UpdateMultinavaidFeature(ipPCatInstance, ipMultiNavaidFeature, oUpdatedRow, oDicMultiNavaidFields, oDicInternalNavaidsDictionary);
                                    ipMultiNavaidFeature.Store();
                                }
                            }
                            if (ipMultiNavaidFeature != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(ipMultiNavaidFeature);
                                ipMultiNavaidFeature = null;  // as per 10.2 fix, to avoid keeping the feature in memory
                            }
                            ipMultiNavaidFeature = ipMultiNavaidCussor.NextFeature();


                        }


                        // INSERT new ones
                        List<MultiNavaidsRow> aoNewRows = oMultiNavaidRows.Where(oRow => oRow.RowStatus == MultiNavaidsRowStatus.New).ToList();
                        // Each New row gets a fresh feature. UpdateMultinavaidFeature gives it its
                        // shape directly, because a newly created feature has no geometry yet.
                        foreach (var oNewRow in aoNewRows)
                        {
                            ipMultiNavaidFeature = ipMultiNavaidsFeatureClass.CreateFeature();
                            UpdateMultinavaidFeature(ipPCatInstance, ipMultiNavaidFeature, oNewRow, oDicMultiNavaidFields, oDicInternalNavaidsDictionary);
                            ipMultiNavaidFeature.Store();
                            if (ipMultiNavaidFeature != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(ipMultiNavaidFeature);
                                ipMultiNavaidFeature = null;  // as per 10.2 fix, to avoid keeping the feature in memory
                            }
                        }
                        // The update cursor is released only after the inserts, just before the
                        // edits are saved.
                        if (ipMultiNavaidCussor != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(ipMultiNavaidCussor);
                            ipMultiNavaidCussor = null;
                        }
                        // store edits
                        oHelper.StopEditing(true);
                    }
                    catch (Exception ex)
                    {
                        // All edits for this pcat are discarded and the exception is handled here,
                        // so the method still returns the counts set above.
                        oHelper.StopEditing(false);
                        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the edit session, while reading or grouping, ends here. The
                // counters keep whatever values they had at that point.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            oToolResult.PropertySet = oResultPropertiesSet;
            return oToolResult;

        }

        /// <summary>
        /// Update MultiNavaids in the table
        /// </summary>
        /// <param name="ipPCatInstance"></param>
        /// <param name="ipMultiNavaidsFeature"></param>
        /// <param name="oUpdatedRow"></param>
        /// <param name="oDicMultiNavaidFields"></param>
        /// <param name="oDicInternalNavaidsDictionary"></param>
        /// <remarks></remarks>
        private void UpdateMultinavaidFeature(IPCatInstance ipPCatInstance, IFeature ipMultiNavaidsFeature, MultiNavaidsRow oUpdatedRow, Dictionary<string, int> oDicMultiNavaidFields, Dictionary<int, Dictionary<string, int>> oDicInternalNavaidsDictionary)
        {
            // Writes the row attributes, sets LastUpdate to the local time and MapID to the pcat
            // path, then fills the five slots. Any failing assignment goes to the catch below,
            // which skips the remaining fields and the geometry, while the caller still stores the
            // feature.
            try
            {
                ipMultiNavaidsFeature.Value[oDicMultiNavaidFields["ShowIt"]] = oUpdatedRow.SHOWIT;
                ipMultiNavaidsFeature.Value[oDicMultiNavaidFields["wgs_lat"]] = oUpdatedRow.WGS_LAT;
                ipMultiNavaidsFeature.Value[oDicMultiNavaidFields["wgs_long"]] = oUpdatedRow.WGS_LONG;
                ipMultiNavaidsFeature.Value[oDicMultiNavaidFields["Name"]] = oUpdatedRow.NAME;
                ipMultiNavaidsFeature.Value[oDicMultiNavaidFields["Product"]] = oUpdatedRow.PRODUCT;
                ipMultiNavaidsFeature.Value[oDicMultiNavaidFields["special_exclusion"]] = oUpdatedRow.SPECIAL_EXCLUSION;
                ipMultiNavaidsFeature.Value[oDicMultiNavaidFields["LastUpdate"]] = DateTime.Now;
                ipMultiNavaidsFeature.Value[oDicMultiNavaidFields["MapID"]] =  ipPCatInstance.PCatID.Path;
                // Every slot is written. A slot with no navaid gets the values of a new
                // MultiNavaids_Navaid, so navaids dropped from a group do not keep their stored
                // values.
                for (int i = 1; i < 6; i++)
                {
                    MultiNavaids_Navaid oNavaid = oUpdatedRow.GetNavaidAtPosition(i);
                    if (oNavaid == null)
                    {
                        oNavaid = new MultiNavaids_Navaid();
                    }
                    Dictionary<string, int> oDicNavaidFields = oDicInternalNavaidsDictionary[i];
                    UpdateNavaidAtPosition(ipMultiNavaidsFeature, i, oNavaid, oDicNavaidFields);
                }
                // Set the geometry. Store geometry when inserted into the fc
                IGeometry newGeometry = ipMultiNavaidsFeature.ShapeCopy; // this makes a copy so we can not modify the ipMultiNavaidsFeature.Shape property
                // A feature without geometry, such as one just created, takes the planned point
                // directly.
                if (newGeometry == null || newGeometry.IsEmpty)
                {
                    ipMultiNavaidsFeature.Shape = oUpdatedRow.FeatureGeometry;  
                }
                else // Features in the FC, use Move set to maintain the offset when moved
                {
                    // A stored feature is moved with IFeatureEdit.MoveSet along a line from its
                    // current point to the planned point. Both shapes are cast to IPoint, so the
                    // class must hold point features.
                    ISet set = new SetClass();
                    set.Add(ipMultiNavaidsFeature);
                    ILine moveVector = new LineClass();
                    moveVector.SpatialReference = ipMultiNavaidsFeature.Shape.SpatialReference;
                    moveVector.FromPoint = (IPoint)ipMultiNavaidsFeature.ShapeCopy;
                    moveVector.ToPoint = (IPoint)oUpdatedRow.FeatureGeometry;
                    IFeatureEdit fEdit = (IFeatureEdit)ipMultiNavaidsFeature;
                    if (moveVector.Length > 0) // MoveSet fails if these attributes are identical, like when the CF doesn't need updating.
                    {
                        fEdit.MoveSet(set, moveVector);
                    }
                }
            }

            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Acutal Update of Navaid at position
        /// </summary>
        /// <param name="ipMultiNavaidsFeature"></param>
        /// <param name="i"></param>
        /// <param name="oNavaid"></param>
        /// <param name="ipFieldDicitonary"></param>
        /// <remarks></remarks>
        private void UpdateNavaidAtPosition(IFeature ipMultiNavaidsFeature, int i, MultiNavaids_Navaid oNavaid, Dictionary<string, int> ipFieldDicitonary)
        {
            try
            {
                // The slot maps built in UpdateMultinavaids are keyed by the insert names, so OID
                // is used when present. A map keyed by OBJECTID writes the navaid OID to that
                // field instead.
                if (ipFieldDicitonary.ContainsKey("OID"))
                {
                    ipMultiNavaidsFeature.Value[ipFieldDicitonary["OID"]] = oNavaid.OID;
                }
                else
                {
                    ipMultiNavaidsFeature.Value[ipFieldDicitonary["OBJECTID"]] = oNavaid.OID;
                }
                // Every remaining key must be in the map. A missing key throws
                // KeyNotFoundException, which the catch below handles, leaving the later fields of
                // the slot unwritten.
                ipMultiNavaidsFeature.Value[ipFieldDicitonary["fc_subtype"]] = oNavaid.FC_SUBTYPE;
                ipMultiNavaidsFeature.Value[ipFieldDicitonary["opr_hours"]] = oNavaid.OPR_HOURS;
                ipMultiNavaidsFeature.Value[ipFieldDicitonary["freq"]] = oNavaid.FREQ;
                ipMultiNavaidsFeature.Value[ipFieldDicitonary["nav_ident"]] = oNavaid.NAV_IDENT;
                ipMultiNavaidsFeature.Value[ipFieldDicitonary["channel"]] = oNavaid.CHANNEL;
                ipMultiNavaidsFeature.Value[ipFieldDicitonary["out_of_srvc"]] = oNavaid.OUT_OF_SRVC;
                ipMultiNavaidsFeature.Value[ipFieldDicitonary["voice"]] = oNavaid.VOICE;
                ipMultiNavaidsFeature.Value[ipFieldDicitonary["freq_prot"]] = oNavaid.FREQ_PROT;
                ipMultiNavaidsFeature.Value[ipFieldDicitonary["wpt_nav_flg"]] = oNavaid.WPT_NAV_FLAG;
                ipMultiNavaidsFeature.Value[ipFieldDicitonary["tacan_dme_mode"]] = oNavaid.TACAN_DME_MODE;
                ipMultiNavaidsFeature.Value[ipFieldDicitonary["mult_prot"]] = oNavaid.MULT_PROT;
                ipMultiNavaidsFeature.Value[ipFieldDicitonary["RNAV"]] = oNavaid.RNAV;
                ipMultiNavaidsFeature.Value[ipFieldDicitonary["paired_freq"]] = oNavaid.PAIRED_FREQ;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// if no Precis match exists, we'll pick the one closest to the first newly to-be-created one.
        /// </summary>
        /// <param name="oNavRow"></param>
        /// <param name="ipCandidateMultiNavaids"></param>
        /// <param name="ipNavaidsWithSameName"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private MultiNavaidsRow FindClosestMultinavaid(NavaidsRow oNavRow, List<MultiNavaidsRow> ipCandidateMultiNavaids, List<NavaidsRow> ipNavaidsWithSameName)
        {
            MultiNavaidsRow ipFinal = null;
            try
            {
                // With more than one on-route candidate, the first one that holds this navaid
                // itself is returned. With one or none, or when none holds it, the choice falls to
                // distance.
                var ipOnRoutes = ipCandidateMultiNavaids.Where(oCandidateMulti => oCandidateMulti.HasOnrouteNavaid).ToList();
                // If they are all off route return and take the closest as below
                if (ipOnRoutes.Count > 1)
                {
                    foreach (var oMultiNavaidsRow in ipOnRoutes)
                    {
                        if (oMultiNavaidsRow.NavaidExistInMultiNavaid(oNavRow))
                        {
                            return oMultiNavaidsRow;
                        }
                    }
                }

                // Distance uses FeatureGeometry, not the projected geometry used for grouping,
                // with a starting limit of 100 in that geometry's units. Only a candidate strictly
                // closer than 100 can be chosen, and on a tie the earlier one wins. Example:
                // distances 30, 30 and 120 pick the first candidate; distances that are all 100 or
                // more return null.
                IProximityOperator ipProximityOperator = oNavRow.FeatureGeometry as IProximityOperator;
                double dClosestDistance = 100;
                double dDistance = 0;
                foreach (var oMultiNavaidsRow in ipCandidateMultiNavaids)
                {
                    dDistance = ipProximityOperator.ReturnDistance(oMultiNavaidsRow.FeatureGeometry);
                    if (dDistance < dClosestDistance)
                    {
                        dClosestDistance = dDistance;
                        ipFinal = oMultiNavaidsRow;
                    }
                }
            }
            catch (Exception ex)
            {
                // On error, the best candidate found so far is returned, or null if there was
                // none.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return ipFinal;
        }

        /// <summary>
        /// Get the exclusion enum for each class in the pcat
        /// </summary>
        /// <param name="sClassName"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private int GetExclusionCode(string sClassName)
        {
            int iCode = -1;
            const string c_strAAndD = "AACDTD";
            const string c_strEnRoute = "ENROUTE";
            const string c_strAP1B = "AP1B";
            const string c_strTermProc = "TERMPROC";
            const string c_strASM = "ASM";
            const string c_strCFMU = "CFMU";
            const string c_strCRCO = "CRCO";

            // The class name is trimmed and upper-cased before matching, so " enroute " maps to
            // Enroute. An unmatched name returns -1, which GetNavaidsFilter reads as no exclusion
            // condition.
            switch (sClassName.ToUpper().Trim())
            {
                case c_strEnRoute:
                    {
                        return (int)SpecialExclusionValues.Enroute;
                    }
                case c_strAAndD:
                    {
                        return (int)SpecialExclusionValues.AdAndDay;
                    }
                case c_strAP1B:
                    {
                        return (int)SpecialExclusionValues.Area;
                    }
                case c_strTermProc:
                    {
                        return (int)SpecialExclusionValues.TermPROC;
                    }
                case "NONE":
                    {
                        return (int)SpecialExclusionValues.None;
                    }
                case c_strASM:
                    {
                        return (int)SpecialExclusionValues.ASM;
                    }
                case c_strCFMU:
                    {
                        return (int)SpecialExclusionValues.CFMU;
                    }
                case c_strCRCO:
                    {
                        return (int)SpecialExclusionValues.CRCO;
                    }
            }
            return iCode;
        }

        /// <summary>
        ///  Get and Increase the Filter depending on pcat type
        /// </summary>
        /// <param name="pPCatInstance"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private IQueryFilter GetNavaidsFilter(IPCatInstance pPCatInstance)
        {
            // Navaid Filtering: Filter for Usage Code, MapID Dataset, and Exclusion
            try
            {
                IQueryFilter ipNavaidsQueryFilter = new QueryFilterClass();
                string strMapID = pPCatInstance.PCatID.Path;
                string sChartType = PCatUtilities.GetChartType(pPCatInstance);

                // Chart type B adds no usage condition, so only the map and exclusion conditions
                // apply. Area Arrival maps to usage code L, and any other type is used as the
                // usage code itself with its quotes doubled. In both of those cases navaids with
                // usage code B are included too.
                switch (sChartType)
                {
                    case "B":
                        {
                            // Blank is meaningful pcat type usage code (oppose to terminal sid star)
                            break;
                        }

                    default:
                        {
                            if (sChartType == "Area Arrival")
                            {
                                ipNavaidsQueryFilter.WhereClause = string.Format("{0} = '{1}'", "usage_code", "L");
                            }
                            else
                            {
                                ipNavaidsQueryFilter.WhereClause = string.Format("{0} = '{1}'", "usage_code", EscapeSqlLiteral(sChartType));
                            }
                            // Or with blanks
                            ipNavaidsQueryFilter.WhereClause = string.Format("({0} OR {1} = '{2}')", ipNavaidsQueryFilter.WhereClause, "usage_code", "B");
                            break;
                        }
                } // end case chartType

                // A usage condition is joined to the MAPID comparison with AND.
                if (ipNavaidsQueryFilter.WhereClause != string.Empty)
                {
                    ipNavaidsQueryFilter.WhereClause = string.Format("{0} AND ", ipNavaidsQueryFilter.WhereClause);
                }
                ipNavaidsQueryFilter.WhereClause = string.Format("{0}{1} = '{2}'", ipNavaidsQueryFilter.WhereClause, "MAPID", EscapeSqlLiteral(strMapID));
                int iVal = GetExclusionCode(pPCatInstance.PCatID.ClassName);
                if (iVal >= 0)
                {
                    // Removes navaids excluded for this pcat's class but keeps those with a null
                    // SPECIAL_EXCLUSION. Example: chart type H, path P and code n give (usage_code
                    // = 'H' OR usage_code = 'B') AND MAPID = 'P' AND (SPECIAL_EXCLUSION <> n OR
                    // SPECIAL_EXCLUSION IS NULL).
                    ipNavaidsQueryFilter.WhereClause = string.Format("{2} AND ({0} <> {1} OR {0} IS NULL)", "SPECIAL_EXCLUSION", iVal, ipNavaidsQueryFilter.WhereClause);
                }
                return ipNavaidsQueryFilter;

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            // On error the method returns null, and the caller passes that straight to Search.
            return null;

        }

        /// <summary>
        ///  Loop throuh the field and get its indices if any
        /// </summary>
        /// <param name="ipFields"></param>
        /// <param name="sFieldNames"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public Dictionary<string, int> GetFieldIndices(IFields ipFields, List<string> sFieldNames, int i = -1)
        {
            // Results are keyed by the unprefixed name. With i of 0 or more the class is searched
            // for N_<i>_<name>, so i = 3 and freq look up N_3_freq. A name that is not found maps
            // to -1, as returned by FindField, and a repeated name keeps the last lookup.
            Dictionary<string, int> getFieldIndices = new Dictionary<string, int>();
            foreach (string sFld in sFieldNames)
            {
                string strFld = i < 0 ? sFld : string.Format("N_{0}_{1}", i, sFld);
                getFieldIndices[sFld] = ipFields.FindField(strFld);
            }
            return getFieldIndices;
        }

        /// <summary>
        ///  Escape a value for use inside a quoted SQL literal
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private static string EscapeSqlLiteral(string sValue)
        {
            // Doubles each single quote so the value can sit inside a quoted literal: A'B becomes
            // A''B. A null value is returned as null.
            return sValue == null ? sValue : sValue.Replace("'", "''");
        }
    }
}
