/*
 * Reconciles the stored obstacle groups for one map label with a freshly computed list of grouped
 * obstacles, and keeps the association table that links groups to obstacles in step. The new
 * groups are first written to a scratch file geodatabase. There they are matched to the existing
 * groups of the same label and wind-turbine flag through a geodesic near table. Each existing
 * group is then updated, left as is or deleted, and each new group that nothing matched is
 * inserted with a fresh GFID. Association rows are compared per group: stale ones are deleted in
 * batches and missing ones inserted, all inside one edit session that is discarded if any step
 * throws. Counts for both tables go into a tool result statistic collection, and small helpers
 * build field index maps and an obstacle spatial filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.AnalysisTools;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geoprocessor;


using ESRI.Production.Aeronautical.Engine.Utilities;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.VFR;

namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
    /// <summary>
    /// Stateless holder of static helpers; nothing is kept between calls, so each call to
    /// GenerateGroupedObstacles works only from its arguments and the tables it reads.
    /// </summary>
    internal class AggregateObstacleUtilities
    {
        /// <summary>
        /// Performs two tasks.
        /// 1. Updates the ObstacleGroup feature class as per the ipGroupedObstacles input.
        /// 2. Updates the ObstacleAssociation table to ensure the grouping relationship
        /// </summary>
        internal static string GenerateGroupedObstacles(
            List<ObstacleGroupFeature> ipGroupedObstacles,
            IFeatureClass ipObstacleGroupFeatureClass,
            ITable ipObstacleAssociationTable,
            Dictionary<string, int> ipObstacleGroupFieldIndexDictionary,
            string sMapID_Txt,
            double dblSearchRadius,
            IToolResultStatisticCollection ipToolResultStatisticCollection,
            bool blnIsWindTurbine,
            ITrackCancel ipTrackCancel = null,
            int iWindmillFeaturesProcessed = -1
            )
        {
            // sError is assigned only in the catch block, which then rethrows, so a caller that
            // gets a return value has reached the end of the method without an exception.
            string sError = "";

            IQueryFilter ipQueryFilter = new QueryFilterClass();
            // The shape type changes two later choices: the near-table search radius, and whether
            // a matched point must also be geometrically equal to its match.
            bool blnPointFeatureClass = ipObstacleGroupFeatureClass.ShapeType == esriGeometryType.esriGeometryPoint;
            // Single quotes in the map ID are doubled so the value stays one SQL literal, e.g. A'B
            // becomes 'A''B'; a null map ID becomes an empty literal.
            ipQueryFilter.WhereClause = string.Format("{0} = '{1}'",
                    "LABEL_TXT",
                    (sMapID_Txt ?? "").Replace("'", "''"));

            VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_GettingAssociationFeatures);

            // Association rows grouped by the GFID of their obstacle group, so each existing
            // group's current obstacles can be found in one lookup while the group cursor runs.
            Dictionary<string, List<ObstacleGroupAssociation>> dictGroupAssociation = new Dictionary<string, List<ObstacleGroupAssociation>>();

            #region populate dictionary of items
            // iRowMax counts every association row read for the label; near the end it becomes the
            // "up to date" figure once the deleted rows are subtracted.
            int iRowMax = 0;
            int iObstacleGFIDIndex = ipObstacleAssociationTable.FindField("OBSTACLE_ID");
            int iGroupGFIDIndex = ipObstacleAssociationTable.FindField("OBSTACLEGROUP_ID");
            // The table may name its group key column either way, so the area variant is used when
            // the plain one is missing; the same index is later used to write new rows.
            if (iGroupGFIDIndex < 0)
            {
                iGroupGFIDIndex = ipObstacleAssociationTable.FindField("OBSTACLEGROUPAREA_ID");
            }
            int iLabelIndex = ipObstacleAssociationTable.FindField("LABEL_TXT");

            // The filter here holds only the label condition, so association rows of wind-turbine
            // and other groups are both loaded; only GFIDs met in the filtered group cursor below
            // are ever looked up.
            ICursor ipCursor = ipObstacleAssociationTable.Search(ipQueryFilter, true);
            IRow ipRow = ipCursor.NextRow();
            while (ipRow != null)
            {
                iRowMax++;
                ObstacleGroupAssociation oFeature = new ObstacleGroupAssociation(ipRow, iGroupGFIDIndex, iObstacleGFIDIndex);
                if (!dictGroupAssociation.ContainsKey(oFeature.ObstacleGroupGFID))
                {
                    dictGroupAssociation[oFeature.ObstacleGroupGFID] = new List<ObstacleGroupAssociation>();
                }
                dictGroupAssociation[oFeature.ObstacleGroupGFID].Add(oFeature);
                ipRow = ipCursor.NextRow();
            }

            #endregion

            #region UpdateAction Logic

            // Maps each scratch feature OID back to its input group, so the NEAR ids in the near
            // table can be turned into ObstacleGroupFeature objects.
            Dictionary<int, ObstacleGroupFeature> dictNewFeaturesByOID = new Dictionary<int, ObstacleGroupFeature>();
            #region create New Feature class from list

            IScratchWorkspaceFactory2 ipScratchFactoryWorkspace = new FileGDBScratchWorkspaceFactoryClass();
            // The scratch workspace holds both the cloned group class and the near table, which
            // keeps the production class unchanged until the matching is done.
            IWorkspace ipScratchWorkspace = ipScratchFactoryWorkspace.CreateNewScratchWorkspace();
            IAeroUtilities ipAeroUtilities = new AeroUtilitiesClass();
            // The last dot-separated part of the browse name becomes the scratch class name, e.g.
            // "db.owner.ObstacleGroup" gives "ObstacleGroup".
            string sTemp = (ipObstacleGroupFeatureClass as IDataset).BrowseName.Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Last();
            // Clone feature class
            IFeatureClass ipScratchObstacleGroupFeatureClass = ipAeroUtilities.Geodatabase_CloneFeatureClass(ipObstacleGroupFeatureClass, ipScratchWorkspace, sTemp);

            // Features are created inside an edit session so each gets an OID and is saved before
            // the geoprocessing tools read the scratch class.
            EditSessionHelper oNewFeatureClassHelper = new EditSessionHelper(ipScratchObstacleGroupFeatureClass);
            oNewFeatureClassHelper.StartEditing(false);
            bool blnIsZAwareFC = ESRI.Production.Engine.GeodatabaseUtilities.FeatureClass_IsZAware(ipObstacleGroupFeatureClass);

            foreach (ObstacleGroupFeature feature in ipGroupedObstacles)
            {
                IFeature ipFeature = ipScratchObstacleGroupFeatureClass.CreateFeature();
                IGeometry ipTempGeometry = (feature.ObstacleGeometry as IClone).Clone() as IGeometry;
                // The clone is given the production class's Z awareness, so the geometry matches
                // the schema of the cloned class.
                SetZForGeometry(blnIsZAwareFC, ref ipTempGeometry);
                ipFeature.Shape = ipTempGeometry;
                ipFeature.Store();
                // The input object's OID is overwritten with the scratch OID; from here on
                // ObstacleGroupFeature.OID refers to the scratch class.
                feature.OID = ipFeature.OID;
                dictNewFeaturesByOID[ipFeature.OID] = feature;
                if (ipFeature != null)
                {
                    Marshal.ReleaseComObject(ipFeature);
                    ipFeature = null;
                }
            }

            // Edits are saved here because MakeFeatureLayer and GenerateNearTable read the scratch
            // class from disk.
            oNewFeatureClassHelper.StopEditing(true);
            #endregion

            #region Conflate in-memory FCs with the new obstacle grouping method
            #region Conflation in geoprocessing manner - fast
            // Create source Feature Layer for the obstacle group features
            string sPolygonFeatureLayer = "Obstacle_GroupFeatureLayer";
            string sPolygonScratchFeatureLayer = "Obstacle_ScratchGroupFeatureLayer";
            ESRI.ArcGIS.DataManagementTools.MakeFeatureLayer mfl
                = new ESRI.ArcGIS.DataManagementTools.MakeFeatureLayer(ipObstacleGroupFeatureClass, sPolygonFeatureLayer);
            // The layer gets the same label and wind-turbine condition that the update cursor uses
            // later, so the near table's input ids are exactly the OIDs that cursor will visit.
            mfl.where_clause = string.Format("({0}) AND {1}={2}",
                ipQueryFilter.WhereClause,
                "WINDTURBINE_CODE",
                blnIsWindTurbine ? 1 : 0); // 1 == Wind Turbine
            VFRUtilities.RunGP(mfl);

            ESRI.ArcGIS.DataManagementTools.MakeFeatureLayer mflScratch
                = new ESRI.ArcGIS.DataManagementTools.MakeFeatureLayer(ipScratchObstacleGroupFeatureClass, sPolygonScratchFeatureLayer);
            // The scratch layer has no filter: every input group is a possible match.
            VFRUtilities.RunGP(mflScratch);

            // Defines where the output near table will be written.
            object inFeatures = sPolygonFeatureLayer;
            object nearFeatures = sPolygonScratchFeatureLayer;
            // The near table is written into the scratch workspace as group_Distance and reopened
            // under that same name just below.
            GenerateNearTable nearTable = new GenerateNearTable(inFeatures, nearFeatures, Path.Combine(ipScratchWorkspace.PathName, "group_Distance"));
            // Point classes search within 0.025 nautical miles and other shapes within 0.0001; the
            // value is passed to the tool as a string with its unit.
            nearTable.search_radius = string.Format("{0} NauticalMiles", blnPointFeatureClass ? 0.025 : 0.0001);
            nearTable.closest = "ALL";
            nearTable.method = "GEODESIC";
            nearTable.closest = "True";

            VFRUtilities.RunGP(nearTable);

            ITable ipNearTable = (ipScratchWorkspace as IFeatureWorkspace).OpenTable("group_Distance");
            int iNearDistIndex = ipNearTable.FindField("NEAR_DIST");
            int iInIDIndex = ipNearTable.FindField("IN_FID");
            int iNearIDIndex = ipNearTable.FindField("NEAR_FID");
            Dictionary<int, ObstacleDistance> dictNearDistances = new Dictionary<int, ObstacleDistance>();

            ICursor ipNearCursor = ipNearTable.Search(null, true);
            IRow ipNearDistanceRow = ipNearCursor.NextRow();
            while (ipNearDistanceRow != null)
            {
                ObstacleDistance oobs = new ObstacleDistance(ipNearDistanceRow, iInIDIndex, iNearIDIndex, iNearDistIndex);
                // Rows are keyed by FromID, which is later looked up by the existing feature's
                // OID; if several rows share a FromID, the last one read replaces the earlier
                // ones.
                dictNearDistances[oobs.FromID] = oobs;
                ipNearDistanceRow = ipNearCursor.NextRow();
            }

            #endregion
            #endregion

            #region Modify Features on the current Feature Class

            int iAddGroupFeatures = 0;
            int iNewGroupFeatures = 0;
            int iNoUpdateGroupFeatures = 0;
            int iDeleteGroupFeatures = 0;
            int iNoUpdateAssociations = 0;
            int iNewAssociations = 0;
            int iUpdateAssociations = 0;
            int iDeleteAssociations = 0;

            EditSessionHelper oEditSessionHelper = new EditSessionHelper(ipObstacleGroupFeatureClass);

            VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_UpdatingObstacleGroupFeatures);

            try
            {
                oEditSessionHelper.StartEditing(false);

                List<int> lstDeleteAssociations = new List<int>();
                Dictionary<string, List<string>> lstNewAssociations = new Dictionary<string, List<string>>();

                // The label-only clause is wrapped and extended with the wind-turbine flag,
                // matching the where clause given to the production feature layer above.
                ipQueryFilter.WhereClause = string.Format("({0}) AND {1}={2}",
                    ipQueryFilter.WhereClause,
                    "WINDTURBINE_CODE",
                    blnIsWindTurbine ? 1 : 0); // 1 == Wind Turbine
                // A non-recycling update cursor is used because each feature is stored or deleted
                // through it and then released before the next fetch.
                IFeatureCursor ipGroupFeatureCursor = ipObstacleGroupFeatureClass.Update(ipQueryFilter, false);
                IFeature ipGroupFeature = ipGroupFeatureCursor.NextFeature();
                while (ipGroupFeature != null)
                {
                    VFRUtilities.CheckContinue(ipTrackCancel, "");
                    // A missing GFID reads as an empty string, so no association rows are found
                    // for it and the group is handled as having none.
                    string sGFID = WorkspaceUtilities.GetValue<string>(ipGroupFeature,
                        ipObstacleGroupFieldIndexDictionary["GFID"],
                        "");
                    // A match needs two steps: the existing OID must have a near-table row, and
                    // that row's NearID must be a scratch OID created above; a miss at either step
                    // leaves oNewFeature null.
                    ObstacleDistance oNearDistance = dictNearDistances.ContainsKey(ipGroupFeature.OID) ? dictNearDistances[ipGroupFeature.OID] : null;
                    ObstacleGroupFeature oNewFeature = oNearDistance != null && dictNewFeaturesByOID.ContainsKey(oNearDistance.NearID) ? dictNewFeaturesByOID[oNearDistance.NearID] : null;
                    
                    // For points, being within the radius is not enough: the stored shape must
                    // equal the new geometry, otherwise the group is deleted and the new one
                    // inserted later.
                    if (blnPointFeatureClass && oNewFeature != null)
                    {
                        IGeometry ipFCGeometry = ipGroupFeature.ShapeCopy;
                        IRelationalOperator ipOperator = ipFCGeometry as IRelationalOperator;
                        if (!ipOperator.Equals(oNewFeature.ObstacleGeometry))
                        {
                            // The points are close but not collocated like in the windmill case.
                            oNewFeature = null;
                        }
                    }

                    if (oNewFeature != null)
                    {
                        // The stored obstacle GFIDs of the group are compared with the new list
                        // both ways, e.g. stored {A,B,C} and new {B,C,D} queue A's association RID
                        // for deletion and D for insertion under this group's GFID.
                        List<ObstacleGroupAssociation> ipRelatedObstacleList = dictGroupAssociation.ContainsKey(sGFID) ? dictGroupAssociation[sGFID] : new List<ObstacleGroupAssociation>();

                        // Remove redundant Obstacles from Association tables
                        lstDeleteAssociations.AddRange(ipRelatedObstacleList.Where(
                        o => !oNewFeature.ObstacleGFIDList.Contains(o.ObstacleGFID))
                            .Select(o => o.RID)
                            .ToList());

                        // Add missing associations
                        List<string> newAssociationsToAdd = oNewFeature.ObstacleGFIDList.Where(
                            o => ipRelatedObstacleList.Count(x => x.ObstacleGFID == o) == 0
                        ).ToList();
                        if (newAssociationsToAdd.Count > 0)
                        {
                            lstNewAssociations[sGFID] = newAssociationsToAdd;
                        }

                        // The stored feature is read into an ObstacleGroupFeature so IsEqual can
                        // compare it with the new grouping; only a difference causes attributes to
                        // be written and stored.
                        ObstacleGroupFeature obstacleGroupFeature = new ObstacleGroupFeature(ipGroupFeature, ipObstacleGroupFieldIndexDictionary);
                        // Do we have any changes?
                        if (!oNewFeature.IsEqual(obstacleGroupFeature))
                        {
                            // This count is reported as "updated" in the statistics, not as
                            // created.
                            iNewGroupFeatures++;

                            oNewFeature.PopulateAttibutes(ipGroupFeature, ipObstacleGroupFieldIndexDictionary);
                            ipGroupFeature.Store();
                        }
                        else
                        {
                            iNoUpdateGroupFeatures++;
                        }
                        // Marking the input as processed keeps it out of the insert phase; every
                        // input left unmarked is inserted as a new group.
                        oNewFeature.Processed = true;
                    }
                    else
                    {
                        // Groups without a near-table match, or points failing the equality test,
                        // fall here; their OIDs never reach the insert lists.
                        iDeleteGroupFeatures++;
                        // An existing group with no acceptable match is deleted through the update
                        // cursor, and its association rows are queued for deletion. The cursor then
                        // moves on with NextFeature.
                        if (dictGroupAssociation.ContainsKey(sGFID))
                        {
                            lstDeleteAssociations.AddRange(dictGroupAssociation[sGFID].Select(o => o.RID));
                        }
                        ipGroupFeature.Delete();
                    }
                    // The COM reference is released on each loop turn, so feature objects do not
                    // pile up while the cursor moves.
                    if (ipGroupFeature != null)
                    {
                        Marshal.ReleaseComObject(ipGroupFeature);
                        ipGroupFeature = null;
                    }
                    ipGroupFeature = ipGroupFeatureCursor.NextFeature();
                }

                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_CreatingObstacleGroupFeatures);

                #region Inserts for ObstacleGroup
                // These are the inputs that no existing group claimed, including those whose
                // earlier group was just deleted for failing the point-equality test.
                List<ObstacleGroupFeature> lstRemainingFeatures =
                    ipGroupedObstacles.Where(o => !o.Processed).ToList();
                if (lstRemainingFeatures.Count > 0)
                {
                    // A buffered insert cursor and one reused feature buffer serve every new
                    // group; values are set again on each turn before InsertFeature.
                    IFeatureCursor ipNewGroupCursor = ipObstacleGroupFeatureClass.Insert(true);
                    IFeatureBuffer ipNewFeatureBuffer = ipObstacleGroupFeatureClass.CreateFeatureBuffer();
                    int iCommitCounter = 0;

                    foreach (ObstacleGroupFeature oFeature in lstRemainingFeatures)
                    {
                        VFRUtilities.CheckContinue(ipTrackCancel, "");
                        iAddGroupFeatures++;
                        // We do not have any "residual features", this is all new
                        // Create a new GFID for the feature and progress the rest.
                        ipNewFeatureBuffer.set_Value(ipObstacleGroupFieldIndexDictionary["GFID"],
                            GuidUtilities.ConvertStringToUID(System.Guid.NewGuid().ToString()).Value);

                        // The label is set explicitly so the new group falls under the same label
                        // filter on later runs.
                        ipNewFeatureBuffer.set_Value(ipObstacleGroupFieldIndexDictionary["LABEL_TXT"],
                            sMapID_Txt);
                        oFeature.PopulateAttibutes(ipNewFeatureBuffer, ipObstacleGroupFieldIndexDictionary);
                        // The GFID is read back from the buffer as a string, so the association
                        // key has the same form as the value stored in the feature.
                        string sNewGFID = (string)ipNewFeatureBuffer.get_Value(ipObstacleGroupFieldIndexDictionary["GFID"]);
                        // Dictionary.Add throws on a duplicate key; the key is a freshly generated
                        // GUID, while existing groups were added under their own GFIDs above.
                        lstNewAssociations.Add(sNewGFID, oFeature.ObstacleGFIDList);                        
                        // A clone of the geometry is inserted, with its Z awareness set to the
                        // class's as for the scratch copy.
                        IGeometry ipNewGeometry = (oFeature.ObstacleGeometry as IClone).Clone() as IGeometry;
                        SetZForGeometry(blnIsZAwareFC, ref ipNewGeometry);
                        ipNewFeatureBuffer.Shape = ipNewGeometry;
                        ipNewGroupCursor.InsertFeature(ipNewFeatureBuffer);
                        // Commit every 1000 obstacles on the ObstacleGroup FC.
                        if (iCommitCounter++ > 999)
                        {
                            // The post-increment compares the old value, so the first flush comes
                            // on the 1001st insert (old value 1000), after which counting restarts
                            // from zero.
                            ipNewGroupCursor.Flush();
                            iCommitCounter = 0;
                        }
                    }
                    // Commit last set of obstacles on the ObstacleGroup FC.
                    if (iCommitCounter != 0)
                    {  
                        // Flushes the rows left since the last flush; if the last insert itself
                        // caused a flush the counter is zero and nothing is done.
                        ipNewGroupCursor.Flush();
                        iCommitCounter = 0;
                    }
                    
                    // The buffer and cursor are released only after the final flush, which writes
                    // the last buffered rows.
                    Marshal.ReleaseComObject(ipNewFeatureBuffer);
                    Marshal.ReleaseComObject(ipNewGroupCursor);
                }
                #endregion

                // The new groups' association rows are inserted once, after the deletions below (they were
                // also inserted here before, which wrote every association twice).
                #region Updates for ObstacleAssociationTable if their is a deletion from the grouping
                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_DeletingObstacleAssociationFeatures);
                
                if (lstDeleteAssociations.Count > 0)
                {
                    // Delete redundant
                    // First split into thousands
                    List<List<int>> oLists = WorkspaceUtilities.Split<int>(lstDeleteAssociations, 999);
                    // Each chunk returned by WorkspaceUtilities.Split becomes one IN clause, which
                    // keeps the length of a single delete statement bounded.
                    foreach (List<int> list in oLists)
                    {
                        string sWhereClause = string.Join(",", list.ToArray());
                        IQueryFilter ipQuery = new QueryFilterClass();
                        // The clause takes the form "<OID field> IN (4,7,9)" and is built from
                        // integer RIDs only, so no quoting is needed.
                        ipQuery.WhereClause = string.Format("{0} IN ({1})", ipObstacleAssociationTable.OIDFieldName, sWhereClause);
                        ipObstacleAssociationTable.DeleteSearchedRows(ipQuery);
                    }
                }
                iDeleteAssociations = lstDeleteAssociations.Count;
                // E.g. 10 association rows read and 3 queued for deletion give 7 reported as up to
                // date.
                iNoUpdateAssociations = iRowMax - iDeleteAssociations;
                #endregion
                #region Inserts for ObstacleAssociationTable
                // Add new obstacles - Mainly this is for records which exist
                if (lstNewAssociations.Count > 0)
                {
                    // Inserts cover both new groups and existing groups that gained obstacles,
                    // since both were put in lstNewAssociations under their GFID.
                    ICursor ipNewAssociationCursor = ipObstacleAssociationTable.Insert(true);
                    IRowBuffer ipNewRowBuffer = ipObstacleAssociationTable.CreateRowBuffer();
                    int iCommitCounter = 0;

                    VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_CreatingObstacleAssociationFeatures);

                    foreach (KeyValuePair<string, List<string>> kvPair in lstNewAssociations)
                    {
                        foreach (string pair in kvPair.Value)
                        {
                            iNewAssociations++;
                            // Create a row
                            iCommitCounter++;
                            // Indices found at the start are reused, so the group key goes into
                            // whichever group column was found there.
                            ipNewRowBuffer.set_Value(iGroupGFIDIndex, kvPair.Key);
                            ipNewRowBuffer.set_Value(iObstacleGFIDIndex, pair);
                            ipNewRowBuffer.set_Value(iLabelIndex, sMapID_Txt);
                            ipNewAssociationCursor.InsertRow(ipNewRowBuffer);
                            // The counter also grows by one just above, so each row adds two:
                            // after row n the check sees 2n−1 and first passes at row 501, and
                            // flushes then follow every 501 rows.
                            if (iCommitCounter++ > 999)
                            {
                                // Flush every 1000 rows written
                                ipNewAssociationCursor.Flush();
                                iCommitCounter = 0;
                            }
                        }
                    }


                    // Writes the rows buffered since the last flush before the cursor is released.
                    if (iCommitCounter != 0)
                    {
                        // last set of obstacles on the Association table FC.
                        ipNewAssociationCursor.Flush();
                        iCommitCounter = 0;
                    }
                    
                    Marshal.ReleaseComObject(ipNewRowBuffer);
                    Marshal.ReleaseComObject(ipNewAssociationCursor);
                }
                #endregion

                // Edits are saved only after all deletes and inserts on both tables succeed; an
                // exception before this point leaves them all to be discarded in the catch.
                oEditSessionHelper.StopEditing(true);

                // Add Statistics
                AddStatistics(ipToolResultStatisticCollection, sMapID_Txt,
                    WorkspaceUtilities.GetDatasetLessUser(ipObstacleGroupFeatureClass as IDataset),
                    iAddGroupFeatures,
                    iNewGroupFeatures,
                    iDeleteGroupFeatures,
                    iNoUpdateGroupFeatures,
                    iWindmillFeaturesProcessed);

                // For both tables the counts go in as created, updated, deleted and up to date;
                // iUpdateAssociations is passed as it stands.
                AddStatistics(ipToolResultStatisticCollection, sMapID_Txt,
                    WorkspaceUtilities.GetDatasetLessUser(ipObstacleAssociationTable as IDataset),
                    iNewAssociations,
                    iUpdateAssociations,
                    iDeleteAssociations,
                    iNoUpdateAssociations,
                    iWindmillFeaturesProcessed);
            }
            catch (Exception ex)
            {
                // Discards every edit made in this session, so the group class and association
                // table are left as they were before the call.
                if (oEditSessionHelper != null)
                {
                    oEditSessionHelper.StopEditing(false);
                }

                // An error record is added for each of the two tables, carrying zero counts and
                // the exception message.
                AddErrorStatistics(ipToolResultStatisticCollection, sMapID_Txt,
                    WorkspaceUtilities.GetDatasetLessUser(ipObstacleGroupFeatureClass as IDataset),
                    ex.Message,
                    iWindmillFeaturesProcessed);
                AddErrorStatistics(ipToolResultStatisticCollection, sMapID_Txt,
                    WorkspaceUtilities.GetDatasetLessUser(ipObstacleAssociationTable as IDataset),
                    ex.Message,
                    iWindmillFeaturesProcessed);
                sError = ex.Message;
                // The bare throw keeps the original stack trace for the caller.
                throw;
            }
            #endregion
            #endregion
            return sError;
        }

        /// <summary>
        /// Makes the geometry's Z awareness match the target class before it is assigned as a
        /// shape.
        /// </summary>
        private static void SetZForGeometry(bool blnIsZAware, ref IGeometry ipGeometry)
        {
            if (blnIsZAware)
            {
                // Turning Z on adds no heights, so a constant Z of 0 is set to give every vertex a
                // defined value.
                if (!(ipGeometry as IZAware).ZAware)
                {
                    (ipGeometry as IZAware).ZAware = true;
                    (ipGeometry as IZ).SetConstantZ(0.0);
                }
            }
            else
            {
                // Z values are dropped before awareness is switched off, so the geometry holds no
                // leftover heights.
                if ((ipGeometry as IZAware).ZAware)
                {
                    (ipGeometry as IZAware).DropZs();
                    (ipGeometry as IZAware).ZAware = false;
                }
            }
        }

        /// <summary>
        /// Looks up the index of each listed obstacle field in the class through
        /// WorkspaceUtilities.GetFieldIndices; callers read attributes through the returned
        /// name-to-index map.
        /// </summary>
        internal static Dictionary<string, int> GetObstacleFieldIndices(IFeatureClass ipObstacleFeatureClass)
        {
            Dictionary<string, int> dictFeature2FieldIndicesDictionary = WorkspaceUtilities.GetFieldIndices(
                            ipObstacleFeatureClass.Fields, new string[] {
                                "CLIENTKEY_ID",
                                "LAT_TXT",
                                "LONG_TXT",
                                "DESCRTYPE_TXT",
                                "QUANTITY_VAL",
                                "GROUP_CODE",
                                "HEIGHT_VAL",
                                "ELEV_VAL",
                                "LIGHTINGDESCR_TXT",
                                "LIGHTED_CODE",
                                "MID",
                                "GEOACCURACY_VAL",
                                "GEOACCURACY_UOM",
                                "ELEVACCURACY_VAL",
                                "EFFECTIVE_DATE",
                                "LASTMOD_DATE",
                                "REMARKS_TXT",
                                "MARKINGDESCR_TXT",
                                "IDENT_TXT",
                                "CRC_TXT",
                                "GFID",
                                "SOURCE_TXT",
                                "STATUS_CODE",
                                "GFID",
                                "ACTION_CODE"
                            }, false);

            return dictFeature2FieldIndicesDictionary;
        }

        internal static Dictionary<string, int> GetObstacleGroupFieldIndices(IFeatureClass ipObstacleGroupFeatureClass)
        {
            // Builds the name-to-index map that GenerateGroupedObstacles uses for GFID, LABEL_TXT
            // and the attributes written by PopulateAttibutes.
            return WorkspaceUtilities.GetFieldIndices(
                ipObstacleGroupFeatureClass.Fields, new string[] { 
                    "GFID",
                    "DATASOURCE_TXT",
                    "HEIGHT1_VAL",
                    "HEIGHT2_VAL",
                    "LIGHT1_TXT",
                    "LIGHT2_TXT",
                    "SEARCHRADIUS_VAL",
                    "WINDTURBINE_CODE",
                    "LABEL_TXT",
                    "GROUPSTATUS_CODE",
                    "SYMBOL_CODE",
                    "ELEV1_VAL",
                    "ELEV2_VAL",
                    "DESCRTYPE_TXT"
                }, true);
        }

        internal static ISpatialFilter GetSpatialQueryFilter(IGeometry ipAOIGeometry, string sDescriptionTypeQuery)
        {
            // sDescriptionTypeQuery is inserted as it is between two AND operators, so it must be
            // a complete SQL condition, e.g. "DESCRTYPE_TXT = 'TOWER'".
            ISpatialFilter ipSpatialFilter = VFRUtilities.GetSpatialQueryFilter(ipAOIGeometry, string.Format("{0} >= 201 AND {1} AND {2}",
                "HEIGHT_VAL",
                sDescriptionTypeQuery,
                " ACTION_CODE <> 'D'"));
            return ipSpatialFilter;
        }

        /// <summary>
        /// Builds one statistic record for a table under the map label, storing the four counts
        /// under the engine's property names.
        /// </summary>
        private static void AddStatistics(IToolResultStatisticCollection ipToolResultStatisticCollection,
                   string sMapid_Txt,
                   string sTableName,
                   int iAdds,
                   int iUpdated,
                   int iDeletes,
                   int iUptoDate,
                   int iWindmillFeaturesProcessed)
        {
            IToolResultStatistic ipNewlyUpdatedToolResultStatistic = new ToolResultStatisticClass();
            ipNewlyUpdatedToolResultStatistic.GroupKeyword = sMapid_Txt;
            ipNewlyUpdatedToolResultStatistic.LayerName = sTableName;

            IPropertySet ipNewlyUpdatedPropertySet = new PropertySetClass();
            ipNewlyUpdatedPropertySet.SetProperty(AeronauticalEngine.TRSFeaturesCreated, iAdds);
            ipNewlyUpdatedPropertySet.SetProperty(AeronauticalEngine.TRSFeaturesUpdated, iUpdated);
            ipNewlyUpdatedPropertySet.SetProperty(AeronauticalEngine.TRSFeaturesDeleted, iDeletes);
            ipNewlyUpdatedPropertySet.SetProperty(AeronauticalEngine.TRSFeaturesUptodate, iUptoDate);
            // The windmill count defaults to -1, so the property is written only when a caller
            // passes a real count of zero or more.
            if (iWindmillFeaturesProcessed >= 0)
            {
                ipNewlyUpdatedPropertySet.SetProperty(AeronauticalEngine.TRSWindMillFeaturesProcessed, iWindmillFeaturesProcessed);
            }
            ipNewlyUpdatedToolResultStatistic.PropertySet = ipNewlyUpdatedPropertySet;

            // With a null collection the record is built but never kept, so statistics are
            // optional for callers.
            if (ipToolResultStatisticCollection != null)
                ipToolResultStatisticCollection.Add(ipNewlyUpdatedToolResultStatistic);
        }

        /// <summary>
        /// Error records always carry zero counts, so a failed run reports nothing as created,
        /// updated, deleted or up to date, whatever it did before the rollback.
        /// </summary>
        private static void AddErrorStatistics(IToolResultStatisticCollection ipToolResultStatisticCollection,
                string sMapid_Txt, string sTableName, string sError, int iWindmillFeaturesProcessed)
        {
            IToolResultStatistic ipNewlyUpdatedToolResultStatistic = new ToolResultStatisticClass();
            ipNewlyUpdatedToolResultStatistic.GroupKeyword = sMapid_Txt;
            ipNewlyUpdatedToolResultStatistic.LayerName = sTableName;
            ipNewlyUpdatedToolResultStatistic.AddError(sError);
            IPropertySet ipNewlyUpdatedPropertySet = new PropertySetClass();
            ipNewlyUpdatedPropertySet.SetProperty(AeronauticalEngine.TRSFeaturesCreated, 0);
            ipNewlyUpdatedPropertySet.SetProperty(AeronauticalEngine.TRSFeaturesUpdated, 0);
            ipNewlyUpdatedPropertySet.SetProperty(AeronauticalEngine.TRSFeaturesDeleted, 0);
            ipNewlyUpdatedPropertySet.SetProperty(AeronauticalEngine.TRSFeaturesUptodate, 0);
            if (iWindmillFeaturesProcessed >= 0)
            {
                ipNewlyUpdatedPropertySet.SetProperty(AeronauticalEngine.TRSWindMillFeaturesProcessed, iWindmillFeaturesProcessed);
            }
            ipNewlyUpdatedToolResultStatistic.PropertySet = ipNewlyUpdatedPropertySet;

            if (ipToolResultStatisticCollection != null)
                ipToolResultStatisticCollection.Add(ipNewlyUpdatedToolResultStatistic);
        }
    }
}
