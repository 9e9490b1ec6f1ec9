#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

#endregion

namespace ESRI.Production.Aviation.WelreTo
{
	/// <summary>
	/// Every member is static, including the fields below, so all callers share one segment
	/// collection, one change-over report flag and one reviewer-tools instance.
	/// </summary>
	public class modUpdateFeatures
	{
        /// <summary>
        /// Working polyline that BuildPolylineSegments appends to and BuildPolygon closes into a
        /// polygon. AddOrtcaPolygonFeat assigns a fresh PolylineClass before each build; without
        /// that reset, segments from an earlier cell would still be in the collection.
        /// </summary>
        private static ISegmentCollection m_pSegmentCollection;
        /// <summary>
        /// Set to true by DoFeatureClassSpecificProcessing when a ChangeOver reports that its
        /// report should show. Code in this class only ever sets it to true, never back to false.
        /// </summary>
        public static bool g_bChangeOverShowReport;

		private static modGlobalVars globalVar = new modGlobalVars();
        /// <summary>
        /// Instance used for SetRevFeatInfo, which captures a feature's field values and geometry
        /// before an edit so that GetRevStat can compare against them later. Write2ReviewerTbl is
        /// called on the type itself, not on this instance.
        /// </summary>
        private static ModReviewerTools modReviewerTools = new ModReviewerTools();

		#region Point Maintenance
		/// <summary>
		/// Adds a point master for the row's client_key, or passes the row to ModPoints when the
		/// lookup already finds one. sMapID only matters for ChartNotes: it is written into the
		/// row's MapID column and added to the lookup, so ChartNotes are keyed by map and
		/// client_key instead of by the MASTER map.
		/// </summary>
		public static void AddPoints(DataRow Flds, IFeatureClass FC, string sMapID = null)
		{

            try
            {
                IFeature pfeat = null;
                IPoint pPt = null;
                string sFC = null;
                string sClientKey = Flds["client_key"].ToString();
                // Single quotes are doubled so the key stays inside the SQL string literal; for
                // example AB'C becomes AB''C in the where clause.
                string sClientKeySql = sClientKey.Replace("'", "''");

                IQueryFilter pQF = new QueryFilter();

                // Dataset name without the owner prefix. Every class test below upper-cases both
                // sides, so the case of the stored name does not matter.
                sFC = WorkspaceUtilities.GetDatasetLessUser(FC as IDataset);

                // Without sMapID, a ChartNotes lookup matches a row with this key on any map. With
                // sMapID, only the row for that map matches.
                if (sFC.ToUpper() == ("chartnotes").ToUpper())
                {
                    if (string.IsNullOrEmpty(sMapID))
                    {
                        pQF.WhereClause = string.Format("{0} = '{1}'", "client_key", sClientKeySql);
                    }
                    else
                    {
                        // Writing MapID into the caller's DataRow means SetAttributes later copies
                        // it onto the ChartNotes feature through its generic name match. The
                        // change is also visible to the caller afterwards.
                        Flds["MapID"] = sMapID;
                        pQF.WhereClause = string.Format("{0} = '{1}' AND {2} = '{3}'", "MAPID", sMapID.Replace("'", "''"), "client_key", sClientKeySql);
                    }
                }
                else if (sFC.ToUpper() == ("Avoidance").ToUpper())
                {
                    // Avoidance, and every other class in the branch below, looks only for the
                    // MASTER copy of the key.
                    pQF.WhereClause = string.Format("{0} = 'MASTER' AND {1} = '{2}'", "MAPID", "client_key", sClientKeySql);
                }
                else
                {
                    pQF.WhereClause = string.Format("{0} = 'MASTER' AND {1} = '{2}'", "MAPID", "client_key", sClientKeySql);
                }

                // Non-recycling search in which only the first match is read. If duplicate masters
                // exist, whichever one the cursor returns first is the one handled.
                IFeatureCursor pCursor = FC.Search(pQF, false);
                pfeat = pCursor.NextFeature();
                // The cursor is released right after the single read, so no cursor stays open
                // during the edits that follow.
                Marshal.ReleaseComObject(pCursor);
                pCursor = null;

                // No match means a new feature is created here. A match is routed to ModPoints,
                // which does the move, the attribute update and the carto step, so this method
                // returns without touching the feature.
                if (pfeat == null)
                {
                    pfeat = FC.CreateFeature();
                    pPt = new PointClass();
                    // The spatial reference comes from the class's feature dataset. For a class
                    // outside a feature dataset, pGeoDataset is null and the exception handler
                    // ends the call before anything is stored.
                    IGeoDataset pGeoDataset = FC.FeatureDataset as IGeoDataset;

                    pPt.SpatialReference = pGeoDataset.SpatialReference;

                    // Airports and HoldingPattern use the WGS columns. Every other class uses
                    // dlong and dlat, and if either of those is null, X and Y are simply not
                    // assigned.
                    if (sFC.ToUpper() == ("Airports").ToUpper() || sFC.ToUpper() == ("HoldingPattern").ToUpper())
                    {
                        pPt.X = Convert.ToDouble(Flds["wgs_long"]);
                        pPt.Y = Convert.ToDouble(Flds["wgs_lat"]);
                    }
                    else
                    {
                        if (!Utilities.GetValueIsNull(Flds["dlong"]) && !Utilities.GetValueIsNull(Flds["dlat"]))
                        {
                            pPt.X = Convert.ToDouble(Flds["dlong"]);
                            pPt.Y = Convert.ToDouble(Flds["dlat"]);
                        }
                    }

                    pfeat.Shape = pPt;
                }
                else
                {
                    // ModPoints receives a filter on client_key only, plus sMapID. It adds the
                    // MAPID restriction itself.
                    string sTmp = string.Format("{0}= '{1}'", "client_key", sClientKeySql);
                    ModPoints(Flds, FC, sTmp, sMapID);
                    return;
                }

                //call function to migrate attributes set all non-migrate attributes that are specific to map2
                SetAttributes(pfeat, Flds);

                // ChartNotes keep the MapID taken from sMapID. All other classes are forced onto
                // MASTER after SetAttributes, which overrides any MAPID column in the row.
                if (sFC.ToUpper() != ("ChartNotes").ToUpper())
                {
                    pfeat.set_Value(pfeat.Fields.FindField("MAPID"), "MASTER");

                    // For MTRPoints whose subtype is 3 (SetAttributes derives this from usage_cd
                    // S), Route_ID is the trimmed route type followed by the trimmed ident; for
                    // example 'IR ' and '101' give 'IR101'.
                    if (sFC.ToUpper() == ("MTRPoints").ToUpper() && pfeat.get_Value(pfeat.Fields.FindField("fc_subtype")).ToString() == "3")
                    {
                        pfeat.set_Value(pfeat.Fields.FindField("Route_ID"), Flds["Route_type"].ToString().Trim() + Flds["ident"].ToString().Trim());
                    }

                    // Waypoints get SYMBOL_SIZE 0 whenever that field exists, overriding whatever
                    // SetAttributes copied or defaulted.
                    if (sFC.ToUpper() == ("Waypoints").ToUpper() && pfeat.Fields.FindField("SYMBOL_SIZE") != -1)
                    {
                        pfeat.set_Value(pfeat.Fields.FindField("SYMBOL_SIZE"), 0);
                    }
                }

                // The master is stored before GetRevStat and CreateCartoFeatures read it, because
                // the chart copies take their shape and attributes from this stored feature.
                pfeat.Store();

                // This add is logged whenever GetRevStat reports something other than no change;
                // g_bWrite2Reviewer is not checked on this path.
                string sTmpStr = ReviewerUtils.GetRevStat("A", sClientKey, pfeat, null, null);

                if (sTmpStr.IndexOf("No change detected") == -1)
                {
                    ModReviewerTools.Write2ReviewerTbl(pfeat, sTmpStr, null, pfeat.Class as IFeatureClass, "A");
                }

                // ChartNotes get no chart copies. Other classes are copied onto each chart whose
                // partition contains or touches the point, and the null selection set makes
                // CreateCartoFeatures select existing rows by client_key itself.
                if (sFC.ToUpper() != ("ChartNotes").ToUpper())
                    CreateCartoFeatures(pfeat, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroAdd, Flds, null);
            }
            catch (Exception ex)
            {
                // Errors go to the shared handler and are not rethrown, so callers get no signal
                // that the add failed.
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            }

		}

        /// <summary>
        /// Modifies the point feature. This covers general point modifications for all points except changeovers.
        /// </summary>
        public static void ModPoints(DataRow Flds, IFeatureClass FC, string SQLStr, string sMapID = null)
        {
            // SQLStr is a client_key filter. The selection set holds every row that matches it:
            // the master and its chart copies on all maps, or only the sMapID map when one is
            // given. The set is handed to CreateCartoFeatures so that each chart's existing copy
            // can be found by MAPID.
            try
            {
                IFeature pfeat;
                IQueryFilter pqf;
                IFeatureCursor pFeatCursor = null;
                string sFcName = WorkspaceUtilities.GetDatasetLessUser(FC as IDataset).ToUpper();
                string sClientKey = Flds["client_key"].ToString();
                string sTmpStr = string.Empty;
                IGeometry PreChangeGeometry = null;

                //used for modifying carto points
                Dictionary<string, object> aRevFieldsAndValues = new Dictionary<string, object>();

                pqf = new QueryFilter();

                pqf.WhereClause = SQLStr;

                // With sMapID, the selection is narrowed to that map. The map value is escaped the
                // same way as the key.
                if (!string.IsNullOrEmpty(sMapID))
                    pqf.WhereClause = string.Format("({0}) AND {1} = '{2}'", SQLStr, "MAPID", sMapID.Replace("'", "''"));

                ISelectionSet2 pFCSelSet = FC.Select(pqf, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, null) as ISelectionSet2;

                // For classes other than ChartNotes, the master is looked up inside the selection
                // with SQLStr AND MAPID = 'MASTER'. ChartNotes keep the sMapID filter, so the row
                // for that map is the one edited.
                if (sFcName.ToUpper() != ("ChartNotes").ToUpper())
                    pqf.WhereClause = string.Format("{0} AND {1} = 'MASTER'", SQLStr, "MAPID");

                ICursor pCursor = pFeatCursor as ICursor;
                // Searching the selection set returns only rows whose IDs were selected above, so
                // the master must also satisfy the selection filter to be found.
                pFCSelSet.Search(pqf, false, out pCursor);
                pFeatCursor = pCursor as IFeatureCursor;

                // Only the first matching row is edited; any further match is left alone.
                pfeat = pFeatCursor.NextFeature();

                Marshal.ReleaseComObject(pCursor);
                pCursor = null;

                Marshal.ReleaseComObject(pFeatCursor);
                pFeatCursor = null;

                string sTmp;
                string sTmp2;
                //Get the longitude and latitude
                if (sFcName.ToUpper() == ("Airports").ToUpper() || sFcName.ToUpper() == ("HoldingPattern").ToUpper())
                {
                    // Coordinates are read as text here and converted later. The same class split
                    // as in AddPoints decides between the WGS columns and the d-prefixed columns.
                    sTmp = Flds["wgs_long"].ToString();
                    sTmp2 = Flds["wgs_lat"].ToString();
                }
                else
                {
                    sTmp = Flds["dlong"].ToString();
                    sTmp2 = Flds["dlat"].ToString();
                }

                // No master found, so the row is handled as an add. AddPoints repeats its own
                // lookup before creating anything.
                if (pfeat == null)
                {
                    AddPoints(Flds, FC, sMapID);
                    return;
                }

                //To combat "stale object" error.
                if (modGlobalVars.g_bWrite2Reviewer)
                    modReviewerTools.SetRevFeatInfo(pfeat, out aRevFieldsAndValues, out PreChangeGeometry);

                // MoveSet shifts the feature along pLine, from the stored point to the new
                // coordinates. For example, a stored (10, 20) with input (10.5, 19.75) moves the
                // feature by (+0.5, -0.25).
                ISet pFeatSet = new SetClass();
                pFeatSet.Add(pfeat);
                IPoint pPointOrigin = new PointClass();
                ILine2 pLine = new LineClass();

                // Both temporary geometries take the feature's spatial reference, so the move
                // vector is in the same coordinate space as the stored point.
                pPointOrigin.SpatialReference = pfeat.Shape.SpatialReference;
                pLine.SpatialReference = pfeat.Shape.SpatialReference;
                // The line starts at a copy of the current shape, so the feature's own geometry is
                // not handed to the line.
                pLine.FromPoint = pfeat.ShapeCopy as IPoint;

                pPointOrigin.X = Convert.ToDouble(sTmp);
                pPointOrigin.Y = Convert.ToDouble(sTmp2);

                pLine.ToPoint = pPointOrigin;

                IFeatureEdit pFeatEdit = pfeat as IFeatureEdit;
                pFeatEdit.MoveSet(pFeatSet, pLine);

                // SetAttributes runs after the move, so LastUpdate and the other values it sets
                // belong to the same stored edit as the new position.
                SetAttributes(pfeat, Flds);

                if (sFcName.ToUpper() != ("ChartNotes").ToUpper())
                {
                    if (sFcName.ToUpper() == ("MTRPoints").ToUpper() && pfeat.get_Value(pfeat.Fields.FindField("fc_subtype")).ToString() == "3")
                    {
                        pfeat.set_Value(pfeat.Fields.FindField("Route_ID"), Flds["Route_type"].ToString().Trim() + Flds["Ident"].ToString().Trim());
                    }

                    if (sFcName.ToUpper() == ("Waypoints").ToUpper() && pfeat.Fields.FindField("SYMBOL_SIZE") != -1)
                    {
                        pfeat.set_Value(pfeat.Fields.FindField("SYMBOL_SIZE"), 0);
                    }
                }

                // With reviewer logging on, the feature is stored only when GetRevStat reports a
                // change. With logging off, it is always stored.
                if (modGlobalVars.g_bWrite2Reviewer)
                {
                    sTmpStr = ReviewerUtils.GetRevStat("M", sClientKey, pfeat, aRevFieldsAndValues, PreChangeGeometry);
                    if (sTmpStr.IndexOf("No change detected") == -1)
                    {
                        pfeat.Store();
                        ModReviewerTools.Write2ReviewerTbl(pfeat, sTmpStr, PreChangeGeometry, (IFeatureClass)pfeat.Class, "M");
                    }
                }
                else
                {
                    pfeat.Store();
                }

                // Copies on other charts are refreshed with the selection set built above.
                // ChartNotes skip the carto step and only receive a reviewer record.
                if (sFcName.ToUpper() != ("ChartNotes").ToUpper())
                    CreateCartoFeatures(pfeat, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroModify, Flds, pFCSelSet);
                else if (sTmpStr.IndexOf("No change detected") == -1)
                    ModReviewerTools.Write2ReviewerTbl(pfeat, sTmpStr, null, pfeat.Class as IFeatureClass, "M");

                // The selection set is released only after CreateCartoFeatures has finished with
                // it.
                Marshal.ReleaseComObject(pFCSelSet);
                pFCSelSet = null;
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            }

        }

        /// <summary>
        /// Adds area to specified feature class.
        /// </summary>
        /// <param name="Recordset"></param>
        /// <param name="FC"></param>
        public static void AddAreaFeat(DataTable Recordset, ref IFeatureClass FC)
        {

            // Recordset holds the rows that describe one boundary, and its first row supplies
            // client_key and the attributes. An existing MASTER with that key is reused and
            // rewritten in place rather than a second one being created.
            try
            {
                Recordset.BeginInit();

                IFeature pFeature;
                // An empty table makes Rows[0] throw, and the handler ends the call before
                // anything is written.
                string strClientKey = Recordset.Rows[0]["client_key"].ToString();

                IQueryFilter2 pQF = new QueryFilterClass();
                pQF.WhereClause = string.Format("{0} = 'MASTER' AND {1} = '{2}'", "MAPID", "client_key", strClientKey.Replace("'", "''"));

                IFeatureCursor pCursor = FC.Search(pQF, false);

                pFeature = pCursor.NextFeature();
                if (pCursor != null)
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }

                if(pFeature == null)
                {
                    pFeature = FC.CreateFeature();
                }

                Recordset.BeginInit();

                IGeometry2 pGeo2 = null;
                IGeoDataset pGeoDataset = FC as IGeoDataset;
                IPolygon pPoly = null;

                //for the sake of KZ266 - first c key to carry the mulitpart geometry
                if (strClientKey.ToUpper() == "KZ266")
                {
                    // For this key, the geometry helper builds the polygon from all rows using the
                    // class's spatial reference. The endpoint loop below is skipped for it.
                    pGeo2 = modGeometryUtilities.GetGeometryForKZ266(Recordset, pGeoDataset.SpatialReference) as IGeometry2;
                    pPoly = pGeo2 as IPolygon;
                }
                else
                {
                    // The geometry is built from the table rows. If it comes back without a
                    // spatial reference, it takes the feature class's reference.
                    pGeo2 = modGeometryUtilities.CreateGeometry(Recordset, false) as IGeometry2;

                    if (pGeo2.SpatialReference == null)
                    {
                        pGeoDataset = FC as IGeoDataset;
                        pGeo2.SpatialReference = pGeoDataset.SpatialReference;
                    }

                    pPoly = pGeo2 as IPolygon;

                    ISegmentCollection pSegmentCollection = pPoly as ISegmentCollection;

                    // Each segment's start is compared with the end of the segment before it, and
                    // the first segment's start with the last segment's end. Where X or Y differ,
                    // the start point is assigned to that earlier end. For example, if segment 0
                    // starts at (0, 0) and the last segment ends at (0.0001, 0), the last
                    // segment's ToPoint is assigned (0, 0). The comparison is exact, so any
                    // floating-point difference triggers the assignment.
                    for (int intG = 0; intG < pSegmentCollection.SegmentCount; ++intG)
                    {
                        if (intG == 0)
                        {
                            if (pSegmentCollection.get_Segment(intG).FromPoint.X != pSegmentCollection.get_Segment(pSegmentCollection.SegmentCount - 1).ToPoint.X || pSegmentCollection.get_Segment(intG).FromPoint.Y != pSegmentCollection.get_Segment(pSegmentCollection.SegmentCount - 1).ToPoint.Y)
                            {
                                pSegmentCollection.get_Segment(pSegmentCollection.SegmentCount - 1).ToPoint = pSegmentCollection.get_Segment(intG).FromPoint;
                            }
                        }
                        else
                        {
                            if (pSegmentCollection.get_Segment(intG).FromPoint.X != pSegmentCollection.get_Segment(intG - 1).ToPoint.X || pSegmentCollection.get_Segment(intG).FromPoint.Y != pSegmentCollection.get_Segment(intG - 1).ToPoint.Y)
                            {
                                pSegmentCollection.get_Segment(intG - 1).ToPoint = pSegmentCollection.get_Segment(intG).FromPoint;
                            }
                        }
                    }

                    pPoly = pSegmentCollection as IPolygon;

                    // SimplifyPreserveFromTo makes the polygon topologically correct while keeping
                    // its from and to points where they are.
                    pPoly.SimplifyPreserveFromTo();
                }
                pFeature.Shape = pPoly;

                IDataset pDataset = FC as IDataset;

                Recordset.BeginInit();
                // Attributes come from the first row only, even when several rows describe the
                // boundary.
                SetAttributes(pFeature, Recordset.Rows[0]);

                // MapID is set after SetAttributes, so it wins over any MAPID column copied from
                // the row.
                pFeature.set_Value(pFeature.Fields.FindField("MapID"), "MASTER");

                pFeature.Store();

                // The add is logged whenever GetRevStat reports a change, whether or not
                // g_bWrite2Reviewer is set.
                string sTmp = ReviewerUtils.GetRevStat("A", strClientKey, pFeature, null, null);

                if(sTmp.IndexOf("No change detected") == -1)
                {
                    ModReviewerTools.Write2ReviewerTbl(pFeature, sTmp, null, (IFeatureClass)pFeature.Class, "A");
                }

                // Related airspace is refreshed from the stored boundary before the chart copies
                // are made.
                UpdateAirspaceForABA(pFeature);

                pDataset = FC as IDataset;

                // Chart copies use the same first row. The null selection set makes
                // CreateCartoFeatures select existing rows by client_key.
                CreateCartoFeatures(pFeature, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroAdd, Recordset.Rows[0], null);

                // Boundary annotation is only examined for airboundaryarea and only while reviewer
                // logging is on. The left and right annotation classes are each checked with
                // change code A.
                if (modGlobalVars.g_bWrite2Reviewer && WorkspaceUtilities.GetDatasetLessUser(pDataset).ToUpper() == ("airboundaryarea").ToUpper())
                {
                    IFeatureClass pLeftAnnoFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(modGlobalVars.g_pEnrouteFWS as IWorkspace, "AirBndy_Left_anno");
                    IFeatureClass pRightAnnoFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(modGlobalVars.g_pEnrouteFWS as IWorkspace, "AirBndy_Right_anno");

                    AeronauticalUpdateUtilities.FindAnnoForAirBndryAddOrDelete(pFeature, pLeftAnnoFC, "A");
                    AeronauticalUpdateUtilities.FindAnnoForAirBndryAddOrDelete(pFeature, pRightAnnoFC, "A");
                }
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            }
        }

        /// <summary>
        /// Modifies an area feature.
        /// </summary>
        /// <param name="Recordset"></param>
        /// <param name="FC"></param>
        /// <param name="WhereClause"></param>
        public static void ModAreaFeat(DataTable Recordset, IFeatureClass FC, string WhereClause)
        {
            // WhereClause selects every row of the boundary across all maps, and that selection
            // set is later passed to CreateCartoFeatures. The master is then found inside the
            // selection with MAPID = 'MASTER'.
            try
            {
                IFeature pFeature;
                string strClientKey = string.Empty;

                ICursor pCursor = null;
                IQueryFilter pQF;
                IDataset pDataset;
                IGeometry preChangeGeometry = null;

                //used for modifying carto points
                Dictionary<string, object> aRevFieldsAndValues = new Dictionary<string, object>();

                string sTmpStr = string.Empty;
                string strIdentConcat = string.Empty;

                strClientKey = Recordset.Rows[0]["client_key"].ToString();

                pQF = new QueryFilter();
                pQF.WhereClause = WhereClause;
                ISelectionSet2  pFCSelSet = FC.Select(pQF, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, null) as ISelectionSet2;

                // The MASTER test is placed in front of the caller's clause; for example,
                // WhereClause client_key = 'X1' becomes MAPID = 'MASTER' AND client_key = 'X1'.
                pQF.WhereClause = string.Format("{0} = 'MASTER' AND {1}", "MAPID", WhereClause);

                pFCSelSet.Search(pQF, false, out pCursor);
                pFeature = (pCursor as IFeatureCursor).NextFeature();
                Marshal.ReleaseComObject(pCursor);
                pCursor = null;

                //this for ABA changes and SUA changes - for sector and ident changes - send what the original feature stuff
                pDataset = FC as IDataset;

                // Before the edit, a pattern with % wildcards is built from the old name and
                // sector for the annotation lookup. Name ALPHA with sector N gives ALPHA%N%, and
                // sector UNK gives ALPHA%.
                if (WorkspaceUtilities.GetDatasetLessUser(pDataset).ToUpper() == ("airboundaryarea").ToUpper() && modGlobalVars.g_bWrite2Reviewer && pFeature != null)
                {
                    sTmpStr = Convert.ToString(pFeature.get_Value(pFeature.Fields.FindField("Name"))) + "%";
                    strIdentConcat = sTmpStr.Replace("'", "''");

                    // The sector is appended only when it is not UNK.
                    if (pFeature.get_Value(pFeature.Fields.FindField("bdry_sector")).ToString().ToUpper() != "UNK")
                        strIdentConcat = strIdentConcat + Convert.ToString(pFeature.get_Value(pFeature.Fields.FindField("bdry_sector"))) + "%";
                }

                if (WorkspaceUtilities.GetDatasetLessUser(FC as IDataset).ToUpper() != ("SpecialUseAirspace").ToUpper())
                {
                    Recordset.BeginInit();
                }

                //Even if this is a new feature added, it still exists because we are in edit session however, modification to such features should be handled like ADD and hence additional processing done in AddAreaFeat.
                if (pFeature == null)
                {
                    // A missing master is treated as an add. AddAreaFeat reads the same table and
                    // completes the whole add path, including the chart copies.
                    AddAreaFeat(Recordset, ref FC);
                    return;
                }

                //To combat "stale object" error.
                if (modGlobalVars.g_bWrite2Reviewer)
                    modReviewerTools.SetRevFeatInfo(pFeature, out aRevFieldsAndValues, out preChangeGeometry);

                // Copy of the old outline, taken before the shape is replaced. The annotation
                // geometry check later compares against it.
                IGeometry preChangeGeometry2 = pFeature.ShapeCopy;
                IPolygon pPoly = modGeometryUtilities.CreateGeometry(Recordset, false) as IPolygon;

                //for the sake of KZ266 - first c key to carry the mulitpart geometry
                if (strClientKey.ToUpper() == "KZ266")
                    pPoly = modGeometryUtilities.GetGeometryForKZ266(Recordset, preChangeGeometry2.SpatialReference) as IPolygon;
                else
                {
                    // Same endpoint-matching pass as in AddAreaFeat: each segment's start is
                    // assigned to the end of the segment before it, and the first start to the
                    // last end, wherever they differ.
                    pPoly = modGeometryUtilities.CreateGeometry(Recordset, false) as IPolygon;

                    ISegmentCollection pSegCol = pPoly as ISegmentCollection;

                    for (int I = 0; I <= pSegCol.SegmentCount - 1; I++)
                    {
                        if (I == 0)
                        {
                            if ((pSegCol.get_Segment(I).FromPoint.X != pSegCol.get_Segment(pSegCol.SegmentCount - 1).ToPoint.X) || (pSegCol.get_Segment(I).FromPoint.Y != pSegCol.get_Segment(pSegCol.SegmentCount - 1).ToPoint.Y))
                            {
                                pSegCol.get_Segment(pSegCol.SegmentCount - 1).ToPoint = pSegCol.get_Segment(I).FromPoint;
                            }
                        }
                        else
                        {
                            if ((pSegCol.get_Segment(I).FromPoint.X != pSegCol.get_Segment(I - 1).ToPoint.X) || (pSegCol.get_Segment(I).FromPoint.Y != pSegCol.get_Segment(I - 1).ToPoint.Y))
                            {
                                pSegCol.get_Segment(I - 1).ToPoint = pSegCol.get_Segment(I).FromPoint;
                            }
                        }
                    }

                    pPoly = pSegCol as IPolygon;
                    pPoly.SimplifyPreserveFromTo();
                }

                pFeature.Shape = pPoly;

                //TFRs with multiple segments share the same attributes - take the first non-deleted record
                IFeatureClass pFC2, pFC3;
                // The rows share the boundary's attributes, and the first row whose tran_code is
                // not D supplies them. If every row is D, pDataRow stays null, SetAttributes
                // reports the failure through its own handler, and no attribute is changed.
                DataRow pDataRow = null;
                foreach(DataRow row in Recordset.Rows)
                {
                    if (row["tran_code"].ToString() != "D")
                    {
                        pDataRow = row;
                        break;
                    }
                }
                SetAttributes(pFeature, pDataRow);

                // With logging on, the reviewer record is written before Store, and both happen
                // only when a change is reported. With logging off, the feature is always stored.
                if (modGlobalVars.g_bWrite2Reviewer)
                {
                    sTmpStr= ReviewerUtils.GetRevStat("M", strClientKey, pFeature, aRevFieldsAndValues, preChangeGeometry);
                    if (sTmpStr.IndexOf("No change detected") == -1)
                    {
                        ModReviewerTools.Write2ReviewerTbl(pFeature, sTmpStr, preChangeGeometry, (IFeatureClass)pFeature.Class, "M");
                        pFeature.Store();
                    }
                }
                else
                {
                    pFeature.Store();
                }

                // Related airspace follows the boundary's stored shape and class.
                UpdateAirspaceForABA(pFeature);

                //create carto features - the master feature must be written out to the gdb first
                pDataset = FC as IDataset;

                // The non-deleted row drives the chart attributes, and the selection set lets each
                // chart's existing copy be found and updated.
                CreateCartoFeatures(pFeature, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroModify, pDataRow, pFCSelSet);

                // The dataset name, compared without regard to case, decides whether annotation is
                // followed up. "(A)" is an attribute change and "(G)" a geometry change.
                if (WorkspaceUtilities.GetDatasetLessUser(pDataset).ToUpper() == ("airboundaryarea").ToUpper() && pFeature.get_Value(pFeature.Fields.FindField("Name")).ToString().ToUpper() != "NULL" && modGlobalVars.g_bWrite2Reviewer)
                {
                    //check if we're updating the annotation layers for the reviewer view/QA purposes only
                    pFC2 = GeodatabaseUtilities.Workspace_OpenFeatureClass(modGlobalVars.g_pEnrouteFWS as IWorkspace, "AirBndy_Left_anno");
                    pFC3 = GeodatabaseUtilities.Workspace_OpenFeatureClass(modGlobalVars.g_pEnrouteFWS as IWorkspace, "AirBndy_Right_anno");
                    // Attribute changes that touch NAME, ICAO or BDRY_SECTOR send the old name
                    // pattern to both annotation classes.
                    if (sTmpStr.IndexOf("(A)") >= 0)
                    {
                        if (sTmpStr.IndexOf("[NAME:") >= 0 || sTmpStr.IndexOf("[ICAO:") >= 0 || sTmpStr.IndexOf("[BDRY_SECTOR:") >= 0)
                        {
                            AeronauticalUpdateUtilities.FindAnnoForAirBndryAttributeMod(strIdentConcat, pFeature, pFC3);
                            AeronauticalUpdateUtilities.FindAnnoForAirBndryAttributeMod(strIdentConcat, pFeature, pFC2);
                        }
                    }
                    // A geometry change sends the pre-edit outline to both annotation classes, so
                    // annotation placed along the old boundary can be matched.
                    if (sTmpStr.IndexOf("(G)") >= 0)
                    {
                        AeronauticalUpdateUtilities.FindAnnoForAirBndryGeometryMod(preChangeGeometry2, pFeature, pFC3);
                        AeronauticalUpdateUtilities.FindAnnoForAirBndryGeometryMod(preChangeGeometry2, pFeature, pFC2);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            }
        }

        /// <summary>
        /// Adds a multi-segmented MTR route
        /// </summary>
        public static enumMTRRouteStyle AddMTRSeg(DataRow Flds, IPoint pFromPt, IPoint pToPt, IFeatureClass FC, bool bStartAltRoute, enumMTRRouteStyle enumRouteStyle)
        {
            // Declared before the try so the catch block can print the key of the failing row.
            string strClientKey = string.Empty;
            try
            {
                IFeature pFeature = null;
                ISelectionSet2 pSelectionSet = null;

                strClientKey = Flds["client_key"].ToString();

                //Check to see if the record already exists
                string strSQL = string.Format("{0} = '{1}'", "client_key", strClientKey.Replace("'", "''"));

                // An existing master sends the row to ModMTRSeg, and the style that call returns
                // becomes this method's result.
                if (AeronauticalUpdateUtilities.MasterFeatureAlreadyExists(strSQL, FC))
                    return ModMTRSeg(Flds, pFromPt, pToPt, FC, strSQL, bStartAltRoute, enumRouteStyle);

                pFeature = FC.CreateFeature();
                // The line is built from the two points for this class. Direction and width are
                // derived from the feature after the shape is set.
                pFeature.Shape = modGeometryUtilities.GenerateLineFromPoints(pFromPt, pToPt, FC);  // at this point, the pFeature now has attribute fields

                AeronauticalUpdateUtilities.SetDirectionField(pFeature, pFromPt, pToPt, "Direction", true);

                AeronauticalUpdateUtilities.SetCartoWidth(pFeature, Flds);

                //need to reorient the multi-segment MTR
                if (pFeature.get_Value(pFeature.Fields.FindField("Direction")).ToString().ToUpper() == "E")
                    pFeature.set_Value(pFeature.Fields.FindField("Carto_Route_Offset"), 0);
                else
                    pFeature.set_Value(pFeature.Fields.FindField("Carto_Route_Offset"), 1);

                // SetAttributes runs after Carto_Route_Offset has been chosen (0 when Direction is
                // E, otherwise 1), so an input column with that name would overwrite it.
                // fc_subtype and MapID are set after SetAttributes and always win.
                SetAttributes(pFeature, Flds);

                // fc_subtype is read as a boxed int, and DBNull becomes -1. If the column holds
                // another numeric type, the unboxing cast throws and the catch returns
                // AlternateExit.
                object objRouteStyle = Flds["fc_subtype"];
                int intStyle = ((objRouteStyle == null) || (objRouteStyle == DBNull.Value)) ? -1 : (int)objRouteStyle;
                // DetermineRouteStyle combines the row's subtype, the alternate-route start flag
                // and the style passed in by the caller. The result is both stored as fc_subtype
                // and returned.
                enumRouteStyle = AeronauticalUpdateUtilities.DetermineRouteStyle(intStyle, bStartAltRoute ,enumRouteStyle );

                pFeature.set_Value(pFeature.Fields.FindField("fc_subtype"), enumRouteStyle);

                pFeature.set_Value(pFeature.Fields.FindField("MapID"), "MASTER");

                pFeature.Store();

                // The add is logged whenever GetRevStat reports a change, regardless of
                // g_bWrite2Reviewer.
                string s = ReviewerUtils.GetRevStat("A", strClientKey, pFeature, null, null);

                if (s.IndexOf("No change detected") == -1)
                    ModReviewerTools.Write2ReviewerTbl(pFeature, s, null, (IFeatureClass)pFeature.Class, "A");

                // pSelectionSet is still null here, so CreateCartoFeatures selects the existing
                // rows by client_key itself.
                CreateCartoFeatures(pFeature, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroAdd, Flds, pSelectionSet);

                return enumRouteStyle;
            }
            catch (Exception ex)
            {
                // The error message is written to the debugger log with the failing key indented
                // beneath it.
                modGlobalVars.g_Debugger.PrintDebug("Error: " + ex.Message);
                modGlobalVars.g_Debugger.AddIndent();
                modGlobalVars.g_Debugger.PrintDebug(strClientKey);
                modGlobalVars.g_Debugger.RemoveIndent();

                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
                // A failed add returns AlternateExit as the route style.
                return enumMTRRouteStyle.AlternateExit;
            }
        }

        public static void AddRefuelingTrack(DataRow Flds, IPoint pFromPoint, IPoint pToPoint, IFeatureClass FC, string sClientKey)
        {
            try
            {
                IFeature pFeature = null;
                ISelectionSet2 pSelectionSet = null;

                string sSQL;
                // sClientKey may be a bare key or a filter that is already built. A value whose
                // upper-cased text starts with 'CLIENT_KEY =' is used as the filter unchanged. For
                // example, RT1 becomes client_key = 'RT1', while client_key = 'RT1' passes through
                // as it is.
                if (sClientKey.ToUpper().StartsWith(string.Format("{0} =", "client_key".ToUpper())))
                    sSQL = sClientKey;
                else
                    sSQL = string.Format("{0} = '{1}'", "client_key", sClientKey.Replace("'", "''"));

                // Whether a master exists decides between modify and add. ModRefuelingTrack
                // applies the same check in the other direction.
                if (AeronauticalUpdateUtilities.MasterFeatureAlreadyExists(sSQL, FC))
                    ModRefuelingTrack(Flds, pFromPoint, pToPoint, FC, sSQL);
                else
                {
                    pFeature = FC.CreateFeature();
                    pFeature.Shape = modGeometryUtilities.GenerateLineFromPoints(pFromPoint, pToPoint, FC);
                    // Arrow_Dir is filled from the from and to points before the attributes are
                    // copied.
                    AeronauticalUpdateUtilities.SetDirectionField(pFeature, pFromPoint, pToPoint, "Arrow_Dir", false);

                    //call function to migrate attributes set all non-migrate attributes that are specific to map2
                    SetAttributes(pFeature, Flds);

                    // When a bare key was given, it is written into client_key after
                    // SetAttributes, overriding the row's own client_key column.
                    if (sSQL != sClientKey)
                        pFeature.set_Value(pFeature.Fields.FindField("client_key"), sClientKey);
                    pFeature.set_Value(pFeature.Fields.FindField("MapID"), "MASTER");
                    pFeature.Store();

                    string sTmpStr = ReviewerUtils.GetRevStat("A", sClientKey, pFeature, null, null);

                    if (sTmpStr.IndexOf("No change detected") == -1)
                        ModReviewerTools.Write2ReviewerTbl(pFeature, sTmpStr, null, (IFeatureClass)pFeature.Class, "A");

                    // The null selection set makes CreateCartoFeatures build its own selection
                    // from the master's key.
                    CreateCartoFeatures(pFeature, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroAdd, Flds, pSelectionSet);
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            }
        }

	/// <summary>
	/// Adds a single segmented ATS route.
	/// </summary>
	/// <param name="Flds"></param>
	/// <param name="dbConn"></param>
	/// <param name="FC"></param>
	/// <returns></returns>
	public static IFeature AddLineFeat(DataRow Flds, IDbConnection dbConn, IFeatureClass FC)
	{
		// Declared outside the try so the catch can log the key.
		string strClientKey = string.Empty;

           try
           {
    		strClientKey = Flds["client_key"].ToString();

            //Check to see if the record already exists
            IQueryFilter2 pQF = new QueryFilterClass();
            // Rows of fc_subtype 7 or 8 for this key are left out of the selection. The changeover
            // and airway-width code deletes rows of those subtypes for the same key on its own.
            pQF.WhereClause = string.Format("{0} = '{1}' AND ({2} <> {3} AND {2} <> {4})", "client_key", strClientKey.Replace("'", "''"), "fc_subtype", 8, 7);

            ISelectionSet pFeatSet = FC.Select(pQF, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, null);

            // The master is the row in that selection whose MAPID is MASTER.
            pQF.WhereClause = string.Format("{0} = '{1}' AND {2} = 'MASTER'", "client_key", strClientKey.Replace("'", "''"), "MAPID");

            ICursor pCursor = null;
            pFeatSet.Search(pQF, false, out pCursor);
            IFeature  pFeature = (pCursor as IFeatureCursor).NextFeature();
            Marshal.ReleaseComObject(pCursor);

            // An existing master is passed to ModLineFeat with a plain client_key filter, and
            // whatever ModLineFeat returns becomes this method's result.
            if (pFeature == null)
                pFeature = FC.CreateFeature();
            else
                return ModLineFeat(Flds, dbConn, FC, string.Format("{0} = '{1}'", "client_key", strClientKey.Replace("'", "''")));

            // The indent is added only on the add path and is matched by the RemoveIndent before
            // the return below.
            modGlobalVars.g_Debugger.AddIndent();
            modGlobalVars.g_Debugger.PrintDebug("AddLineFeat()");

            IPolyline pLine = new PolylineClass();
            IPoint pOrigPoint = new PointClass();
            IPoint pDestPoint = new PointClass();

            ISpatialReference pSpatRes;
            // The spatial reference is taken from the feature dataset and shared by both points
            // and the line.
            IGeoDataset pGeoDataset = (FC.FeatureDataset as IGeoDataset);

            pSpatRes = pGeoDataset.SpatialReference;
            pOrigPoint.SpatialReference = pSpatRes;
            pDestPoint.SpatialReference = pSpatRes;
            pLine.SpatialReference = pSpatRes;

            // difference is the absolute longitude gap between the two waypoints.
            double difference;

            if (Convert.ToDouble(Flds["wpt1_wgs_dlong"]) < Convert.ToDouble(Flds["wpt2_wgs_dlong"]))
                difference = Convert.ToDouble(Flds["wpt2_wgs_dlong"]) - Convert.ToDouble(Flds["wpt1_wgs_dlong"]);
            else
                difference = Convert.ToDouble(Flds["wpt1_wgs_dlong"]) - Convert.ToDouble(Flds["wpt2_wgs_dlong"]);

            // When the gap exceeds 180 degrees, a negative longitude is shifted by 360. For
            // example, wpt1 -170 and wpt2 170 give a difference of 340, so the origin X becomes
            // 190 while the destination stays at 170.
            if (difference > 180 && Convert.ToDouble(Flds["wpt1_wgs_dlong"]) < 0)
                pOrigPoint.X = 360 + Convert.ToDouble(Flds["wpt1_wgs_dlong"]);
            else
                pOrigPoint.X = Convert.ToDouble(Flds["wpt1_wgs_dlong"]);

            // An origin exactly at 180 is set to 179.999 before GeoNormalize.
            if (pOrigPoint.X == 180)
                pOrigPoint.X = 179.999;

            pOrigPoint.Y = Convert.ToDouble(Flds["wpt1_wgs_dlat"]);

            pOrigPoint.GeoNormalize();
            pLine.FromPoint = pOrigPoint;

            // The destination gets the same shift. With wpt1 170 and wpt2 -170, the destination X
            // becomes 190.
            if (difference > 180 && Convert.ToDouble(Flds["wpt2_wgs_dlong"]) < 0)
                pDestPoint.X =360 + Convert.ToDouble(Flds["wpt2_wgs_dlong"]);
            else
                pDestPoint.X = Convert.ToDouble(Flds["wpt2_wgs_dlong"]);

            if (pDestPoint.X == 180)
                pDestPoint.X = 179.999;

            pDestPoint.Y = Convert.ToDouble(Flds["wpt2_wgs_dlat"]);

            pDestPoint.GeoNormalize();
            pLine.ToPoint = pDestPoint;

            pFeature.Shape = pLine;

            //call function to migrate attributes set all non-migrate attributes that are specific to map2
            SetAttributes(pFeature, Flds);

            // MapID MASTER is set after SetAttributes, so it overrides any MAPID column in the
            // row.
            pFeature.set_Value(pFeature.Fields.FindField("MapID"), "MASTER");
            pFeature.Store();

            string s = ReviewerUtils.GetRevStat("A", strClientKey, pFeature, null, null);

            if (s.IndexOf("No change detected") == -1)
                ModReviewerTools.Write2ReviewerTbl(pFeature, s, null, (IFeatureClass)pFeature.Class, "A");

            // The route's width drives the creation of related airspace and child lines. The
            // flt_level text is passed as the ChartType argument.
            CheckAirwayWidth(pFeature, pFeature.get_Value(pFeature.Fields.FindField("flt_level")).ToString(), false);

            CreateCartoFeatures(pFeature, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroAdd, Flds, pFeatSet);

            modGlobalVars.g_Debugger.RemoveIndent();

            return pFeature;
        }
		catch(Exception ex)
        {
            // The error is printed one indent level out, with the failing key indented beneath it.
            modGlobalVars.g_Debugger.RemoveIndent();
            modGlobalVars.g_Debugger.PrintDebug("Error: " + ex.Message);
            modGlobalVars.g_Debugger.AddIndent();
            modGlobalVars.g_Debugger.PrintDebug(strClientKey);
            modGlobalVars.g_Debugger.RemoveIndent();

            ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            // Callers get null when the add fails.
            return null;
        }
	}

        #endregion

        #region Line and Area Modification Functions

        /// <summary>
        /// Modify arc for MTR segments.
        /// </summary>
        public static enumMTRRouteStyle ModMTRSeg(DataRow Flds, IPoint pFromPoint, IPoint pToPoint, IFeatureClass FC, string sSQLStr, bool bStartAltRoute, enumMTRRouteStyle enumRouteStyle)
        {
            return enumMTRRouteStyle.Normal;
        }

        /// <summary>
        /// Modifies a multi-segmented refueling track.
        /// </summary>
        public static void ModRefuelingTrack(DataRow Flds, IPoint pFromPoint, IPoint pToPoint, IFeatureClass FC, string sClientKey)
        {
            // Mirrors AddRefuelingTrack: a bare key or a ready filter is accepted, and when no
            // master exists the row is passed to AddRefuelingTrack instead.
            try
            {
                IFeature pFeature = null;
                ISelectionSet2 pSelectionSet = null;

                string sSQL;
                if (sClientKey.ToUpper().StartsWith(string.Format("{0} =", "client_key".ToUpper())))
                    sSQL = sClientKey;
                else
                    sSQL = string.Format("{0} = '{1}'", "client_key", sClientKey.Replace("'", "''"));

                Dictionary<string, object> pRevFieldsAndValues = new Dictionary<string, object>();
                IGeometry preChangeGeometry = null;

                if (!AeronauticalUpdateUtilities.MasterFeatureAlreadyExists(sSQL, FC))
                    AddRefuelingTrack(Flds, pFromPoint, pToPoint, FC, sClientKey);
                else
                {
                    IQueryFilter2 pQF = new QueryFilterClass();
                    pQF.WhereClause = sSQL;

                    // Every row for the key, master and chart copies alike, is selected for
                    // CreateCartoFeatures. The master is then read from within that selection.
                    pSelectionSet = (ISelectionSet2)FC.Select(pQF, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, null);

                    pQF.WhereClause = pQF.WhereClause  + " AND MAPID = 'MASTER'";

                    ICursor pCursor = null;
                    pSelectionSet.Search(pQF, false, out pCursor);

                    IFeatureCursor pFeatureCursor = (IFeatureCursor)pCursor;
                    pFeature = pFeatureCursor.NextFeature();
                    // The old shape is copied before the new line replaces it. With reviewer
                    // logging on, SetRevFeatInfo replaces this copy with its own snapshot.
                    preChangeGeometry = pFeature.ShapeCopy;
                    //To combat "stale object" error.
                    if (modGlobalVars.g_bWrite2Reviewer)
                        modReviewerTools.SetRevFeatInfo(pFeature, out pRevFieldsAndValues, out preChangeGeometry);

                    // The line is regenerated from the new points rather than adjusted in place.
                    pFeature.Shape = modGeometryUtilities.GenerateLineFromPoints(pFromPoint, pToPoint, FC);
                    AeronauticalUpdateUtilities.SetDirectionField(pFeature, pFromPoint, pToPoint, "arrow_dir", false);

                    //call function to migrate attributes set all non-migrate attributes that are specific to map2
                    SetAttributes(pFeature, Flds);

                    // With logging on, Store and the reviewer record happen only when GetRevStat
                    // reports a change.
                    if (modGlobalVars.g_bWrite2Reviewer)
                    {
                        string sTmp = ReviewerUtils.GetRevStat("M", sClientKey, pFeature, pRevFieldsAndValues, preChangeGeometry);

                        if (sTmp.IndexOf("No change detected") == -1)
                        {
                            pFeature.Store();

                            ModReviewerTools.Write2ReviewerTbl(pFeature, sTmp, preChangeGeometry, (IFeatureClass)pFeature.Class, "M");
                        }
                    }
                    else
                    {
                        pFeature.Store();
                    }

                    // Chart copies are refreshed with the full selection even when no change was
                    // reported.
                    CreateCartoFeatures(pFeature, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroModify, Flds, pSelectionSet);

                }
            }
            catch (Exception ex)
            {
                modGlobalVars.g_Debugger.PrintDebug("Error: " + ex.Message);
                modGlobalVars.g_Debugger.AddIndent();
                modGlobalVars.g_Debugger.PrintDebug(sClientKey);
                modGlobalVars.g_Debugger.RemoveIndent();
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            }
        }
		/// <summary>
		/// Modifies a single segmented ATS route.
		/// </summary>
		/// <param name="Flds"></param>
		/// <param name="dbConn"></param>
		/// <param name="FC"></param>
		/// <param name="SQLStr"></param>
        public static IFeature ModLineFeat(DataRow Flds, IDbConnection dbConn, IFeatureClass FC, string SQLStr)
        {
            // Declared before the try so the catch can include the key in its debug output.
            string sClientKey = string.Empty;

            try
            {
                IPoint pPointOrigin;
                IPoint pPointDestination;
                IPolyline pLine;
                IQueryFilter pQF;
                ICursor pUpdateCursor;
                ISelectionSet2  pSelSet;
                double tmpRadialLen = 0;
                double width;
                short intExclusion = 0;
                short intExclusionOrig;
                double longdiff;
                IFeature pCOFeat;
                Dictionary<string, object> fieldToNewValues = new Dictionary<string, object>();
                IGeometry originalGeometry = null;
                IFeatureCursor pCursor = null;

                sClientKey = Flds["client_key"].ToString();

                pQF = new QueryFilter();
                // SQLStr is wrapped so that the selection excludes rows of subtype 7 or 8. The
                // MASTER test is then appended to the same clause for the update cursor.
                pQF.WhereClause = string.Format("{0} and ({1} <> 7 and {1} <> 8)", SQLStr, "fc_subtype");
                pSelSet = FC.Select(pQF, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, null) as ISelectionSet2;
                pQF.WhereClause = string.Format("{0} AND {1}= 'MASTER'", pQF.WhereClause, "MAPID");

                // Update cursor on the selection. The master is edited and stored through the
                // feature itself, and the cursor stays open until the end of the method.
                pSelSet.Update(pQF, false, out pUpdateCursor);

                IFeature pFeat = (pUpdateCursor as IFeatureCursor).NextFeature();

                // No master means the row is handled as an add, which repeats the lookup and
                // creates the route.
                if (pFeat == null)
                    return AddLineFeat(Flds, dbConn, FC);

                modGlobalVars.g_Debugger.AddIndent();
                modGlobalVars.g_Debugger.PrintDebug("ModLineFeat()");

                // The edit starts from a copy of the stored line, so only the endpoints that
                // differ are replaced.
                pLine = pFeat.ShapeCopy as IPolyline;

                //To combat "stale object" error.
                if (modGlobalVars.g_bWrite2Reviewer)
                    modReviewerTools.SetRevFeatInfo(pFeat, out fieldToNewValues, out originalGeometry);

                //if there's a change in the geometry of the width field we need to fill in some gaps the delete part will do the rest
                if (Utilities.GetValueIsNull(pFeat.get_Value(pFeat.Fields.FindField("width"))) == false)
                {
                    // tmpRadialLen is the stored width before the edit, or 0 when it is null. The
                    // incoming width must not be null, because converting DBNull throws and the
                    // handler ends the call.
                    tmpRadialLen = Convert.ToDouble(pFeat.get_Value(pFeat.Fields.FindField("width")));
                }

                width = Convert.ToDouble(Flds["width"]);
                if (Utilities.GetValueIsNull(pFeat.get_Value(pFeat.Fields.FindField("advisory_flag"))) == false)
                {
                    // intExclusion holds the stored advisory_flag before the edit, or 0 when it is
                    // null; intExclusionOrig is the incoming value from the row.
                    intExclusion = Convert.ToInt16(pFeat.get_Value(pFeat.Fields.FindField("advisory_flag")));
                }
                intExclusionOrig = Convert.ToInt16(Flds["advisory_flag"]);

                pPointOrigin = pLine.FromPoint;

                // longdiff is the absolute longitude gap between the incoming waypoints. It drives
                // the same 360-degree shift as in AddLineFeat.
                if (Convert.ToDouble(Flds["wpt1_wgs_dlong"]) > Convert.ToDouble(Flds["wpt2_wgs_dlong"]))
                    longdiff = Convert.ToDouble(Flds["wpt1_wgs_dlong"]) - Convert.ToDouble(Flds["wpt2_wgs_dlong"]);
                else
                    longdiff = Convert.ToDouble(Flds["wpt2_wgs_dlong"]) - Convert.ToDouble(Flds["wpt1_wgs_dlong"]);

                // The origin X is rewritten only when it differs from the incoming value. A
                // negative longitude on a route spanning more than 180 degrees is shifted by 360,
                // and a result of exactly 180 becomes -180.
                if (pPointOrigin.X != Convert.ToDouble(Flds["wpt1_wgs_dlong"]))
                {
                    if (longdiff > 180 && Convert.ToDouble(Flds["wpt1_wgs_dlong"]) < 0)
                        pPointOrigin.X = 360 + Convert.ToDouble(Flds["wpt1_wgs_dlong"]);
                    else
                        pPointOrigin.X = Convert.ToDouble(Flds["wpt1_wgs_dlong"]);

                    if (pPointOrigin.X == 180)
                        pPointOrigin.X = -180;
                }

                // GeoNormalize runs whether or not X was changed.
                pPointOrigin.GeoNormalize();

                if(pPointOrigin.Y != Convert.ToDouble(Flds["wpt1_wgs_dlat"]))
                    pPointOrigin.Y = Convert.ToDouble(Flds["wpt1_wgs_dlat"]);

                pLine.FromPoint = pPointOrigin;

                //destination point
                pPointDestination = pLine.ToPoint;
                // The destination follows the same rule, using the wpt2 values.
                if (pPointDestination.X != Convert.ToDouble(Flds["wpt2_wgs_dlong"]))
                {
                    if (longdiff > 180 && Convert.ToDouble(Flds["wpt2_wgs_dlong"]) < 0)
                        pPointDestination.X = 360 + Convert.ToDouble(Flds["wpt2_wgs_dlong"]);
                    else
                        pPointDestination.X = Convert.ToDouble(Flds["wpt2_wgs_dlong"]);

                    if (pPointOrigin.X == 180)
                        pPointOrigin.X = -180;
                }

                pPointDestination.GeoNormalize();

                if (pPointDestination.Y != Convert.ToDouble(Flds["wpt2_wgs_dlat"]))
                    pPointDestination.Y = Convert.ToDouble(Flds["wpt2_wgs_dlat"]);

                pLine.ToPoint = pPointDestination;

                pFeat.Shape = pLine;

                //call function to migrate attributes set all non-migrate attributes that are specific to map2
                SetAttributes(pFeat, Flds);

                // With logging on, the route is stored and logged only when a change is reported.
                if (modGlobalVars.g_bWrite2Reviewer)
                {
                    string s = ReviewerUtils.GetRevStat("M", sClientKey, pFeat, fieldToNewValues, originalGeometry);

                    if (s.IndexOf("No change detected") == -1)
                    {
                        pFeat.Store();
                        ModReviewerTools.Write2ReviewerTbl(pFeat, s, originalGeometry, (IFeatureClass)pFeat.Class, "M");
                    }
                }
                else
                    pFeat.Store();

                //Changeover check - there are two possiblities, either a new feature was
                //added, or delete the existing changeover because the width changed
                if (!(tmpRadialLen == width) | tmpRadialLen > 0)
                {
                    //see if there's an existing changeover w/n radial length from either end
                    pQF.WhereClause = string.Format("{0} = '{1}' and ({2} = 7 or {2} = 8)", "client_key", pFeat.get_Value(pFeat.Fields.FindField("client_key")).ToString().Replace("'", "''"), "fc_subtype");
                    // This branch runs when the width changed or the old width was positive,
                    // because the non-short-circuit | joins both tests. Old 4 and new 4 enter it;
                    // old 0 and new 0 fall through to the advisory check. It deletes every subtype
                    // 7 or 8 row for the key on all maps and, when the new width is positive,
                    // rebuilds them through CheckAirwayWidth.
                    pCursor = FC.Update(pQF, false);
                    pCOFeat = pCursor.NextFeature();

                    while (pCOFeat != null)
                    {
                        // DeleteFeature removes the cursor's current row, and the feature object
                        // is released before the next read.
                        pCursor.DeleteFeature();
                        Marshal.ReleaseComObject(pCOFeat);
                        pCOFeat = null;
                        pCOFeat = pCursor.NextFeature();
                    }

                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;

                    //as long as the value is positive - we add a changeover
                    if (width > 0)
                    {
                        CheckAirwayWidth(pFeat, pFeat.get_Value(pFeat.Fields.FindField("flt_level")).ToString(), false);
                    }
                }
                else if (intExclusion != intExclusionOrig)  //the advisory_flag attribute distinguishes whether the CO is a new, existing or deleted feature
                {
                    // Reached only when the width branch did not run and advisory_flag changed. If
                    // the edited feature is now Advisory and was NotAdvisory, the airspace rows
                    // whose RelFeatKey is this key are deleted. If it was Advisory before, its
                    // subtype 7 or 8 rows are deleted instead.
                    if (pFeat.get_Value(pFeat.Fields.FindField("advisory_flag")).ToString() == Convert.ToInt16(aeroATSAdvisoryRouteFlag.Advisory).ToString())
                    {
                        if (intExclusion == Convert.ToInt16(aeroATSAdvisoryRouteFlag.NotAdvisory))
                        {
                            //this is the original centerline - find associated airspace features
                            pQF.WhereClause = string.Format("{0} = '{1}'", "RelFeatKey", pFeat.get_Value(pFeat.Fields.FindField("client_key")).ToString().Replace("'", "''"));

                            pCursor = modGlobalVars.g_Airspace.Update(pQF, false);
                        }
                    }
                    else if (intExclusion == Convert.ToInt16(aeroATSAdvisoryRouteFlag.Advisory))
                    {
                        pQF.WhereClause = string.Format("{0} = '{1}' and ({2} = 7 or {2} = 8)", "client_key", pFeat.get_Value(pFeat.Fields.FindField("client_key")).ToString().Replace("'", "''"), "fc_subtype");

                        pCursor = FC.Update(pQF, false);
                    }

                    // pCursor is still null when neither inner case matched, so nothing is deleted
                    // then.
                    if (pCursor != null)
                    {
                        pCOFeat = pCursor.NextFeature();
                        while (pCOFeat != null)
                        {
                            pCursor.DeleteFeature();
                            Marshal.ReleaseComObject(pCOFeat);
                            pCOFeat = null;
                            pCOFeat = pCursor.NextFeature();
                        }
                        Marshal.ReleaseComObject(pCursor);
                        pCursor = null;
                    }

                    // CheckAirwayWidth runs in every advisory-change case, whether or not anything
                    // was deleted.
                    CheckAirwayWidth(pFeat, pFeat.get_Value(pFeat.Fields.FindField("flt_level")).ToString(), false);
                }

                // Chart copies are refreshed after the master and any related rows are settled.
                CreateCartoFeatures(pFeat, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroModify, Flds, pSelSet);

                pFeat = (pUpdateCursor as IFeatureCursor).NextFeature();
                Marshal.ReleaseComObject(pUpdateCursor);
                pUpdateCursor = null;

                modGlobalVars.g_Debugger.RemoveIndent();
                return pFeat;
            }
            catch (Exception ex)
            {
                modGlobalVars.g_Debugger.RemoveIndent();
                modGlobalVars.g_Debugger.PrintDebug("Error: " + ex.Message);
                modGlobalVars.g_Debugger.AddIndent();
                modGlobalVars.g_Debugger.PrintDebug(sClientKey);
                modGlobalVars.g_Debugger.RemoveIndent();

                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
                return null;
            }
        }

        #endregion

        #region Attribute Setting Function

        /// <summary>
        /// Copies values from a DataRow onto a feature field by field and applies defaults. Each
        /// editable field other than OBJECTID and Shape is matched by name without regard to case:
        /// some names get fixed or defaulted values, and any other field takes the row's column of
        /// the same name when the row has one. The feature is not stored here; callers store it
        /// afterwards.
        /// </summary>
        public static void SetAttributes(IFeature NewFeat, DataRow InAttributes)
        {

            try
            {

                short iFieldIndex;
                string fieldName;

                //Create dictionary to store column name of input data
                Dictionary<string, string> pInputAttributes = new Dictionary<string, string>();
                string colName = string.Empty;

                // Upper-cased column names of the row. The ContainsKey test keeps two columns that
                // differ only by case from making Add throw. Later checks use ContainsValue with
                // the upper-cased field name.
                foreach (DataColumn Column in InAttributes.Table.Columns)
                {
                    colName = Column.ColumnName;
                    if (!pInputAttributes.ContainsKey(colName.ToString().ToUpper()))
                        pInputAttributes.Add(colName.ToString().ToUpper(),colName.ToString().ToUpper());
                }

                for(iFieldIndex= 0; iFieldIndex <= NewFeat.Fields.FieldCount - 1 ; ++iFieldIndex){
                    fieldName = NewFeat.Fields.get_Field(iFieldIndex).Name;
                    // OBJECTID and Shape are never written, and fields that are not editable are
                    // skipped.
                    if (fieldName.ToUpper() != ("OBJECTID").ToUpper() && fieldName.ToUpper() != ("Shape").ToUpper())
                        if (NewFeat.Fields.get_Field(iFieldIndex).Editable)
                        {
                            // LastUpdate is always overwritten with the current local time as
                            // text.
                            if (fieldName.ToUpper() == ("LastUpdate").ToUpper())
                                NewFeat.set_Value(iFieldIndex, DateTime.Now.ToString());
                            else if (fieldName.ToUpper() == ("Abbrit").ToUpper())
                                    {
                                        // Abbrit, ShowIt, special_exclusion and t_flag are only
                                        // defaulted, to 0, 1, 0 and 0 respectively, when the
                                        // feature's current value is null. An existing value,
                                        // including one kept from an earlier modify, stays, and
                                        // the row's column is not consulted.
                                        if (Utilities.GetValueIsNull(NewFeat.get_Value(iFieldIndex)) == true)
                                            NewFeat.set_Value(iFieldIndex, 0);
                                    }
                                else if (fieldName.ToUpper() == ("ShowIt").ToUpper())
                                {
                                    if (Utilities.GetValueIsNull(NewFeat.get_Value(iFieldIndex)) == true)
                                        NewFeat.set_Value(iFieldIndex, 1);
                                }
                                else if (fieldName.ToUpper() == ("special_exclusion").ToUpper())
                                {
                                    if (Utilities.GetValueIsNull(NewFeat.get_Value(iFieldIndex)) == true)
                                        NewFeat.set_Value(iFieldIndex, 0);
                                }
                                else if (fieldName.ToUpper() == ("MasterOID").ToUpper())
                                {
                                    if (Utilities.GetValueIsNull(NewFeat.get_Value(iFieldIndex)) == true)
                                    {
                                        // A null MasterOID is filled with the feature's own OID,
                                        // so a master points at itself.
                                        NewFeat.set_Value(iFieldIndex, NewFeat.OID);
                                    }
                                }
                                else if (fieldName.ToUpper() == ("total_dist").ToUpper())
                                {
                                    // total_dist is taken from the row's distance column, and only
                                    // while the feature's value is still null.
                                    if (pInputAttributes.ContainsValue(("distance").ToUpper()))
                                    {
                                        if (Utilities.GetValueIsNull(NewFeat.get_Value(iFieldIndex)) == true)
                                            NewFeat.set_Value(iFieldIndex, InAttributes["distance"].ToString());
                                    }
                                }
                                else if (fieldName.ToUpper() == ("fc_subtype").ToUpper())
                                {

                                    // For MTRPoints, fc_subtype is derived from usage_cd: A gives
                                    // 0, B 1, C 2, S 3, T 4 and X 5. Any other code leaves the
                                    // field as it is.
                                    if (WorkspaceUtilities.GetDatasetLessUser(NewFeat.Class as IDataset).ToUpper() == ("MTRPoints").ToUpper())
                                    {
                                        string strClassificationName = InAttributes["usage_cd"].ToString().Trim();

                                        switch (strClassificationName)
                                        {
                                            case "A":
                                                {
                                                    NewFeat.set_Value(iFieldIndex, 0);
                                                    break;
                                                }
                                            case "B":
                                                {
                                                    NewFeat.set_Value(iFieldIndex, 1);
                                                    break;
                                                }
                                            case "C":
                                                {
                                                    NewFeat.set_Value(iFieldIndex, 2);
                                                    break;
                                                }
                                            case "S":
                                                {
                                                    NewFeat.set_Value(iFieldIndex, 3);
                                                    break;
                                                }
                                            case "T":
                                                {
                                                    NewFeat.set_Value(iFieldIndex, 4);
                                                    break;
                                                }
                                            case "X":
                                                {
                                                    NewFeat.set_Value(iFieldIndex, 5);
                                                    break;
                                                }
                                        }

                                    }
                                    else if (pInputAttributes.ContainsValue(("fc_subtype").ToUpper()))
                                    {
                                        // For other classes, the row's fc_subtype is copied when
                                        // it converts to a non-negative integer. A negative value
                                        // leaves the field unchanged, and so does one that fails
                                        // to convert, because the empty catch drops the conversion
                                        // error.
                                        if (Utilities.GetValueIsNull(InAttributes["fc_subtype"]) == false)
                                        {
                                            try
                                            {
                                                int FcSubtypValue = Convert.ToInt32(InAttributes["fc_subtype"]);
                                                if (FcSubtypValue >= 0)
                                                    NewFeat.set_Value(iFieldIndex, FcSubtypValue);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                                else if (fieldName.ToUpper() == ("t_flag").ToUpper())
                                {
                                    if (Utilities.GetValueIsNull(NewFeat.get_Value(iFieldIndex)) == true)
                                        NewFeat.set_Value(iFieldIndex, 0);
                                }
                                else if (fieldName.ToUpper() == ("ident_concat").ToUpper())
                                {
                                    if (pInputAttributes.ContainsValue(fieldName.ToUpper()))
                                    {
                                        // ident_concat is copied only when the row's value is not
                                        // null, so a null in the row keeps the stored value.
                                        if (Utilities.GetValueIsNull(InAttributes["ident_concat".ToUpper()]) == false)
                                            NewFeat.set_Value(iFieldIndex, InAttributes["ident_concat".ToUpper()].ToString());
                                    }
                                }
                                else if (fieldName.ToUpper() == ("LastCycleUpdate").ToUpper())
                                {
                                    // LastCycleUpdate always receives the current cycle date from
                                    // modGlobalVars, and MidSegLabelStatus below is always reset
                                    // to 1.
                                    NewFeat.set_Value(iFieldIndex, modGlobalVars.g_CycleDate);
                                }
                                else if (fieldName.ToUpper() == ("MidSegLabelStatus").ToUpper())
                                {
                                    NewFeat.set_Value(iFieldIndex, 1);
                                }
                                else
                                {
                                    if (WorkspaceUtilities.GetDatasetLessUser(NewFeat.Class as IDataset).ToUpper() == "MTRPoints" && fieldName.ToUpper() == ("Classification").ToUpper())
                                    {
                                        NewFeat.set_Value(iFieldIndex, 0);
                                    }
                                    else if (pInputAttributes.ContainsValue(fieldName.ToUpper()))
                                    {
                                        // Generic copy by field name. If set_Value rejects the
                                        // value, the field is set to null instead of the whole
                                        // copy failing.
                                        try
                                        {
                                            NewFeat.set_Value(iFieldIndex, InAttributes[NewFeat.Fields.get_Field(iFieldIndex).Name]);
                                        }
                                        catch
                                        {
                                            NewFeat.set_Value(iFieldIndex, null);
                                        }
                                    }
                                }
                        }
                }

                // After the loop, a null wpt_nav_flg defaults to OffRoute, and a null SYMBOL_SIZE
                // on Waypoints defaults to 0.
                if (NewFeat.Fields.FindField("wpt_nav_flg") > -1)
                {
                    if(Utilities.GetValueIsNull(NewFeat.get_Value(NewFeat.Fields.FindField("wpt_nav_flg"))))
                        NewFeat.set_Value(NewFeat.Fields.FindField("wpt_nav_flg"),aeroNavaidOnATSRoute.OffRoute);
                }

                if (WorkspaceUtilities.GetDatasetLessUser(NewFeat.Class as IDataset).ToUpper() == ("waypoints").ToUpper())
                {
                    if (NewFeat.Fields.FindField("SYMBOL_SIZE") > -1)
                    {
                        if (Utilities.GetValueIsNull(NewFeat.get_Value(NewFeat.Fields.FindField("SYMBOL_SIZE"))))
                            NewFeat.set_Value(NewFeat.Fields.FindField("SYMBOL_SIZE"), 0);
                    }
                }
            }
            catch(Exception ex)
            {
                // Any other failure, such as a null row, is reported here, and whatever fields
                // were already set stay on the unsaved feature.
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            }

        }
        #endregion

        #region Delete Feature
		/// <summary>
		/// Deletes features from specified feature class.
		/// </summary>
		/// <param name="Fields"></param>
		/// <param name="FC"></param>
		/// <param name="QueryString"></param>
        public static void DeleteFeat(DataRow Fields, IFeatureClass FC, string QueryString)
        {
            // QueryString selects the rows to delete. For classes other than ortca, that is every
            // row matching it on any map, master and copies alike. For ortca, only the fine MASTER
            // polygon is targeted, and the surrounding grid is adjusted afterwards.
            try
            {
                IQueryFilter pQF;
                IFeature pfeat;
                IFeatureCursor Cursor = null;
                IFeatureCursor pGridCursor = null;

                IDataset pDataset = FC as IDataset;
                string sFc = WorkspaceUtilities.GetDatasetLessUser(pDataset).ToUpper();
                string strClientKey = string.Empty;
                int intNewOrtcaIdent = 0;

                pQF = new QueryFilter();
                pQF.WhereClause = QueryString;

                // Both extra ortca conditions, DegreeSpacing 0 and MAPID MASTER, are appended to
                // QueryString.
                if (sFc.ToUpper() == ("ortca").ToUpper())
                    pQF.WhereClause = string.Format("{0} And {1} = 0", pQF.WhereClause, "DegreeSpacing");

                if (sFc.ToUpper() == ("ortca").ToUpper())
                    pQF.WhereClause = string.Format("{0} and {1}= 'MASTER'", pQF.WhereClause, "MAPID");

                // Update cursor whose rows are deleted with Cursor.DeleteFeature during iteration.
                Cursor = FC.Update(pQF, false);

                pfeat = Cursor.NextFeature();

                //When deleting a boundary, handle annotation for ABA if applicable
                if (sFc.ToUpper() == ("airboundaryarea").ToUpper())
                {
                    // For boundaries, the master is read before anything is deleted so its
                    // annotation can be looked up with change code D. This happens only while
                    // reviewer logging is on and a master exists.
                    IFeatureClass pLeftAnnoFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(modGlobalVars.g_pEnrouteFWS as IWorkspace, "AirBndy_Left_anno");
                    IFeatureClass pRightAnnoFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(modGlobalVars.g_pEnrouteFWS as IWorkspace, "AirBndy_Right_anno");

                    pQF = new QueryFilter();

                    pQF.WhereClause = string.Format("{0} and {1}= 'MASTER'", QueryString, "MAPID");

                    IFeatureCursor pCursor = FC.Search(pQF, false);

                    IFeature pFeature = pCursor.NextFeature();
                    Marshal.ReleaseComObject(pCursor);

                    if (modGlobalVars.g_bWrite2Reviewer && pFeature != null)
                    {
                        AeronauticalUpdateUtilities.FindAnnoForAirBndryAddOrDelete(pFeature, pLeftAnnoFC, "D");
                        AeronauticalUpdateUtilities.FindAnnoForAirBndryAddOrDelete(pFeature, pRightAnnoFC, "D");
                    }
                }

                while (pfeat != null)
                {
                    if (pfeat.Fields.FindField("client_key") != -1)
                        strClientKey = pfeat.get_Value(pfeat.Fields.FindField("client_key")).ToString();

                    // intSubtype is the index of the fc_subtype field, not its value; it is passed
                    // to get_Value to read the subtype.
                    short intSubtype = Convert.ToInt16(pfeat.Fields.FindField("fc_subtype"));

                    switch (sFc.ToUpper())
                    {
                        case "ATSROUTES":
                            {
                                // Rows of subtype 7 and 8 skip the airspace cleanup. Other routes
                                // delete every airspace row whose RelFeatKey equals their key, on
                                // any map.
                                if (Convert.ToDouble(pfeat.get_Value(intSubtype)) == 7 || Convert.ToDouble(pfeat.get_Value(intSubtype)) == 8)
                                {
                                    //don't check the airspace
                                }
                                else
                                {
                                    //match up airspace feature
                                    pQF = new QueryFilter();
                                    pQF.WhereClause = string.Format("{0} = '{1}'", "RelFeatKey", pfeat.get_Value(pfeat.Fields.FindField("client_key")).ToString().Replace("'", "''"));
                                    IFeatureCursor pAirspaceCursor = modGlobalVars.g_Airspace.Update(pQF, false);
                                    for (IFeature pFeature = pAirspaceCursor.NextFeature(); pFeature != null; pFeature = pAirspaceCursor.NextFeature())
                                    {
                                        pAirspaceCursor.DeleteFeature();
                                        Marshal.ReleaseComObject(pFeature);
                                        pFeature = null;
                                    }

                                    pQF = null;
                                    Marshal.ReleaseComObject(pAirspaceCursor);
                                    pAirspaceCursor = null;
                                }

                                //Delete changeovers
                                short index4 = Convert.ToInt16(pfeat.Fields.FindField("changeover"));

                                // A changeover value that is present and not -99999 makes
                                // ChangeOver.Delete remove the changeover for this row's OID
                                // against the Waypoints class.
                                if (index4 != -1)
                                    if (Utilities.GetValueIsNull(pfeat.get_Value(index4)) == false)
                                        if (Convert.ToDouble(pfeat.get_Value(index4)) != -99999)
                                        {
                                            IChangeOver pChangeOver_change = new ChangeOver();
                                            pChangeOver_change.Delete(pfeat.OID, modGlobalVars.g_Waypoints);
                                        }
                                break;
                            }
                        case "AIRBOUNDARYAREA":
                            {
                                //match up airspace feature
                                pQF = new QueryFilter();
                                // Boundaries drop every airspace row tied to them through
                                // RelFeatKey.
                                pQF.WhereClause = string.Format("{0} = '{1}'", "RelFeatKey", pfeat.get_Value(pfeat.Fields.FindField("client_key")).ToString().Replace("'", "''"));
                                IFeatureCursor pAirspaceCursor = modGlobalVars.g_Airspace.Update(pQF, false);
                                for (IFeature pFeature = pAirspaceCursor.NextFeature(); pFeature != null; pFeature = pAirspaceCursor.NextFeature())
                                {
                                    pAirspaceCursor.DeleteFeature();
                                    Marshal.ReleaseComObject(pFeature);
                                    pFeature = null;
                                }
                                Marshal.ReleaseComObject(pAirspaceCursor);
                                break;
                            }
                        case "ORTCA":
                            {
                                short ortca_ident_field_index = Convert.ToInt16(pfeat.Fields.FindField("ortca_ident"));
                                // Field indexes are looked up separately on the polygon class and
                                // on ORTCAPoint, because each class has its own field order.
                                short ORTCAPointOrtcaIdentFieldIndex = Convert.ToInt16(modGlobalVars.g_ORTCAPoint.Fields.FindField("ortca_ident"));

                                short alt_field_index = Convert.ToInt16(pfeat.Fields.FindField("alt"));
                                short ORTCAPointAltFieldIndex = Convert.ToInt16(modGlobalVars.g_ORTCAPoint.Fields.FindField("alt"));

                                ISpatialFilter pSpatialFilter;
                                IGeometry pGeo;

                                // The polygon copy is simplified before it is used as a filter.
                                // The spatial filter then selects the MASTER fine grid points
                                // (DegreeSpacing 0) that the polygon contains.
                                pGeo = pfeat.ShapeCopy;
                                ITopologicalOperator pTopologicalOperator;

                                //this is necessary to avoid 'gaps' in the area geodesic
                                pTopologicalOperator = pGeo as ITopologicalOperator;
                                pTopologicalOperator.Simplify();
                                pTopologicalOperator = null;

                                IArea pArea = pGeo as IArea;

                                // Set up a spatial filter to figure out which points should be updated
                                pSpatialFilter = new SpatialFilterClass();
                                pSpatialFilter.SearchOrder = esriSearchOrder.esriSearchOrderSpatial;
                                pSpatialFilter.Geometry = pGeo;
                                pSpatialFilter.GeometryField = "SHAPE";
                                pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelContains;

                                pSpatialFilter.WhereClause = string.Format("{0} = 0 and {1} = 'MASTER'", "DegreeSpacing", "MapID");

                                // Select grid points included in the poly being deleted
                                IFeatureCursor pPointCursor = modGlobalVars.g_ORTCAPoint.Update(pSpatialFilter, false);
                                // Only the first contained point is deleted, and only after its
                                // chart copies are processed for the delete.
                                IFeature ipFeature = pPointCursor.NextFeature();
                                if (ipFeature != null)
                                {
                                    // CreateCartoFeatures runs with aeroDelete while the point
                                    // still exists, so its copies can be found by ortca_ident.
                                    CreateCartoFeatures(ipFeature, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroDelete, Fields, null);
                                    pPointCursor.DeleteFeature();
                                }
                                Marshal.ReleaseComObject(pPointCursor);

                                // Next, the coarse cell (DegreeSpacing 1, MASTER) that contains
                                // this polygon's centroid is found; the lookup expects exactly
                                // one.
                                pSpatialFilter = new SpatialFilterClass();
                                pSpatialFilter.SearchOrder = esriSearchOrder.esriSearchOrderSpatial;
                                pSpatialFilter.Geometry = pArea.Centroid;
                                pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelWithin;

                                pSpatialFilter.WhereClause = string.Format("{0} = 1 and {1} = 'MASTER'", "DegreeSpacing", "MapID");

                                pGridCursor = FC.Update(pSpatialFilter, false);
                                //this should only be one feature at a time
                                IFeature ipGridFeature = pGridCursor.NextFeature();
                                // ShapeCopy is read before ipGridFeature is tested for null, so
                                // when there is no coarse cell the exception handler ends the
                                // call.
                                IGeometry pGCentroidBuff = ipGridFeature.ShapeCopy;

                                pTopologicalOperator = pGCentroidBuff as ITopologicalOperator;
                                pTopologicalOperator.Simplify();
                                pTopologicalOperator = null;

                                pSpatialFilter = new SpatialFilterClass();
                                pSpatialFilter.SearchOrder = esriSearchOrder.esriSearchOrderSpatial;
                                pSpatialFilter.Geometry = pGCentroidBuff;
                                pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelContains;
                                pSpatialFilter.WhereClause = string.Format("{0} = 0 and {1} = 'MASTER'", "DegreeSpacing", "MapID");

                                // This cursor lists the MASTER fine points inside the coarse cell.
                                // Its first row is the point that later receives the recomputed
                                // alt and ident.
                                IFeatureCursor pGridPointCursor = modGlobalVars.g_ORTCAPoint.Update(pSpatialFilter, false);
                                IFeature ipGridPointFeature = pGridPointCursor.NextFeature();

                                if (ipGridFeature != null)
                                {
                                    IGeometry pGridFeatureShape = ipGridFeature.ShapeCopy;

                                    pTopologicalOperator = pGridFeatureShape as ITopologicalOperator;
                                    pTopologicalOperator.Simplify();

                                    pSpatialFilter = new SpatialFilterClass();
                                    pSpatialFilter.SearchOrder = esriSearchOrder.esriSearchOrderSpatial;
                                    pSpatialFilter.Geometry = pGridFeatureShape;
                                    pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelContains;
                                    pSpatialFilter.WhereClause = string.Format("{0} = 0 and {1} = 'MASTER'", "DegreeSpacing", "MapID");

                                    // A second cursor over the same cell's fine points is scanned
                                    // for the highest remaining alt.
                                    pPointCursor = modGlobalVars.g_ORTCAPoint.Update(pSpatialFilter, false);
                                    IFeature ipGridPvtFeature = pPointCursor.NextFeature();

                                    // With no fine point left in the cell, the coarse cell is
                                    // deleted and its removal is passed to the carto step.
                                    if (ipGridPvtFeature == null)
                                    {
                                        CreateCartoFeatures(ipGridPointFeature, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroDelete, Fields, null);

                                        pGridCursor.DeleteFeature();
                                        pGridPointCursor.DeleteFeature();
                                    }
                                    else
                                    {
                                        //find the highest alt value of the remaining points in the grid
                                        int minAlt = -99999;

                                        // minAlt starts at -99999 and ends as the highest alt
                                        // among the remaining fine points, and intNewOrtcaIdent
                                        // comes from the point holding it. For example, remaining
                                        // alts 3000 and 4500 give 4500 and the ident of the 4500
                                        // point.
                                        while (ipGridPvtFeature != null)
                                        {
                                            if (minAlt < Convert.ToInt32(ipGridPvtFeature.get_Value(ORTCAPointAltFieldIndex)))
                                            {
                                                minAlt = Convert.ToInt32(ipGridPvtFeature.get_Value(ORTCAPointAltFieldIndex));
                                                intNewOrtcaIdent = Convert.ToInt32(ipGridPvtFeature.get_Value(ORTCAPointOrtcaIdentFieldIndex));
                                            }

                                            Marshal.ReleaseComObject(ipGridPvtFeature);
                                            ipGridPvtFeature = null;
                                            ipGridPvtFeature= pPointCursor.NextFeature();
                                        }

                                        // The grid point and then the coarse cell are only
                                        // lowered: each takes the new highest alt and ident when
                                        // its stored alt is greater. A cell at 6000 becomes 4500,
                                        // while one at 4000 stays. The grid point's char fields
                                        // are rebuilt and its chart copies refreshed.
                                        if (ipGridPointFeature != null && Convert.ToInt32(ipGridPointFeature.get_Value(ORTCAPointAltFieldIndex)) > minAlt)
                                        {
                                            ipGridPointFeature.set_Value(ORTCAPointAltFieldIndex, minAlt);
                                            ipGridPointFeature.set_Value(ORTCAPointOrtcaIdentFieldIndex, intNewOrtcaIdent);

                                            SetOrtcaChars(ipGridPointFeature);

                                            ipGridPointFeature.set_Value(ipGridPointFeature.Fields.FindField("LastUpdate"), DateTime.Now.ToString());

                                            ipGridPointFeature.Store();

                                            CreateCartoFeatures(ipGridPointFeature, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroModify, Fields, null);
                                        }
                                        //and the grid
                                        if (Convert.ToInt32(ipGridFeature.get_Value(alt_field_index)) > minAlt)
                                        {
                                            // The coarse polygon is written with Store directly;
                                            // it gets no chart copies here.
                                            ipGridFeature.set_Value(alt_field_index, minAlt);
                                            ipGridFeature.set_Value(ortca_ident_field_index, intNewOrtcaIdent);
                                            ipGridFeature.set_Value(ipGridFeature.Fields.FindField("LastUpdate"), DateTime.Now.ToString());
                                            ipGridFeature.Store();
                                        }

                                    }
                                }

                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }//sFc

                    // Reviewer records are written only for rows whose MAPID is not MASTER. The
                    // ortca branch selects only MASTER rows, so it logs nothing here.
                    if (modGlobalVars.g_bWrite2Reviewer)
                    {
                        string sMapId = string.Empty;
                        if (pfeat.Fields.FindField("MAPID") != -1)
                            sMapId = pfeat.get_Value(pfeat.Fields.FindField("MAPID")).ToString();

                        if (sMapId.ToUpper() != "MASTER")
                        {
                            string sTmpStr = ReviewerUtils.GetRevStat("D", strClientKey, pfeat, null, null);

                            IGeometry ipShape = pfeat.ShapeCopy;

                            ModReviewerTools.Write2ReviewerTbl(pfeat, sTmpStr, ipShape, pfeat.Class as IFeatureClass, "D");
                        }
                    }

                    // The row is deleted only after its related rows have been handled and its
                    // reviewer record has been made from the shape it still has.
                    Cursor.DeleteFeature();
                    pfeat = Cursor.NextFeature();

                    if (pGridCursor != null)
                        Marshal.ReleaseComObject(pGridCursor);
                }
                Marshal.ReleaseComObject(Cursor);
            }
            catch(Exception ex)
            {
                // Failures show a message box before being passed to the shared handler.
                MessageBox.Show(Properties.Resources.modUpdateFeatures_DeleteFeatureException, Properties.Resources.ErrorString, MessageBoxButtons.OK);
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            }
        }
		#endregion

        #region Ortca Functions
        /// <summary>
        ///  Adds an ORTCA polygon feature to the Database.
        /// </summary>
        /// <param name="Fields"></param>
        /// <param name="pFeatureClass"></param>
        /// <param name="Degrees"></param>
        /// <returns></returns>
        public static IFeature AddOrtcaPolygonFeat(DataRow Fields, IFeatureClass pFeatureClass, int Degrees)
        {

            // Declared outside the try and set to null on failure, so the method returns null when
            // the add fails.
            IFeature pFeature = null;

            try
            {
                IPoint pPoint = new PointClass();

                IEnvelope pEnv;
                IArea pArea;

                string sTmpStr = string.Empty;
                string sClientKey = string.Empty;

                sClientKey = Fields["client_key"].ToString();

                // The corner point uses WGS 1984 geographic coordinates taken from sw_long and
                // sw_lat.
                IGeographicCoordinateSystem pGCS = ESRI.Production.Engine.GeometryUtilities.SpatialReference_GetWGS1984() as IGeographicCoordinateSystem;
                pPoint.SpatialReference = (ISpatialReference)pGCS;

                pPoint.X = Convert.ToDouble(Fields["sw_long"]);
                pPoint.Y = Convert.ToDouble(Fields["sw_lat"]);

                // The shared segment collection is reset, and a 1-degree square with this corner
                // is then built and closed into a polygon. For example, corner (-71, 41) gives the
                // square from (-71, 41) to (-70, 42).
                m_pSegmentCollection = new PolylineClass();

                BuildPolylineSegments(pPoint.X, pPoint.Y, 1);

                IPolygon pPolygon = BuildPolygon();
                pArea = pPolygon as IArea;

                // The fine polygon is stored as a MASTER with DegreeSpacing 0. SetAttributes runs
                // after DegreeSpacing is set, so a DegreeSpacing column in the row would override
                // it.
                pFeature = pFeatureClass.CreateFeature();
                pFeature.Shape = pPolygon;
                pFeature.set_Value(pFeature.Fields.FindField("DegreeSpacing"), 0);

                SetAttributes(pFeature, Fields);
                pFeature.set_Value(pFeature.Fields.FindField("MapID"), "MASTER");

                pFeature.Store();

                //the following is writing out a grid
                IFeatureClass ipGridFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(modGlobalVars.g_pEnrouteFWS as IWorkspace, "ORTCAPoint");

                // A fine grid point is created at the square's centroid in ORTCAPoint, opened by
                // name from the enroute workspace, and gets the same row attributes.
                IFeature ipGridFeature;
                ipGridFeature = ipGridFC.CreateFeature();

                ipGridFeature.Shape = pArea.Centroid;
                SetAttributes(ipGridFeature, Fields);
                // The point's char fields are derived from the alt that SetAttributes just copied.
                SetOrtcaChars(ipGridFeature);
                ipGridFeature.set_Value(ipGridFeature.Fields.FindField("DegreeSpacing"), 0);
                ipGridFeature.set_Value(ipGridFeature.Fields.FindField("MapID"), "MASTER");

                ipGridFeature.Store();

                ISpatialFilter ipSpatialFilter;
                //find the related ortca and make sure it has the same value or if there's a new minimum value
                ipSpatialFilter = new SpatialFilterClass();
                ipSpatialFilter.SearchOrder = esriSearchOrder.esriSearchOrderSpatial;
                // The coarse cell (DegreeSpacing 1, MASTER) whose polygon contains the new
                // centroid is looked up, and only its first match is used.
                ipSpatialFilter.Geometry = pArea.Centroid;
                ipSpatialFilter.GeometryField = "SHAPE";
                ipSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelWithin;

                ipSpatialFilter.WhereClause = string.Format("{0} = 1 and {1} = 'MASTER'", "DegreeSpacing", "MapID");

                IQueryFilter2 pQF;
                IFeatureCursor ipCursor = pFeatureClass.Update(ipSpatialFilter, false);
                IFeature ipZFeature = ipCursor.NextFeature();
                // The update cursor is released right after the read; ipZFeature is later edited
                // and stored through the feature itself.
                Marshal.ReleaseComObject(ipCursor);

                IFeatureCursor pUpdateFeatures = null;
                IFeature ipGridPointFeature;

                // Both alt field indexes must exist for any coarse value to be touched.
                int tmpAlt = ipGridFC.Fields.FindField("alt");
                int ortAlt = pFeatureClass.Fields.FindField("alt");

                if (ipZFeature != null)
                {
                    // Field indexes read from the coarse cell are also used on pFeature, which
                    // works because both are rows of pFeatureClass.
                    int ortca_ident_field_index2 = ipZFeature.Fields.FindField("ortca_ident");
                    int client_key_field_index = ipZFeature.Fields.FindField("client_key");

                    if ((tmpAlt != -1) && (ortAlt != -1))
                    {
                        pQF = new QueryFilterClass();
                        // The coarse grid point is found by the coarse cell's ortca_ident together
                        // with DegreeSpacing 1.
                        pQF.WhereClause = string.Format("{0} = 1 and {1} = '{2}'", "DegreeSpacing", "ortca_ident", ipZFeature.get_Value(ortca_ident_field_index2).ToString().Replace("'", "''"));

                        pUpdateFeatures = ipGridFC.Update(pQF, false);
                        ipGridPointFeature = pUpdateFeatures.NextFeature();

                        //the new area has a higher alt value, so carry it to the surrounding ortca
                        if (Convert.ToDouble(ipZFeature.get_Value(ortAlt)) < Convert.ToDouble(pFeature.get_Value(ortAlt)))
                        {
                            // A higher new alt is carried up: the coarse cell takes the new
                            // polygon's alt, ident and client_key. For example, coarse 3000 and
                            // new 4200 give 4200, while a new 2500 leaves the cell unchanged.
                            ipZFeature.set_Value(ortAlt, pFeature.get_Value(ortAlt));
                            ipZFeature.set_Value(ipZFeature.Fields.FindField("fc_subtype"), 0);
                            ipZFeature.set_Value(ortca_ident_field_index2, pFeature.get_Value(ortca_ident_field_index2));
                            ipZFeature.set_Value(client_key_field_index, pFeature.get_Value(client_key_field_index));
                            ipZFeature.set_Value(ipZFeature.Fields.FindField("MapID"), "MASTER");
                            ipZFeature.set_Value(ipZFeature.Fields.FindField("LastUpdate"), DateTime.Now.ToString());
                            ipZFeature.Store();
                        }

                        // The coarse grid point is raised the same way and written through the
                        // update cursor, and its chart copies are then refreshed.
                        if (ipGridPointFeature != null && Convert.ToDouble(ipGridPointFeature.get_Value(tmpAlt)) < Convert.ToDouble(pFeature.get_Value(ortAlt)))
                        {
                            ipGridPointFeature.set_Value(tmpAlt, pFeature.get_Value(ortAlt));
                            ipGridPointFeature.set_Value(ipGridPointFeature.Fields.FindField("ortca_ident"), pFeature.get_Value(ortca_ident_field_index2));
                            SetOrtcaChars(ipGridPointFeature);
                            ipGridPointFeature.set_Value(ipGridPointFeature.Fields.FindField("fc_subtype"), 0);
                            ipGridPointFeature.set_Value(ipGridPointFeature.Fields.FindField("MapID"), "MASTER");
                            ipGridPointFeature.set_Value(ipGridPointFeature.Fields.FindField("LastUpdate"), DateTime.Now.ToString());
                            // UpdateFeature writes through the open cursor, which is released at
                            // the end of the method.
                            pUpdateFeatures.UpdateFeature(ipGridPointFeature);

                            CreateCartoFeatures(ipGridPointFeature, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroModify, Fields, null);
                        }
                    }
                }
                else
                {
                    // No coarse cell exists yet, so a 2-degree cell aligned to even degrees is
                    // created around the new square.
                    IPolygon pCenterPointBuff;
                    pCenterPointBuff = pFeature.Shape as IPolygon;

                    pEnv = pCenterPointBuff.Envelope;
                    m_pSegmentCollection = new PolylineClass();

                    //this handles the Ortca increment issue when the wanted Point is in continueous range which the arc fails to cover up.
                    int longval = Convert.ToInt32(Math.Round(pEnv.LowerLeft.X, 1));
                    int latval = Convert.ToInt32(Math.Round(pEnv.LowerLeft.Y, 1));

                    // The parity of the lower-left corner decides how far to step back so that the
                    // 2-degree cell starts on even degrees; Math.Abs handles negative remainders.
                    // Corner (-71, 41) gives key 1,1 and a cell from (-72, 40). Corner (10, 20)
                    // gives 0,0 and a cell from (10, 20). Corner (10, 21) gives 0,1 and a cell
                    // from (10, 20).
                    string strbt = string.Concat(Math.Abs(longval % 2).ToString(), ",", Math.Abs(latval % 2).ToString());
                    switch (strbt)
                    {
                        case "0,0":
                            {
                                BuildPolylineSegments(pEnv.LowerLeft.X, pEnv.LowerLeft.Y, 2);
                                break;
                            }
                        case "0,1":
                            {
                                BuildPolylineSegments(pEnv.LowerLeft.X, pEnv.LowerLeft.Y - 1, 2);
                                break;
                            }
                        case "1,1":
                            {
                                BuildPolylineSegments(pEnv.LowerLeft.X - 1, pEnv.LowerLeft.Y - 1, 2);
                                break;
                            }
                        case "1,0":
                            {
                                BuildPolylineSegments(pEnv.LowerLeft.X - 1, pEnv.LowerLeft.Y, 2);
                                break;
                            }
                    }

                    // BuildPolygon closes the collection, and the coarse point is placed at the
                    // centroid of that polygon.
                    pCenterPointBuff = BuildPolygon();
                    pArea = pCenterPointBuff as IArea;

                    ipZFeature = pFeatureClass.CreateFeature();
                    ipZFeature.Shape = pCenterPointBuff;

                    ipGridPointFeature = ipGridFC.CreateFeature();
                    ipGridPointFeature.Shape = pArea.Centroid;

                    // Both new coarse features take the row's attributes first. They then get
                    // DegreeSpacing 1, the new polygon's alt, fc_subtype 0 and MapID MASTER.
                    SetAttributes(ipZFeature, Fields);
                    SetAttributes(ipGridPointFeature, Fields);

                    if ((tmpAlt != -1) && (ortAlt != -1))
                    {
                        ipZFeature.set_Value(ortAlt, pFeature.get_Value(ortAlt));
                        ipZFeature.set_Value(ipZFeature.Fields.FindField("DegreeSpacing"), 1);

                        ipGridPointFeature.set_Value(tmpAlt, pFeature.get_Value(ortAlt));
                        ipGridPointFeature.set_Value(ipGridPointFeature.Fields.FindField("DegreeSpacing"), 1);
                    }

                    ipZFeature.set_Value(ipZFeature.Fields.FindField("fc_subtype"), 0);
                    ipGridPointFeature.set_Value(ipGridPointFeature.Fields.FindField("fc_subtype"), 0);

                    SetOrtcaChars(ipGridPointFeature);

                    ipZFeature.set_Value(ipZFeature.Fields.FindField("MapID"), "MASTER");
                    ipGridPointFeature.set_Value(ipGridPointFeature.Fields.FindField("MapID"), "MASTER");

                    // The coarse point is stored before the coarse polygon, and only the point
                    // gets chart copies here.
                    ipGridPointFeature.Store();
                    ipZFeature.Store();

                    CreateCartoFeatures(ipGridPointFeature, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroAdd, Fields, null);

                }

                // The fine grid point's chart copies are created in every case.
                CreateCartoFeatures(ipGridFeature, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroAdd, Fields,  null);

                if (modGlobalVars.g_bWrite2Reviewer)
                {
                    sTmpStr = ReviewerUtils.GetRevStat("A", sClientKey, pFeature, null, null);

                    // The fine polygon is logged as an add unless its special_exclusion is 1. The
                    // fine polygon itself gets no chart copies in this method.
                    if (pFeature.get_Value(pFeature.Fields.FindField("special_exclusion")).ToString() != "1")
                            ModReviewerTools.Write2ReviewerTbl(pFeature, sTmpStr, null, pFeatureClass, "A");
                }

                if(pUpdateFeatures!= null)
                    Marshal.ReleaseComObject(pUpdateFeatures);
            }
            catch(Exception ex)
            {
                // Errors show a message box, and the method then returns null.
                MessageBox.Show(ex.Message, "Adding Ortca Polygon Feature",MessageBoxButtons.OK);
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
                pFeature = null;
            }

            return pFeature;

        }

        /// <summary>
        /// Appends four line segments tracing a square with side Degrees and lower-left corner
        /// (dblx, dbly), starting at the top-left corner and running clockwise. For example, (10,
        /// 20, 1) adds (10,21)-(11,21), (11,21)-(11,20), (11,20)-(10,20) and (10,20)-(10,21). It
        /// appends to m_pSegmentCollection, which the caller must have set beforehand.
        /// </summary>
        public static void BuildPolylineSegments(double dblx, double dbly, int Degrees)
        {
            try
            {
                IPoint pPoint = new PointClass();
                pPoint.PutCoords(dblx, dbly);

                ILine pLine = new LineClass();
                IPoint pStartPoint = new PointClass();
                IPoint pToPoint = new PointClass();

                pStartPoint.PutCoords(pPoint.X, pPoint.Y + Degrees);
                pToPoint.PutCoords(pPoint.X + Degrees, pPoint.Y + Degrees);
                pLine.PutCoords(pStartPoint, pToPoint);

                m_pSegmentCollection.AddSegment(pLine as ISegment);

                pLine = new LineClass();

                pStartPoint = new PointClass();
                pToPoint = new PointClass();

                pStartPoint.PutCoords(pPoint.X + Degrees, pPoint.Y + Degrees);
                pToPoint.PutCoords(pPoint.X + Degrees, pPoint.Y);
                pLine.PutCoords(pStartPoint, pToPoint);

                m_pSegmentCollection.AddSegment(pLine as ISegment);

                pLine = new LineClass();

                pStartPoint = new PointClass();
                pToPoint = new PointClass();

                pStartPoint.PutCoords(pPoint.X + Degrees, pPoint.Y);
                pToPoint.PutCoords(pPoint.X, pPoint.Y);
                pLine.PutCoords(pStartPoint, pToPoint);

                m_pSegmentCollection.AddSegment(pLine as ISegment);

                pLine = new LineClass();
                pStartPoint = new PointClass();
                pToPoint = new PointClass();

                pStartPoint.PutCoords(pPoint.X, pPoint.Y);
                pToPoint.PutCoords(pPoint.X, pPoint.Y + Degrees);

                pLine.PutCoords(pStartPoint, pToPoint);

                m_pSegmentCollection.AddSegment(pLine as ISegment);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.ErrorString, MessageBoxButtons.OK);
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            }

        }

        /// <summary>
        /// Turns the shared segment collection into a polygon. If the polyline is not closed, a
        /// segment from its end back to its start is appended first, and that segment stays in the
        /// collection, so callers reset it before the next build.
        /// </summary>
        public static IPolygon BuildPolygon()
        {
            try
            {
                ISegmentCollection pSegCol = new PolygonClass();
                ISegment pSeg;

                IPolyline multiseg = m_pSegmentCollection as IPolyline;

                pSeg = new LineClass();
                if (multiseg.IsClosed == false)
                {
                    pSeg.FromPoint = multiseg.ToPoint;
                    pSeg.ToPoint = multiseg.FromPoint;
                    m_pSegmentCollection.AddSegment(pSeg);
                }
                pSegCol.AddSegmentCollection(m_pSegmentCollection);
                return pSegCol as IPolygon;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "BuildPolygon", MessageBoxButtons.OK);
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
                return null;
            }
        }

        /// <summary>
        /// Changes the alt of a fine ORTCA polygon and its grid point, then recomputes the
        /// enclosing coarse cell and coarse point from all fine points in that cell. Returns the
        /// fine polygon, or null on failure.
        /// </summary>
        public static IFeature ModOrtcaPolygonFeat(DataRow Fields, IFeatureClass FeatureClass, string SQLString)
        {

            IFeature pFeature = null;

            try
            {
                IFeature pFeat;
                IQueryFilter pQF = new QueryFilter();

                // SQLString is narrowed to the fine MASTER polygon.
                pQF.WhereClause = string.Format("{0} And {1} = 0 and {2}  = 'MASTER'", SQLString, "DegreeSpacing", "MapID");

                IFeatureCursor pCursor = FeatureClass.Update(pQF, false);
                pFeat = pCursor.NextFeature();
                Marshal.ReleaseComObject(pCursor);

                // The fine grid point is matched by the polygon's ortca_ident, DegreeSpacing 0 and
                // MapID MASTER.
                pQF.WhereClause = string.Format("{0} = '{1}' And {2} = 0 and {3} = 'MASTER'",
                                            "ortca_ident",
                                            pFeat.get_Value(pFeat.Fields.FindField("ortca_ident")).ToString().Replace("'", "''"),
                                            "DegreeSpacing",
                                            "MapID");

                IFeature pGridFeat;

                pCursor = modGlobalVars.g_ORTCAPoint.Update(pQF, false);
                pGridFeat = pCursor.NextFeature();
                Marshal.ReleaseComObject(pCursor);

                // The new alt must convert to an integer. A null column throws, and the handler
                // then returns null.
                int intNewAlt = Convert.ToInt32(Fields["alt"]);

                IArea pArea;
                IFeature pZPointFeature;
                IFeature pZFeature;
                IFeatureCursor pQPointUpdate = null;
                IFeature pZPointFeature2 = null;

                short ortca_ident_field_index;
                short degree_spacing_field_index;
                short intGridAlt;
                int intGridOrtcaIdent = 0;

                if (pFeat != null)
                {
                    int alt_field_index;
                    int point_alt_field_index;

                    pArea = pFeat.ShapeCopy as IArea;

                   alt_field_index = pFeat.Fields.FindField("alt");
                   point_alt_field_index = modGlobalVars.g_ORTCAPoint.Fields.FindField("alt");

                   // The new alt is written to both the fine polygon and its grid point, and the
                   // grid point's chars are rebuilt from it.
                   if (alt_field_index != -1)
                   {
                       //set new values on master orca and grid orca
                       pFeat.set_Value(alt_field_index, intNewAlt);
                       pGridFeat.set_Value(point_alt_field_index, intNewAlt);

                       pFeat.set_Value(pFeat.Fields.FindField("LastUpdate"), DateTime.Now.ToString());
                       pGridFeat.set_Value(pGridFeat.Fields.FindField("LastUpdate"), DateTime.Now.ToString());

                       SetOrtcaChars(pGridFeat);

                       pFeat.Store();
                       pGridFeat.Store();

                       CreateCartoFeatures(pGridFeat, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroModify, Fields, null);

                       if (alt_field_index != -1)
                       {
                           ISpatialFilter pSpatialFilter;
                           pSpatialFilter = new SpatialFilterClass();
                           pSpatialFilter.SearchOrder = esriSearchOrder.esriSearchOrderSpatial;
                           // The coarse cell that contains the fine polygon's centroid is located
                           // with an update cursor.
                           pSpatialFilter.Geometry = pArea.Centroid;
                           pSpatialFilter.GeometryField = "SHAPE";
                           pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelWithin;
                           pSpatialFilter.WhereClause = string.Format("{0} = 1 and {1} = 'MASTER'",
                                                                       "DegreeSpacing",
                                                                       "MapID");

                           //This is query for my centerpont
                           pQPointUpdate = FeatureClass.Update(pSpatialFilter, false);

                           pZFeature = pQPointUpdate.NextFeature();

                           // The point cursor searches the coarse cell for master points. Fine
                           // points, with DegreeSpacing 0, feed the highest-alt search, and the
                           // single coarse point is kept aside for the update.
                           if (pZFeature != null)
                           {
                               pSpatialFilter.Geometry = pZFeature.ShapeCopy;
                               pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelContains;
                               pSpatialFilter.WhereClause = string.Format("{0} = 'MASTER'", "MapID");
                               pQPointUpdate = modGlobalVars.g_ORTCAPoint.Update(pSpatialFilter, false);

                               pZPointFeature = pQPointUpdate.NextFeature();
                               // intGridAlt starts at -9999 and becomes the highest alt among the
                               // fine points in the cell, and intGridOrtcaIdent comes from the
                               // point holding it. For example, fine alts 2000, 3500 and 3000 give
                               // 3500. Values pass through Convert.ToInt16, so an alt above 32767
                               // throws and the handler reports it.
                               intGridAlt = -9999;
                               degree_spacing_field_index = Convert.ToInt16(modGlobalVars.g_ORTCAPoint.Fields.FindField("DegreeSpacing"));
                               ortca_ident_field_index = Convert.ToInt16(modGlobalVars.g_ORTCAPoint.Fields.FindField("ortca_ident"));

                               while (pZPointFeature != null)
                               {
                                   if (Convert.ToInt32(pZPointFeature.get_Value(degree_spacing_field_index)) == 0)
                                    {
                                        if (intGridAlt < Convert.ToInt16(pZPointFeature.get_Value(point_alt_field_index)))
                                        {
                                            intGridAlt = Convert.ToInt16(pZPointFeature.get_Value(point_alt_field_index));
                                            intGridOrtcaIdent = Convert.ToInt32(pZPointFeature.get_Value(ortca_ident_field_index));
                                        }
                                    }
                                    else
                                    {
                                        pZPointFeature2 = pZPointFeature;
                                    }

                                   // The coarse point held in pZPointFeature2 is not released;
                                   // every other row is released before the next read.
                                   if (pZPointFeature != pZPointFeature2)
                                       Marshal.ReleaseComObject(pZPointFeature);
                                   pZPointFeature = null;
                                   pZPointFeature = pQPointUpdate.NextFeature();
                               }
                               Marshal.ReleaseComObject(pQPointUpdate);
                               pQPointUpdate = null;

                               // The coarse point is updated only when its alt or ident differs
                               // from the recomputed pair, and its chart copies are then
                               // refreshed.
                               if (pZPointFeature2 != null && (Convert.ToInt16(pZPointFeature2.get_Value(point_alt_field_index)) != intGridAlt || Convert.ToInt16(pZPointFeature2.get_Value(ortca_ident_field_index)) != intGridOrtcaIdent))
                               {
                                   pZPointFeature2.set_Value(point_alt_field_index, intGridAlt);
                                   pZPointFeature2.set_Value(ortca_ident_field_index, intGridOrtcaIdent);

                                   SetOrtcaChars(pZPointFeature2);

                                   pZPointFeature2.set_Value(pZPointFeature2.Fields.FindField("LastUpdate"), DateTime.Now.ToString());
                                   pZPointFeature2.Store();

                                   CreateCartoFeatures(pZPointFeature2, modGlobalVars.g_DictAeroProducts, aeroTypeofChange.aeroModify, Fields, null);

                               }
                               // The coarse polygon follows: its alt is set to the recomputed
                               // value when it differs.
                               if (Convert.ToInt16(pZFeature.get_Value(alt_field_index)) != intGridAlt)
                               {
                                   pZFeature.set_Value(alt_field_index, intGridAlt);
                                   pZFeature.set_Value(pZFeature.Fields.FindField("LastUpdate"), DateTime.Now.ToString());
                                   pZFeature.Store();
                               }

                               //update the grid itself
                               ortca_ident_field_index = Convert.ToInt16(pZFeature.Fields.FindField("ortca_ident"));

                               // The coarse polygon's ortca_ident and client_key both take the
                               // recomputed ident when it differs; client_key receives the integer
                               // ident.
                               if (Convert.ToInt32(pZFeature.get_Value(ortca_ident_field_index)) != intGridOrtcaIdent)
                               {
                                   pZFeature.set_Value(ortca_ident_field_index, intGridOrtcaIdent);
                                   pZFeature.set_Value(pZFeature.Fields.FindField("client_key"), intGridOrtcaIdent);
                                   pZFeature.set_Value(pZFeature.Fields.FindField("lastupdate"), DateTime.Now.ToString());
                                   pZFeature.Store();
                               }
                           }

                       }
                   }
                }
                pFeature = pFeat;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Modifying Ortca Polygon Feature", MessageBoxButtons.OK);
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
                pFeature = null;
            }

            return pFeature;
        }
        #endregion

        #region SUA Functions
        /// <summary>
        /// This sub sets the symbol angle attribute used for symbolization
        /// </summary>
        /// <param name="pFClass"></param>
        /// <param name="pGeo"></param>
        /// <param name="MapId"></param>
        public static void CalcSUAAngle(IFeatureClass pFClass, IGeometry pGeo, string MapId)
        {
            // Features of the given MapID whose envelopes intersect pGeo get symbol_angle values
            // from a fixed rotation. The first gets 135, then 22, 157, 67, 112, 90, 180 and 45,
            // after which the rotation returns to 135. For example, four features get 135, 22, 157
            // and 67 in cursor order.
            try
            {
                ISpatialFilter pSearcho;
                IFeatureCursor pQuery;
                IFeature pFeature;
                IFeatureClassWrite pFeatureClassWrite = pFClass as IFeatureClassWrite;

                // A null or empty geometry ends the call with no change.
                if (pGeo == null || pGeo.IsEmpty)
                    return;

                ITopologicalOperator pTop = pGeo as ITopologicalOperator;
                // pGeo is simplified in place before it is used as the filter, so the caller's
                // geometry is altered too.
                pTop.Simplify();

                pSearcho = new SpatialFilterClass();
                pSearcho.Geometry = pGeo;
                pSearcho.WhereClause = string.Format("{0} = '{1}'", "MapID", MapId);
                // Only MapID and symbol_angle are fetched, and the recycling update cursor reuses
                // one feature object across rows.
                pSearcho.SubFields = string.Format("{0},{1}", "MapID", "symbol_angle");
                pSearcho.SpatialRel = esriSpatialRelEnum.esriSpatialRelEnvelopeIntersects;

                pQuery = pFClass.Update(pSearcho, true);
                pFeature = pQuery.NextFeature();

                short s = 135;

                while (pFeature != null)
                {
                    pFeature.set_Value(pFeature.Fields.FindField("symbol_angle"), s);

                    switch (s)
                    {
                        case 45:
                            {
                                s = 135;
                                break;
                            }
                        case 135:
                            {
                                s = 22;
                                break;
                            }
                        case 22:
                            {
                                s = 157;
                                break;
                            }
                        case 157:
                            {
                                s = 67;
                                break;
                            }
                        case 67:
                            {
                                s = 112;
                                break;
                            }
                        case 112:
                            {
                                s = 90;
                                break;
                            }
                        case 90:
                            {
                                s = 180;
                                break;
                            }
                        case 180:
                            {
                                s = 45;
                                break;
                            }
                    }

                    // Each feature is saved through IFeatureClassWrite.WriteFeature rather than
                    // Store.
                    pFeatureClassWrite.WriteFeature(pFeature);
                    Marshal.ReleaseComObject(pFeature);
                    pFeature = null;
                    pFeature = pQuery.NextFeature();
                }
                Marshal.ReleaseComObject(pQuery);
                pQuery = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            }

        }
        #endregion

        #region Helper Functions
        /// <summary>
        /// Creates the airspace and advisory features for an ATS route based on its width
        /// </summary>
        /// <param name="Feature"></param>
        /// <param name="ChartType"></param>
        /// <param name="IsChartFeature"></param>
        /// <returns></returns>
        public static bool CheckAirwayWidth(IFeature Feature, string ChartType, bool IsChartFeature = false)
        {
            // Nothing is created when width is 0 or less. CreateAirspaceGeometry returns a
            // dictionary of geometries. With 1 or 3 entries, the airspace polygon is applied to
            // the related airspace rows. With more than 1 entry, the route's subtype 7 and 8 rows
            // on the same map are deleted and one line is created for each polyline entry. So 3
            // entries do both, 2 only the lines, and 1 only the airspace.
            try
            {
                    Dictionary<int, IGeometry> pATSGeometryDict = new Dictionary<int, IGeometry>();

                    int intMapIDindex;
                    IGeometry2 pGeometry = null;
                    IFeatureClass pFeatureClass = Feature.Class as IFeatureClass;

                    intMapIDindex = Feature.Fields.FindField("MapID");

                    // width must convert to an integer. A null value throws, and the method
                    // returns false after showing a message box.
                    if (Convert.ToInt32(Feature.get_Value(Feature.Fields.FindField("width"))) > 0)
                    {
                        pATSGeometryDict = null;
                        modATSUtilities pModATSUtilities = new modATSUtilities();

                        pATSGeometryDict = pModATSUtilities.CreateAirspaceGeometry(Feature);
                        if (pATSGeometryDict == null)
                            return false;

                        if (pATSGeometryDict.Count == 1 || pATSGeometryDict.Count == 3)
                        {
                            IFeatureClass pFC = modGlobalVars.g_Airspace;

                            IQueryFilter pQF = new QueryFilterClass();
                            // Related airspace rows match the route's key in RelFeatKey and the
                            // route's MapID, so each map's copy of a route has its own airspace.
                            pQF.WhereClause = string.Format("{0} = '{1}' AND {2} = '{3}'", "RelFeatKey", Feature.get_Value(Feature.Fields.FindField("client_key")).ToString().Replace("'", "''"), "MAPID", Feature.get_Value(intMapIDindex).ToString().Replace("'", "''"));
                            IFeatureCursor pQuery = modGlobalVars.g_Airspace.Update(pQF, false);

                            IFeature pRelFeat = pQuery.NextFeature();

                            bool bMade = false;
                            // With no related row, one is created and filled once. The loop then
                            // ends because pRelFeat is set to null and bMade keeps the cursor from
                            // advancing.
                            if (pRelFeat == null)
                            {
                                pRelFeat = pFC.CreateFeature();
                                bMade = true;
                            }
                            //airspace range ring is key 2 of dictionary
                            if (pATSGeometryDict.ContainsKey(2))
                                pGeometry = pATSGeometryDict[2] as IGeometry2;

                            while (pRelFeat != null)
                            {

                                if (bMade)
                                {
                                    pRelFeat.set_Value(pRelFeat.Fields.FindField("MapID"), Feature.get_Value(intMapIDindex));
                                    pRelFeat.set_Value(pRelFeat.Fields.FindField("RelFeatKey"), Feature.get_Value(Feature.Fields.FindField("client_key")));
                                    pRelFeat.set_Value(pRelFeat.Fields.FindField("ShowIt"), 1);

                                    //new routes are subtype controlled airspace
                                    pRelFeat.set_Value(pRelFeat.Fields.FindField("fc_subtype"), aeroAirspaceSubtype.Controlled);
                                }
                                // ChartType receives whatever text the caller passes; the callers
                                // in this class pass the route's flt_level text.
                                pRelFeat.set_Value(pRelFeat.Fields.FindField("ChartType"), ChartType);
                                pRelFeat.set_Value(pRelFeat.Fields.FindField("LastUpdate"), DateTime.Now.ToString());

                                // The shape is replaced only with a polygon from key 2. When key 2
                                // is absent, an existing row keeps its old shape and a new row
                                // gets none.
                                if (pGeometry != null && pGeometry.GeometryType == esriGeometryType.esriGeometryPolygon)
                                    pRelFeat.Shape = pGeometry;

                                pRelFeat.Store();

                                Marshal.ReleaseComObject(pRelFeat);
                                pRelFeat = null;

                                if (bMade == false)
                                {
                                    pRelFeat = pQuery.NextFeature();
                                }
                            }
                            Marshal.ReleaseComObject(pQuery);
                            pQuery = null;
                        }
                        if (pATSGeometryDict.Count > 1)
                        {

                            IQueryFilter pQF = new QueryFilter();
                            pQF.SubFields = string.Format("{0},{1}", "client_key", "fc_subtype");
                            // Only client_key and fc_subtype are fetched for the rows about to be
                            // deleted.
                            pQF.WhereClause = string.Format("{0} = '{1}' AND {2} = '{3}' AND ({4} = {5} OR {4} = {6})", "MapID", Feature.get_Value(Feature.Fields.FindField("MapID")).ToString().Replace("'", "''"),
                              "client_key", Feature.get_Value(Feature.Fields.FindField("client_key")).ToString().Replace("'", "''"), "fc_subtype",
                              8, 7);

                            IFeatureCursor pQuery = pFeatureClass.Update(pQF, false);

                            //delete all child features associated with this parent
                            IFeature pFeature = pQuery.NextFeature();
                            while (pFeature != null)
                            {
                                pQuery.DeleteFeature();
                                Marshal.ReleaseComObject(pFeature);
                                pFeature = null;
                                pFeature = pQuery.NextFeature();
                            }

                            Marshal.ReleaseComObject(pQuery);
                            pQuery = null;

                            foreach (KeyValuePair<int, IGeometry> keyValuePair in pATSGeometryDict)
                            {
                                pGeometry = keyValuePair.Value as IGeometry2;

                                // Entries that are not polylines, such as the key 2 polygon, are
                                // skipped here.
                                if (pGeometry.GeometryType == esriGeometryType.esriGeometryPolyline)
                                {
                                    pFeature = pFeatureClass.CreateFeature();

                                    //we've dealt with all the geometric situations now we insert the attributes
                                    pFeature.Shape = pGeometry;
                                    // freq_class A gives VHF_Advisory, and B gives LF_Advisory.
                                    // Anything else, including a value that is not a string, gives
                                    // VHF_Advisory.
                                    short iFreqClassIndex = Convert.ToInt16(Feature.Fields.FindField("freq_class"));

                                    int iFcSubTypeIndex = pFeature.Fields.FindField("fc_subtype");

                                    pFeature.set_Value(pFeature.Fields.FindField("client_key"), Feature.get_Value(Feature.Fields.FindField("client_key")));
                                    // intMapIDindex was read from Feature, and it fits pFeature
                                    // because the new row is created in Feature's own class.
                                    pFeature.set_Value(intMapIDindex, Feature.get_Value(intMapIDindex));
                                    pFeature.set_Value(pFeature.Fields.FindField("flt_level"), Feature.get_Value(Feature.Fields.FindField("flt_level")));

                                    if (Feature.get_Value(iFreqClassIndex) as string == "A")
                                    {
                                        pFeature.set_Value(iFcSubTypeIndex, aeroATSRouteSubtype.VHF_Advisory);
                                    }
                                    else if (Feature.get_Value(iFreqClassIndex) as string == "B")
                                    {
                                        pFeature.set_Value(iFcSubTypeIndex, aeroATSRouteSubtype.LF_Advisory);
                                    }
                                    else
                                    {
                                        pFeature.set_Value(iFcSubTypeIndex, aeroATSRouteSubtype.VHF_Advisory);
                                    }

                                    // Each new line gets ShowIt 1, the current time, AbbrIt 0 and
                                    // the current cycle date, and copies client_key, MapID and
                                    // flt_level from the route.
                                    pFeature.set_Value(pFeature.Fields.FindField("ShowIt"), 1);
                                    pFeature.set_Value(pFeature.Fields.FindField("LastUpdate"), DateTime.Now.ToString());
                                    pFeature.set_Value(pFeature.Fields.FindField("AbbrIt"), 0);
                                    pFeature.set_Value(pFeature.Fields.FindField("LastCycleUpdate"), modGlobalVars.g_CycleDate);
                                    pFeature.Store();

                                    pGeometry = null;
                                }
                            }
                        }
                    }
                    return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Check Airway width", MessageBoxButtons.OK);
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
                return false;
            }
        }

        /// <summary>
        /// Sets the ortca character fields from the alt value
        /// </summary>
        /// <param name="Feature"></param>
        /// <returns></returns>
        public static bool SetOrtcaChars(IFeature Feature)
        {
            // Splits the text of the alt value into char1, char2 and char3 according to its
            // length. If alt or any char field is missing, the feature is left unchanged and the
            // method still returns true. Five digits give the first three digits; four give 0 and
            // the first two; three give 0, 0 and the first; any other length, including the empty
            // text of a null alt, gives 0, 0, 0. For example, 12300 gives 1, 2, 3; 2500 gives 0,
            // 2, 5; and 900 gives 0, 0, 9.
            try
            {
                short iFieldIndexOriginal;
                short iFieldIndex;

                string alt1, alt2, alt3;
                string sTmpStr;

                iFieldIndexOriginal = Convert.ToInt16(Feature.Fields.FindField("alt"));
                //handle the chars
                iFieldIndex = Convert.ToInt16(Feature.Fields.FindField("char1"));

                short s = Convert.ToInt16(Feature.Fields.FindField("char2"));
                short sr = Convert.ToInt16(Feature.Fields.FindField("char3"));
                if ((iFieldIndexOriginal != -1) && (iFieldIndex != -1) && (s != -1) && (sr != -1))
                {
                    sTmpStr = Feature.get_Value(iFieldIndexOriginal).ToString();

                    short sTmpStrNo = Convert.ToInt16(sTmpStr.Length);
                    switch (sTmpStrNo)
                    {
                        case 5:
                            {
                                alt1 = Left(sTmpStr, 1);
                                alt2 = Right(Left(sTmpStr, 2), 1);
                                alt3 = Right(Left(sTmpStr, 3), 1);
                                break;
                            }
                        case 4:
                            {
                                alt1 = "0";
                                alt2 = Left(sTmpStr, 1);
                                alt3 = Right(Left(sTmpStr, 2), 1);
                                break;
                            }
                        case 3:
                            {
                                alt1 = "0";
                                alt2 = "0";
                                alt3 = Left(sTmpStr, 1);
                                break;
                            }
                        default:
                            {
                                alt1 = "0";
                                alt2 = "0";
                                alt3 = "0";
                                break;
                            }
                    }

                    // The char fields are set but not stored; callers store the feature.
                    Feature.set_Value(iFieldIndex, alt1);
                    Feature.set_Value(s, alt2);
                    Feature.set_Value(sr, alt3);
                }
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
                return false;
            }
        }

        public static void HandleWpts(IFeature Feature, int id, string Change)
        {
            try
            {
                IFeatureClass pNavFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(modGlobalVars.g_pEnrouteFWS as IWorkspace, "NAVAIDS");
                IFeatureClass pFFR = GeodatabaseUtilities.Workspace_OpenFeatureClass(modGlobalVars.g_pEnrouteFWS as IWorkspace, "FacilityFormingRadials");

                if(Feature.Fields.FindField("secondary_nav_ident")>=0)
                {
                    string strSecondaryNavDist ,strSecondaryNavBearing;

                    short secondary_nav_distance = Convert.ToInt16(Feature.Fields.FindField("secondary_nav_distance"));
                    if (secondary_nav_distance != -1)
                    {
                        if(!Utilities.GetValueIsNull(Feature.get_Value(secondary_nav_distance)))
                        {
                            strSecondaryNavDist = Feature.get_Value(secondary_nav_distance).ToString();
                        }
                        else
                        {
                            strSecondaryNavDist = string.Empty;
                        }
                    }

                    short secondary_nav_bearing = Convert.ToInt16(Feature.Fields.FindField("secondary_nav_bearing"));
                    if(secondary_nav_bearing != -1)
                    {
                        if (Utilities.GetValueIsNull(Feature.get_Value(secondary_nav_bearing)))
                        {
                            strSecondaryNavBearing = string.Empty;
                        }
                        else
                        {
                            strSecondaryNavBearing = Feature.get_Value(secondary_nav_bearing).ToString();
                        }
                    }
                    bool bChange;
                    if(Change == "A")
                    {
                        bChange = false;
                    }
                    else
                    {
                        bChange = true;
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            }
        }

        /// <summary>
        /// Check if the NAVAID for the passed in waypoint needs to exist
        /// </summary>
        /// <param name="WptFields"></param>
        /// <returns></returns>
        public static bool CheckNavCoFlag(DataRow WptFields)
        {

            //This function assumes that the Master feature will exist for the Vor or Ndb
            try
            {

                // When the waypoint row names a NavFlagKey that is not null, empty or UNK, every
                // navaid row in g_NavTable with that client_key gets wpt_nav_flg 1 and rose_status
                // 2 through an update cursor. The method returns true whether or not any row
                // matched, unless an exception occurs.
                short iFlagIndex1, iFlagIndex2;

                IRow pRow;
                ICursor pCursor=null;
                  //  Check to see if there is a Nav Device Feature to be updated..
                  if(Utilities.GetValueIsNull(WptFields["NavFlagKey"]) == false)
                    if(WptFields["NavFlagKey"].ToString().ToUpper() != "UNK" && !string.IsNullOrEmpty(WptFields["NavFlagKey"].ToString().ToUpper()))
                    {
                        IQueryFilter2 pQF = new QueryFilterClass();
                        pQF.SubFields = string.Format("{0},{1},{2}", "wpt_nav_flg", "rose_status", "client_key");
                        pQF.WhereClause = string.Format("{0} = '{1}'", "client_key", WptFields["NavFlagKey"].ToString().Replace("'", "''"));

                        iFlagIndex1 = Convert.ToInt16(modGlobalVars.g_NavTable.Fields.FindField("wpt_nav_flg"));
                        iFlagIndex2 = Convert.ToInt16(modGlobalVars.g_NavTable.Fields.FindField("rose_status"));

                        if ((iFlagIndex1 != -1) && (iFlagIndex2 != -1))
                        {
                            pCursor = modGlobalVars.g_NavTable.Update(pQF, false);
                            pRow = pCursor.NextRow();

                            while (pRow != null)
                            {
                                pRow.set_Value(iFlagIndex1, 1);

                                pRow.set_Value(iFlagIndex2, 2);
                                pCursor.UpdateRow(pRow);

                                Marshal.ReleaseComObject(pRow);
                                pRow = null;
                                pRow = pCursor.NextRow();
                            }
                        }
                        Marshal.ReleaseComObject(pCursor);
                        pCursor = null;
                    }
                    return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Check NavCoFlag", MessageBoxButtons.OK);
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
                return false;
            }
        }

        /// <summary>
        /// Keeps only digit characters, dropping dots and signs, and converts the result to an int.
        /// FL350 gives 350, -12 gives 12, and text with no digits gives 0. A run of digits too long
        /// for an int throws in Convert.ToInt32 and ends in a message box and 0.
        /// </summary>
        public static int RemoveNonNumeric(string strConv_Renamed)
        {
            try
            {
            string sTmpStr;

            sTmpStr = RemoveAlphabeticChars(strConv_Renamed, false);
            double d;
            bool num= double.TryParse(sTmpStr, out d);
            if(num ==true)
                return Convert.ToInt32(sTmpStr);
            else
                  return 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Remove Non Numeric Method", MessageBoxButtons.OK);
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
                return 0;
            }
        }

        /// <summary>
        /// Keeps digits and dots; for example, 12.5NM gives 12.5.
        /// </summary>
        public static string RemoveAlphabeticChars(string strConv_Renamed)
        {

            try
            { return RemoveAlphabeticChars(strConv_Renamed, true); }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
                return "";
            }
        }

        /// <summary>
        /// Walks the string and keeps each character that double.TryParse accepts on its own, which
        /// holds for digits. Dots are kept as well when blnLeaveDot is true. A null input throws,
        /// and the method returns an empty string.
        /// </summary>
        public static string RemoveAlphabeticChars(string strConv_Renamed, bool blnLeaveDot)
        {
            try
            {
                string sTmpStr = string.Empty;
                int r;
                double d;

                for (r = 0; r <= strConv_Renamed.Length - 1; r++)
                {
                    bool num = double.TryParse(strConv_Renamed[r].ToString(), out d);
                    if (num == true)
                        sTmpStr = sTmpStr + strConv_Renamed[r].ToString();

                    if (blnLeaveDot)
                    {
                        if (strConv_Renamed[r].ToString().Equals("."))
                        {
                            sTmpStr = sTmpStr + strConv_Renamed[r].ToString();
                        }
                    }
                }
                return sTmpStr;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
                return "";
            }
        }

        #endregion

        #region Atts for Carto
        /// <summary>
        /// Creates, updates or removes the chart copies of a master feature for every chart it falls on.
        /// </summary>
        /// <returns></returns>
        public static bool CreateCartoFeatures(IFeature pMasterFeature, Dictionary<string, Dictionary<int, IPCatInstance>> ProductsDictionary,
                                                aeroTypeofChange ChangeType, DataRow Flds  , ISelectionSet pSelectionSet = null)
        {
            //This checks to see if a feature intersects a chart partition.  If it does, a record is created
            //with the pertinent chart and feature attributes

            string strClientKey = string.Empty;
            IFeatureClass pFC;
            IDataset pDataset;
            IQueryFilter2 pQF;
            IFeatureCursor pCOFeatCursor=null;
            IFeature pCOFeat;
            string sTmpStr;
            Dictionary<int, IPCatInstance> pPCatInstances;
            IPCatInstance pPCatInstance;
            IRelationalOperator pRelOpTmp;
            Dictionary<string, int> pDictMapIDs;

            try
            {
                // The master's geometry passes through UpdateDatelineGeometry before any chart
                // test.
                modGlobalVars.g_Debugger.AddIndent();
                DatabaseLoadingUtils.UpdateDatelineGeometry(pMasterFeature);

                pFC = (IFeatureClass)pMasterFeature.Class;
                pDataset = (IDataset)pFC;

                short iDegSp = 0;
                // Without a selection set from the caller, one is built covering the master and
                // its existing chart copies, using the keys chosen below.
                if(pSelectionSet == null)
                {
                    bool boolOrtcaException = false;
                    // ORTCA points select on ortca_ident and DegreeSpacing. A coarse point, with
                    // DegreeSpacing 1, selects its copies on MasterOID instead.
                    if ((WorkspaceUtilities.GetDatasetLessUser(pDataset).ToUpper() == ("ORTCAPoint").ToUpper()) && (pMasterFeature.Fields.FindField("DegreeSpacing") != -1))
                    {
                        if (Convert.ToInt32(pMasterFeature.get_Value(pMasterFeature.Fields.FindField("DegreeSpacing"))) == 1)
                            boolOrtcaException = true;
                    }

                    IQueryFilter pSelectQF = new QueryFilterClass();

                    if (boolOrtcaException)
                        pSelectQF.WhereClause = string.Concat("MasterOID = ", pMasterFeature.OID.ToString());
                    else
                    {
                        if (pMasterFeature.Fields.FindField("client_key") != -1)
                            strClientKey = pMasterFeature.get_Value(pMasterFeature.Fields.FindField("client_key")).ToString();

                        if (WorkspaceUtilities.GetDatasetLessUser(pDataset).ToUpper() == ("ORTCAPoint").ToUpper())
                        {
                            if (pMasterFeature.Fields.FindField("ortca_ident") != -1)
                                strClientKey = pMasterFeature.get_Value(pMasterFeature.Fields.FindField("ortca_ident")).ToString();

                            iDegSp = -1;
                            if (pMasterFeature.Fields.FindField("DegreeSpacing") != -1)
                                iDegSp = Convert.ToInt16(pMasterFeature.get_Value(pMasterFeature.Fields.FindField("DegreeSpacing")));
                        }

                        // client_key is the default filter, and ORTCA points replace it. For
                        // example, ortca_ident 17 with DegreeSpacing 0 gives ortca_ident = '17'
                        // and DegreeSpacing = 0, and a missing DegreeSpacing field leaves -1 in
                        // the clause.
                        pSelectQF.WhereClause = string.Concat("client_key = '", strClientKey.Replace("'", "''"), "'");

                        if (WorkspaceUtilities.GetDatasetLessUser(pDataset).ToUpper() == ("ORTCAPoint").ToUpper())
                            pSelectQF.WhereClause = string.Concat("ortca_ident = '", strClientKey.Replace("'", "''"), "' and DegreeSpacing = ", iDegSp.ToString());

                    }

                    pSelectionSet = pFC.Select(pSelectQF, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, null);
                }

                // The shared product dictionary is created if needed, cleared on every call, and
                // refilled under AACDTD, AP1B and ENROUTE with the charts this master touches.
                // Anything else holding the dictionary sees only the charts of the last master
                // processed.
                if (modGlobalVars.g_DictAeroProducts == null)
                    modGlobalVars.g_DictAeroProducts = new Dictionary<string, Dictionary<int, IPCatInstance>>();
                modGlobalVars.g_DictAeroProducts.Clear();

                Dictionary<int, IPCatInstance> pPCatInstancesAACDTD;
                // Each lookup keeps only the product's chart partitions that are not disjoint from
                // the master's shape, and caches their geometry.
                SetChartDictionaryForMasterFeature(pMasterFeature, out pPCatInstancesAACDTD, modGlobalVars.g_pPCatInstancesAACDTD);

                Dictionary<int, IPCatInstance> pPCatInstancesAP1B;
                SetChartDictionaryForMasterFeature(pMasterFeature, out pPCatInstancesAP1B, modGlobalVars.g_pPCatInstancesAP1B);

                Dictionary<int, IPCatInstance> pPCatInstancesEnroute;
                SetChartDictionaryForMasterFeature(pMasterFeature, out pPCatInstancesEnroute, modGlobalVars.g_pPCatInstancesEnroute);

                modGlobalVars.g_DictAeroProducts.Add("AACDTD", pPCatInstancesAACDTD);
                modGlobalVars.g_DictAeroProducts.Add("AP1B", pPCatInstancesAP1B);
                modGlobalVars.g_DictAeroProducts.Add("ENROUTE", pPCatInstancesEnroute);

                pQF = new QueryFilterClass();

                foreach(Dictionary<int,IPCatInstance> pPCatInstanceDict in modGlobalVars.g_DictAeroProducts.Values)
                {
                    pPCatInstances = pPCatInstanceDict;

                    foreach(IPCatInstance pI in pPCatInstances.Values)
                    {
                        pPCatInstance = pI;

                        // The geometry is in the cache because GetMapFeatures added it for each
                        // chart it returned. It is projected in place to the master's spatial
                        // reference.
                        IGeometry pInputGeometry = modGlobalVars.g_pPCatInstanceGeometryDictionary[pPCatInstance];
                        pInputGeometry.Project(pMasterFeature.Shape.SpatialReference);
                        pRelOpTmp = (IRelationalOperator)pInputGeometry;
                        sTmpStr = pPCatInstance.PCatID.Path;
                        // The progress message names each chart path as it is processed.
                        modGlobalVars.g_pStepProg.Message = "Creating/Updating Carto Features for: " + sTmpStr;

                        // A test per geometry type picks the charts that get a copy: points must
                        // be contained or touching, polygons must not be disjoint, and lines must
                        // cross the partition or be contained by it.
                        if (pMasterFeature.Shape.GeometryType == esriGeometryType.esriGeometryPoint)
                        {
                            if (pRelOpTmp.Contains(pMasterFeature.Shape) || pRelOpTmp.Touches(pMasterFeature.Shape))
                                CreateMapFeature(pMasterFeature, pPCatInstance, ChangeType, Flds, pSelectionSet as ISelectionSet2);
                        }
                        else if (pMasterFeature.Shape.GeometryType == esriGeometryType.esriGeometryPolygon)
                        {
                            if (pRelOpTmp.Disjoint(pMasterFeature.Shape) == false)
                                CreateMapFeature(pMasterFeature, pPCatInstance, ChangeType, Flds, pSelectionSet as ISelectionSet2);
                        }
                        else if (pMasterFeature.Shape.GeometryType == esriGeometryType.esriGeometryPolyline)
                        {
                            if (pRelOpTmp.Crosses(pMasterFeature.Shape) || pRelOpTmp.Contains(pMasterFeature.Shape))
                                CreateMapFeature(pMasterFeature, pPCatInstance, ChangeType, Flds, pSelectionSet as ISelectionSet2);
                        }
                    }
                }

                //go through all MapIDs and delete the strays
                if (pSelectionSet != null)
                {
                    // The stray pass reads every row in the selection set, the master and its
                    // copies alike.
                    ICursor pCursor = (ICursor)pCOFeatCursor;
                    pSelectionSet.Search(null, false, out pCursor);
                    pCOFeatCursor = (IFeatureCursor)pCursor;

                    pCOFeat = pCOFeatCursor.NextFeature();

                    // pDictMapIDs holds MASTER plus the path of every chart in the rebuilt
                    // dictionary, whether or not that chart passed the test above. A path listed
                    // twice makes Add throw, and the method returns false through the catch.
                    pDictMapIDs = new Dictionary<string, int>();
                    pDictMapIDs.Add("MASTER", 1);

                    int iMAPID_FIELD = pSelectionSet.Target.FindField("MAPID");
                    // With no MAPID field, only MASTER is listed and the read below fails for
                    // every row, so nothing is deleted.
                    if (iMAPID_FIELD != -1)
                    {
                        foreach (Dictionary<int,IPCatInstance> pPCatInstanceDict in modGlobalVars.g_DictAeroProducts.Values)
                        {
                            pPCatInstances = pPCatInstanceDict;

                            foreach(var i in pPCatInstances.Values)
                            {
                                pPCatInstance =i;
                                sTmpStr = pPCatInstance.PCatID.Path;
                                pDictMapIDs.Add(sTmpStr, 1);
                            }
                        }
                    }

                    while(pCOFeat != null)
                    {
                        // A row whose MAPID cannot be read is skipped.
                        try
                        {
                            sTmpStr = pCOFeat.get_Value(iMAPID_FIELD).ToString();
                        }
                        catch
                        {
                            pCOFeat = pCOFeatCursor.NextFeature();
                            continue;
                        }

                        //if the mapid doesnt exist in the chartsubset - this is only testing charts within the same product that
                        //this input chart exists in
                        int pathExists;
                        // A copy whose map is not in the list is deleted when that map is one of
                        // the maintained chart instances, or on any map when the change is a
                        // delete. For example, with copies on MASTER, chart P and chart Q and a
                        // list holding MASTER and P, the copy on Q goes if Q is maintained.
                        if (!pDictMapIDs.TryGetValue(sTmpStr, out pathExists))
                        {
                            //check to see if the mapid exists in the list of all available chart MapID values - if it does exist
                            //delete the feature
                            if (modGlobalVars.g_pPCatMaintainedInstances.TryGetValue(sTmpStr, out pathExists) || ChangeType == aeroTypeofChange.aeroDelete)
                            {
                                // Dataset names are compared exactly here, case included, unlike
                                // the upper-cased tests elsewhere.
                                string strDatasetName = WorkspaceUtilities.GetDatasetLessUser((IDataset)pCOFeat.Class);
                                if (strDatasetName != null)
                                {
                                    IQueryFilter pAirspaceQF;
                                    IFeatureCursor pAirspaceCursor;
                                    //Handle detachment of relationship of airspace with delete flag.
                                    switch (strDatasetName)
                                    {
                                        case "ATSRoutes":
                                            // Routes other than subtype 7 and 8, and boundaries,
                                            // also drop the airspace rows tied to the copy by
                                            // RelFeatKey and the same MAPID. Each of those is
                                            // logged through DeleteMapFeature before its deletion.
                                            if ((int)pCOFeat.get_Value(pCOFeat.Fields.FindField("FC_SUBTYPE")) == 7
                                                                               || (int)pCOFeat.get_Value(pCOFeat.Fields.FindField("FC_SUBTYPE")) == 8)
                                            {
                                                //don't check the airspace
                                            }
                                            else
                                            {
                                                //match up airspace feature
                                                pAirspaceQF = new QueryFilterClass();
                                                pAirspaceQF.WhereClause = String.Concat("RelFeatKey = '", Convert.ToString(pCOFeat.get_Value(pCOFeat.Fields.FindField("client_key"))).Replace("'", "''"),
                                                                                            "' AND MAPID = '", Convert.ToString(pCOFeat.get_Value(pCOFeat.Fields.FindField("MAPID"))).Replace("'", "''"), "'");

                                                pAirspaceCursor = modGlobalVars.g_Airspace.Update(pAirspaceQF, false);
                                                IFeature pAirFeat = pAirspaceCursor.NextFeature();
                                                while (pAirFeat != null)
                                                {
                                                    DeleteMapFeature(pAirFeat);
                                                    pAirspaceCursor.DeleteFeature();

                                                    Marshal.ReleaseComObject(pAirFeat);
                                                    pAirFeat = null;
                                                    pAirFeat = pAirspaceCursor.NextFeature();
                                                }
                                                Marshal.ReleaseComObject(pAirspaceCursor);
                                                pAirspaceQF = null;
                                                pAirspaceCursor = null;
                                            }
                                            break;
                                        case "AirBoundaryArea":
                                            //match up airspace feature
                                            pAirspaceQF = new QueryFilterClass();
                                            pAirspaceQF.WhereClause = String.Concat("RelFeatKey = '", Convert.ToString(pCOFeat.get_Value(pCOFeat.Fields.FindField("client_key"))).Replace("'", "''"),
                                                                                            "' AND MAPID = '", Convert.ToString(pCOFeat.get_Value(pCOFeat.Fields.FindField("MAPID"))).Replace("'", "''"), "'");

                                            pAirspaceCursor = modGlobalVars.g_Airspace.Update(pAirspaceQF, false);

                                            IFeature pAirFeat2 = pAirspaceCursor.NextFeature();
                                            while (pAirFeat2 != null)
                                            {
                                                DeleteMapFeature(pAirFeat2);

                                                pAirspaceCursor.DeleteFeature();

                                                Marshal.ReleaseComObject(pAirFeat2);
                                                pAirFeat2 = null;
                                                pAirFeat2 = pAirspaceCursor.NextFeature();
                                            }
                                            Marshal.ReleaseComObject(pAirspaceCursor);
                                            pAirspaceQF = null;
                                            pAirspaceCursor = null;
                                            break;
                                    }
                                }

                                // The copy is logged first and then deleted directly, not through
                                // the search cursor.
                                DeleteMapFeature(pCOFeat);
                                pCOFeat.Delete();
                                modGlobalVars.g_Debugger.PrintDebug("Deleting obsolete feature on " + sTmpStr + " with OID: " + pCOFeat.OID.ToString());
                            }
                        }
                        Marshal.ReleaseComObject(pCOFeat);
                        pCOFeat = null;
                        pCOFeat = pCOFeatCursor.NextFeature();
                    }

                    Marshal.ReleaseComObject(pCOFeatCursor);
                    pCOFeatCursor = null;
                }
                return true;
            }

            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
                return false;
            }
            finally
            {
                // References are cleared, and the debug indent added at the start is removed on
                // every exit.
                pFC = null;
                pDataset = null;
                pQF = null;
                pCOFeatCursor=null;
                pCOFeat=null;
                pPCatInstances = null;
                pPCatInstance = null;
                pRelOpTmp = null;
                pDictMapIDs = null;
                modGlobalVars.g_Debugger.RemoveIndent();
            }


        }

		/// <summary>
		/// Records a delete for the feature in the reviewer table unless special_exclusion is 1. It
		/// deletes nothing itself, and it logs regardless of g_bWrite2Reviewer.
		/// </summary>
		public static bool DeleteMapFeature(IFeature pDeleteFeature)
		{
			try
            {
			string strClientKey = string.Empty;
			string strTmpStr = string.Empty;
			int iClientKeyIndex = pDeleteFeature.Fields.FindField("client_key");
			if (iClientKeyIndex != -1)
			{
				if (Utilities.GetValueIsNull(pDeleteFeature.get_Value(iClientKeyIndex)) == false)
					strClientKey = pDeleteFeature.get_Value(iClientKeyIndex).ToString();
				else
					strClientKey = "";
			}
			else
            {
				strClientKey = "";
            }

			strTmpStr = ReviewerUtils.GetRevStat("D", strClientKey ,pDeleteFeature, null, null);

            IGeometry ipShape = pDeleteFeature.ShapeCopy;
            // special_exclusion is unboxed as an int. A null or differently typed value throws,
            // and the method returns false without logging.
            if ((int)pDeleteFeature.get_Value(pDeleteFeature.Fields.FindField("special_exclusion")) != 1)
            {
                ModReviewerTools.Write2ReviewerTbl(pDeleteFeature, strTmpStr, ipShape, (IFeatureClass)pDeleteFeature.Class, "D");
            }
            }
            catch (Exception ex)
            {
				ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
                return false;
			}
			return true;
		}

        /// <summary>
        /// Keeps one chart's copy of a master in step for an add, modify or delete. Nothing happens
        /// unless g_CartoCreateTbl has a row for this map path and the master's class name. The
        /// existing copy on the map comes from the selection set, filtered by MAPID through an
        /// update cursor.
        /// </summary>
        public static bool CreateMapFeature(IFeature pMasterFeature, IPCatInstance pPCatInstance, aeroTypeofChange ChangeType, DataRow Flds,  ISelectionSet2 pSelectionSet = null)
        {
            IGeometry pPreChangeGeometry=null;
            try
            {
                modGlobalVars.g_Debugger.AddIndent();
                bool boolDoesFeatBelongOnChart = false;
                bool boolFeatDeleted = false;
                string sMapIDValue;
                int iCOID;

                IFeatureClass pFC = (IFeatureClass)pMasterFeature.Class;
                IFeatureClassWrite pFeatWrite = pFC as IFeatureClassWrite;
                IDataset pOrigDataset = (IDataset)pFC;

                IRow pRow;
                ICursor pCursor;
                IQueryFilter2 pQF;
                string strTmpStr;
                string strClientKey = string.Empty;
                Dictionary<string, object> aRevFieldsAndValues = new Dictionary<string, object>();

                // The chart's path is the MAPID value stored on copies, and its class name is
                // passed to AttributeChartFeature2.
                sMapIDValue = pPCatInstance.PCatID.Path;
                string sClassName = pPCatInstance.PCatID.ClassName.ToUpper();

                pQF = new QueryFilterClass();

                // Row in the carto creation table that enables this class on this chart.
                pQF.WhereClause = string.Concat("MAPID = '", sMapIDValue, "' AND FeatureClassName = '", WorkspaceUtilities.GetDatasetLessUser(pOrigDataset), "'");

                IFeature pFeat = null;
                string sChartType;
                sChartType = PCatUtilities.GetChartType(pPCatInstance);
                // The master's OID is passed to AttributeChartFeature2 for each copy.
                iCOID = pMasterFeature.OID;

                int iClientKeyIndex = pMasterFeature.Fields.FindField("client_key");
                if (iClientKeyIndex != -1)
                {
                    if (Utilities.GetValueIsNull(pMasterFeature.get_Value(iClientKeyIndex)) == false)
                        strClientKey = pMasterFeature.get_Value(iClientKeyIndex).ToString();
                    else
                        strClientKey = "";
                }
                else
                    strClientKey = "";

                IFeatureCursor pCOFeatCursor = null;

                string strOrigName;

                // The first copy with this MAPID, if any, is the one that is modified or reused.
                if (pSelectionSet != null)
                {
                    IQueryFilter2 pMapQF = new QueryFilterClass();
                    pMapQF.WhereClause = "MAPID= '" + sMapIDValue + "'";
                    ICursor tmpcursor = (ICursor)pCOFeatCursor;
                    pSelectionSet.Update(pMapQF, false, out tmpcursor);
                    pCOFeatCursor = (IFeatureCursor)tmpcursor;
                    pFeat = pCOFeatCursor.NextFeature();
                }

                pCursor = modGlobalVars.g_CartoCreateTbl.Search(pQF, false);
                pRow = pCursor.NextRow();
                Marshal.ReleaseComObject(pCursor);

                if (pRow != null)
                {
                // Add: the copy is created, or the existing one reused, only when
                // DoesFeatureBelongOnChart agrees. It takes the master's shape and chart
                // attributes and is logged unless special_exclusion is 1.
                if (ChangeType == aeroTypeofChange.aeroAdd)
                {
                    boolDoesFeatBelongOnChart = DatabaseLoadingUtils.DoesFeatureBelongOnChart(pMasterFeature, pPCatInstance);
                    if (boolDoesFeatBelongOnChart == true)
                    {
                        modGlobalVars.g_Debugger.AddIndent();
                        modGlobalVars.g_Debugger.PrintDebug("Adding carto feature: "+sMapIDValue);
                        modGlobalVars.g_Debugger.RemoveIndent();

                        if (pFeat == null)
                        {
                            pFeat = pFC.CreateFeature();
                        }
                        pFeat.Shape = pMasterFeature.Shape;

                        DatabaseLoadingUtils.AttributeChartFeature2(pFeat, Flds, sMapIDValue, sChartType, iCOID, sClassName, true, pMasterFeature);

                        // Copies are saved with WriteFeature rather than Store.
                        pFeatWrite.WriteFeature(pFeat);

                        if (modGlobalVars.g_bWrite2Reviewer){
                            string sTmpStr = ReviewerUtils.GetRevStat("A", strClientKey, pFeat, null, null);
                            if ((int)pFeat.get_Value(pFeat.Fields.FindField("special_exclusion")) != 1)
                                ModReviewerTools.Write2ReviewerTbl(pFeat, sTmpStr, null, (IFeatureClass)pFeat.Class, "A");
                        }
                    }
                }
                else
                {
                    modGlobalVars.g_Debugger.AddIndent();
                    // Modify and delete need both the selection set and the input row; without
                    // either, the call returns false.
                    if (pSelectionSet == null || Flds == null)
                    {
                        modGlobalVars.g_Debugger.RemoveIndent();
                        modGlobalVars.g_Debugger.RemoveIndent();
                        return false;
                    }

                    // Modify with an existing copy: when the master still belongs on the chart,
                    // the copy is moved or reshaped and re-attributed. Otherwise it is logged as
                    // deleted and removed, and the selection set is refreshed.
                    if (pFeat != null && ChangeType == aeroTypeofChange.aeroModify)
                    {
                        modGlobalVars.g_Debugger.PrintDebug("Modifying/Deleting carto feature: "+sMapIDValue);
                        modGlobalVars.g_Debugger.AddIndent();
                        modGlobalVars.g_Debugger.PrintDebug("Found feature. Modifying...");
                        modGlobalVars.g_Debugger.RemoveIndent();
                        if (modGlobalVars.g_bWrite2Reviewer)
                        {
                            //To combat "stale object" error.
                            if (pFeat.Shape.GeometryType == esriGeometryType.esriGeometryPoint)
                                modReviewerTools.SetRevFeatInfo(pFeat, out aRevFieldsAndValues, out pPreChangeGeometry);
                            else
                                modReviewerTools.SetRevFeatInfo(pFeat, out aRevFieldsAndValues, out pPreChangeGeometry);
                        }
                        strOrigName = WorkspaceUtilities.GetDatasetLessUser(pOrigDataset);
                        if (pMasterFeature.Shape.GeometryType == esriGeometryType.esriGeometryPoint)
                        {
                            boolDoesFeatBelongOnChart = DatabaseLoadingUtils.DoesFeatureBelongOnChart(pMasterFeature, pPCatInstance);
                            if (boolDoesFeatBelongOnChart == true)
                            {
                                // ORTCA points are not moved; every other point is.
                                if(strOrigName.ToUpper() != ("ORTCAPoint").ToUpper())
                                    DatabaseLoadingUtils.MovePointFeature(pFeat, Flds);

                                DatabaseLoadingUtils.AttributeChartFeature2(pFeat, Flds, sMapIDValue, sChartType, iCOID, sClassName, true, pMasterFeature);
                            }
                            else
                            {
                                strTmpStr = ReviewerUtils.GetRevStat("D", strClientKey, pFeat, null, null);

                                IGeometry pTmpGeometry = pFeat.ShapeCopy;
                                if (modGlobalVars.g_bWrite2Reviewer)
                                    ModReviewerTools.Write2ReviewerTbl(pFeat, strTmpStr, pTmpGeometry, (IFeatureClass)pFeat.Class, "D");

                                pFeat.Delete();
                                if (pSelectionSet != null)
                                    pSelectionSet.Refresh();
                                boolFeatDeleted = true;

                                modGlobalVars.g_Debugger.AddIndent();
                                modGlobalVars.g_Debugger.PrintDebug("Carto Feature Deleted");
                                modGlobalVars.g_Debugger.RemoveIndent();
                            }
                        }
                        else
                        {
                            boolDoesFeatBelongOnChart = DatabaseLoadingUtils.DoesFeatureBelongOnChart(pMasterFeature, pPCatInstance);

                            if (boolDoesFeatBelongOnChart == true)
                            {
                                pFeat.Shape = pMasterFeature.Shape;

                                if (modGlobalVars.g_bWrite2Reviewer)
                                {
                                    strTmpStr = ReviewerUtils.GetRevStat("M", strClientKey, pFeat, aRevFieldsAndValues, pPreChangeGeometry);
                                    // When the geometry changed, shown by (G) in the status text,
                                    // the attribute call gets false instead of true.
                                    if (strTmpStr.IndexOf("(G)") >= 0)
                                        DatabaseLoadingUtils.AttributeChartFeature2(pFeat, Flds, sMapIDValue, sChartType, iCOID, sClassName, false, pMasterFeature);
                                    else
                                        DatabaseLoadingUtils.AttributeChartFeature2(pFeat, Flds, sMapIDValue, sChartType, iCOID, sClassName, true, pMasterFeature);
                                }
                                else
                                {
                                    DatabaseLoadingUtils.AttributeChartFeature2(pFeat, Flds, sMapIDValue, sChartType, iCOID, sClassName, true, pMasterFeature);
                                }
                            }
                            else
                            {
                                strTmpStr = ReviewerUtils.GetRevStat("D", strClientKey, pFeat, null, null);

                                IGeometry pTmpGeometry = pFeat.ShapeCopy;
                                if (modGlobalVars.g_bWrite2Reviewer)
                                    ModReviewerTools.Write2ReviewerTbl(pFeat, strTmpStr, pTmpGeometry, (IFeatureClass)pFeat.Class, "D");

                                pFeat.Delete();
                                if (pSelectionSet != null)
                                    pSelectionSet.Refresh();
                                boolFeatDeleted = true;

                                modGlobalVars.g_Debugger.AddIndent();
                                modGlobalVars.g_Debugger.PrintDebug("Carto Feature Deleted");
                                modGlobalVars.g_Debugger.RemoveIndent();
                            }
                        }
                        // With logging on, a kept copy is written only when a change is detected,
                        // and it is logged unless special_exclusion is 1. With logging off, it is
                        // always written.
                        if (modGlobalVars.g_bWrite2Reviewer && !boolFeatDeleted)
                        {
                            if (pFeat.Shape.GeometryType == esriGeometryType.esriGeometryPoint)
                                strTmpStr = ReviewerUtils.GetRevStat("M", strClientKey, pFeat, aRevFieldsAndValues, pPreChangeGeometry);
                            else
                                strTmpStr = ReviewerUtils.GetRevStat("M", strClientKey, pFeat, aRevFieldsAndValues, pPreChangeGeometry);

                            if (strTmpStr.IndexOf("No change detected") == -1)
                            {
                                pFeatWrite.WriteFeature(pFeat);

                               if ((int)pFeat.get_Value(pFeat.Fields.FindField("special_exclusion")) != 1)
                                    ModReviewerTools.Write2ReviewerTbl(pFeat, strTmpStr, null, (IFeatureClass)pFeat.Class, "M");
                            }
                        }
                        else if (!boolFeatDeleted)
                            pFeatWrite.WriteFeature(pFeat);

                    }
                    else if (pFeat == null && ChangeType == aeroTypeofChange.aeroModify)
                    {
                        // Modify with no existing copy: one is added when the master belongs on
                        // the chart.
                        boolDoesFeatBelongOnChart = DatabaseLoadingUtils.DoesFeatureBelongOnChart(pMasterFeature, pPCatInstance);
                        if (boolDoesFeatBelongOnChart == true)
                        {
                        modGlobalVars.g_Debugger.PrintDebug("Modifying/Deleting carto feature: "+sMapIDValue);
                        modGlobalVars.g_Debugger.AddIndent();
                        modGlobalVars.g_Debugger.PrintDebug("No feature found.  Adding...");
                        modGlobalVars.g_Debugger.RemoveIndent();
                        pFeat = pFC.CreateFeature();
                        pFeat.Shape = pMasterFeature.Shape;

                        DatabaseLoadingUtils.AttributeChartFeature2(pFeat, Flds, sMapIDValue, sChartType, iCOID, sClassName, true, pMasterFeature);

                        if (modGlobalVars.g_bWrite2Reviewer)
                        {
                            strTmpStr = ReviewerUtils.GetRevStat("A", strClientKey, pFeat, null, null);
                            if (strTmpStr.IndexOf("No change detected") == -1)
                            {
                                pFeatWrite.WriteFeature(pFeat);

                                if ((int)pFeat.get_Value(pFeat.Fields.FindField("special_exclusion")) != 1)
                                    ModReviewerTools.Write2ReviewerTbl(pFeat, strTmpStr, null, (IFeatureClass)pFeat.Class, "A");
                            }
                        }
                        else
                        {
                            pFeatWrite.WriteFeature(pFeat);
                        }
                        }

                    }
                    else if (ChangeType == aeroTypeofChange.aeroDelete)
                    {
                        // Delete: the first copy is logged, then every copy with this MAPID is
                        // deleted through the update cursor.
                        modGlobalVars.g_Debugger.PrintDebug("Modifying/Deleting carto feature: " + sMapIDValue);
                        modGlobalVars.g_Debugger.AddIndent();
                        modGlobalVars.g_Debugger.PrintDebug("Deleting feature...");
                        modGlobalVars.g_Debugger.RemoveIndent();
                        if (modGlobalVars.g_bWrite2Reviewer)
                        {
                            strTmpStr = ReviewerUtils.GetRevStat("D", strClientKey, pFeat, null, null);
                            IGeometry pTmpGeometry = pFeat.ShapeCopy;
                            if ((int)pFeat.get_Value(pFeat.Fields.FindField("special_exclusion")) != 1)
                                    ModReviewerTools.Write2ReviewerTbl(pFeat, strTmpStr, pTmpGeometry, (IFeatureClass)pFeat.Class, "D");
                        }
                        while (pFeat != null)
                        {
                            pCOFeatCursor.DeleteFeature();

                            pFeat = pCOFeatCursor.NextFeature();
                        }
                    }

                    modGlobalVars.g_Debugger.RemoveIndent();
                }
                }

                // The copy is released fully with FinalReleaseComObject.
                if (pFeat != null)
                {
                    Marshal.FinalReleaseComObject(pFeat);
                    pFeat = null;
                }

                Marshal.ReleaseComObject(pCOFeatCursor);
                pCOFeatCursor = null;

                return true;
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            }
            finally
            {
                modGlobalVars.g_Debugger.RemoveIndent();
                pPreChangeGeometry = null;
            }

	        return false;

        }

        /// <summary>
        /// Applies per-class follow-up to a chart copy. Routes get changeovers and an airway-width
        /// check, SUA features get symbol angles after a geometry change, and MTR segment,
        /// refueling track and ORTCA point copies take master fields. Boundaries get airspace.
        /// Other classes pass through, and the method returns true unless an exception occurs.
        /// </summary>
        public static bool DoFeatureClassSpecificProcessing(IDataset pDataset, IFeature pChartFeat, string MapId, string ChartType, bool bGeoChange, DataRow Flds, IFeature pMasterFeature)
		{
			try
			{
				//we need to do an attribute mini-mod based on the name of the featureclass as the operations only need to leverage off the original mod
				//implications for nullifying certain fields based on feature properties for cartographic presentations

				string strDSName = WorkspaceUtilities.GetDatasetLessUser(pDataset).ToUpper();

                switch(strDSName)
                {
                    case "ATSROUTES":
                        {
                            //track the status of the changeovers for drawing the proper shapes, orientation and color codes
                            int iSubTypeIndex = pChartFeat.Fields.FindField("changeover");
                            if (iSubTypeIndex != -1)
                            {
                                IChangeOver pCo = new ChangeOver();
                                // When the copy has a changeover field, a ChangeOver is created
                                // for it against the Waypoints class. If that ChangeOver reports
                                // ShowChangeOverReport, the shared report flag is set.
                                pCo.Create(pChartFeat, modGlobalVars.g_Waypoints, true);

                                if (((ChangeOver)pCo).ShowChangeOverReport)
                                    g_bChangeOverShowReport = true;     //this will force the change over report to pop up if theres any new/moved/modified co's on any charts
                            }

                            // Airway width is checked with IsChartFeature set to true.
                            CheckAirwayWidth(pChartFeat,pChartFeat.get_Value(pChartFeat.Fields.FindField("flt_level")).ToString(), true);
                            break;
                        }
                    case "SPECIALUSEAIRSPACE":
                        {
                            if (bGeoChange)
                                CalcSUAAngle(pChartFeat.Class as IFeatureClass, pChartFeat.Shape, MapId);
                            break;
                        }
                    case "MTRSEGMENTS":
                        {
                            // Master values are read using the copy's field indexes, which match
                            // because copies are created in the master's own class. An index of 0
                            // is treated as missing, just like -1.
                            if (pMasterFeature == null)
                                break;

                            //the chart feature takes the direction, width and offset of the master

                            int iSubTypeIndex = pChartFeat.Fields.FindField("direction");
                            if (iSubTypeIndex > 0)
                                pChartFeat.set_Value(iSubTypeIndex, pMasterFeature.get_Value(iSubTypeIndex));

                            iSubTypeIndex = pChartFeat.Fields.FindField("fc_subtype");
                            if( iSubTypeIndex > 0)
                                pChartFeat.set_Value( iSubTypeIndex,  pMasterFeature.get_Value(iSubTypeIndex));

                            iSubTypeIndex = pChartFeat.Fields.FindField("Carto_Route_Offset");
                            if(iSubTypeIndex > 0)
                                pChartFeat.set_Value( iSubTypeIndex, pMasterFeature.get_Value(iSubTypeIndex));

                            iSubTypeIndex = pChartFeat.Fields.FindField("CartoWidth");
                            if( iSubTypeIndex > 0)
                                pChartFeat.set_Value( iSubTypeIndex,  pMasterFeature.get_Value(iSubTypeIndex));

                            // Null AbbrIt, ShowIt, special_exclusion and StackAltAnno default to
                            // 0, 1, 0 and 0, and the copy is then stored.
                            iSubTypeIndex = pChartFeat.Fields.FindField("AbbrIt");
                            if(iSubTypeIndex > 0)
                                if(Utilities.GetValueIsNull(pChartFeat.get_Value(iSubTypeIndex)))
                                    pChartFeat.set_Value(iSubTypeIndex, 0);

                            iSubTypeIndex = pChartFeat.Fields.FindField("ShowIt");
                            if(iSubTypeIndex > 0)
                                if (Utilities.GetValueIsNull(pChartFeat.get_Value(iSubTypeIndex)))
                                    pChartFeat.set_Value(iSubTypeIndex, 1);

                            iSubTypeIndex = pChartFeat.Fields.FindField("special_exclusion");
                            if(iSubTypeIndex > 0)
                                if (Utilities.GetValueIsNull(pChartFeat.get_Value(iSubTypeIndex)))
                                    pChartFeat.set_Value(iSubTypeIndex, 0);

                            iSubTypeIndex = pChartFeat.Fields.FindField("StackAltAnno");
                            if (iSubTypeIndex > 0)
                                if (Utilities.GetValueIsNull(pChartFeat.get_Value(iSubTypeIndex)))
                                    pChartFeat.set_Value(iSubTypeIndex, 0);

                            pChartFeat.Store();
                            break;
                        }
                    case "REFUELINGTRACKS":
                        {
                            if (pMasterFeature == null)
                                break;

                            // Refueling copies take Arrow_Dir, fc_subtype and client_key from the
                            // master and get the same null defaults.
                            int iSubTypeIndex = pChartFeat.Fields.FindField("Arrow_Dir");
                            if (iSubTypeIndex > 0)
                                pChartFeat.set_Value(iSubTypeIndex, pMasterFeature.get_Value(iSubTypeIndex));

                            iSubTypeIndex = pChartFeat.Fields.FindField("fc_subtype");
                            if (iSubTypeIndex > 0)
                                pChartFeat.set_Value(iSubTypeIndex, pMasterFeature.get_Value(iSubTypeIndex));

                            iSubTypeIndex = pChartFeat.Fields.FindField("client_key");
                            if( iSubTypeIndex > 0)
                                pChartFeat.set_Value(iSubTypeIndex, pMasterFeature.get_Value(iSubTypeIndex));

                            iSubTypeIndex = pChartFeat.Fields.FindField("AbbrIt");
                            if(iSubTypeIndex > 0)
                                if (Utilities.GetValueIsNull(pChartFeat.get_Value(iSubTypeIndex)))
                                    pChartFeat.set_Value(iSubTypeIndex, 0);

                            iSubTypeIndex = pChartFeat.Fields.FindField("ShowIt");
                            if (iSubTypeIndex > 0)
                                if (Utilities.GetValueIsNull(pChartFeat.get_Value(iSubTypeIndex)))
                                    pChartFeat.set_Value(iSubTypeIndex, 1);

                            iSubTypeIndex = pChartFeat.Fields.FindField("special_exclusion");
                            if(iSubTypeIndex > 0)
                                if (Utilities.GetValueIsNull(pChartFeat.get_Value(iSubTypeIndex)))
                                    pChartFeat.set_Value(iSubTypeIndex, 0);

                            pChartFeat.Store();
                            break;
                        }
                    case "ORTCAPOINT":
                        {
                            if (pMasterFeature == null)
                                break;

                            // ORTCA point copies take fc_subtype, ortca_ident, alt and
                            // DegreeSpacing from the master, and their chars are rebuilt from the
                            // new alt.
                            int iSubTypeIndex = pChartFeat.Fields.FindField("fc_subtype");
                            if (iSubTypeIndex > 0)
                                pChartFeat.set_Value(iSubTypeIndex, pMasterFeature.get_Value(iSubTypeIndex));

                            iSubTypeIndex = pChartFeat.Fields.FindField("ortca_ident");
                            if(iSubTypeIndex > 0)
                                pChartFeat.set_Value(iSubTypeIndex, pMasterFeature.get_Value(iSubTypeIndex));

                            iSubTypeIndex = pChartFeat.Fields.FindField("alt");
                            if(iSubTypeIndex > 0)
                                pChartFeat.set_Value(iSubTypeIndex, pMasterFeature.get_Value(iSubTypeIndex));

                            iSubTypeIndex = pChartFeat.Fields.FindField("DegreeSpacing");
                            if(iSubTypeIndex > 0)
                                pChartFeat.set_Value(iSubTypeIndex, pMasterFeature.get_Value(iSubTypeIndex));

                            //call function to set proper characteristics values
                            SetOrtcaChars(pChartFeat);

                            pChartFeat.Store();
                            break;
                        }
                    case "AIRBOUNDARYAREA":
                        {
                            UpdateAirspaceForABA(pChartFeat);
                            break;
                        }
                };
                return true;

	        }
	        catch(Exception ex)
	        {
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
	        }

	        return false;
        }

		/// <summary>
		/// Checks the secondary navaid information of a waypoint.
		/// </summary>
        public static bool GenerateRadials(IFeature Feature, string Change)
		{
            // Returns false when the secondary_nav_ident field exists and its value is empty, null
            // or UNK.
            try
            {
                //if the nav id will be populated set up the ffr, elseif do nothign

                if (Feature.Fields.FindField("secondary_nav_ident") != -1)
                {
                    if (Feature.get_Value(Feature.Fields.FindField("secondary_nav_ident")).ToString() == "" ||

                       Utilities.GetValueIsNull(Feature.get_Value(Feature.Fields.FindField("secondary_nav_ident"))) || Feature.get_Value(Feature.Fields.FindField("secondary_nav_ident")).ToString() == "UNK")
                    {

                        return false;

                    }

                }
                IFeatureClass pNavFC = modGlobalVars.g_pEnrouteFWS.OpenFeatureClass("NAVAIDS");

                IFeatureClass pFFR = modGlobalVars.g_pEnrouteFWS.OpenFeatureClass("FacilityFormingRadials");

                string strSecondaryNavDist, strSecondaryNavBearing;

                short secondary_nav_distance = Convert.ToInt16( Feature.Fields.FindField("secondary_nav_distance"));
                if(secondary_nav_distance != -1)
                {
                    if(!Utilities.GetValueIsNull(Feature.get_Value(secondary_nav_distance)))
                    {
                       strSecondaryNavDist = Feature.get_Value(secondary_nav_distance).ToString();

                    }
                    else
                    {
                        strSecondaryNavDist = "";

                    }
                }
                short secondary_nav_bearing = Convert.ToInt16(Feature.Fields.FindField("secondary_nav_bearing"));
                if(secondary_nav_bearing != -1)
                {
                    if(Utilities.GetValueIsNull(Feature.get_Value(secondary_nav_bearing)))
                    {
                        strSecondaryNavBearing = "";

                    }
                    else
                    {
                        strSecondaryNavBearing = Feature.get_Value(secondary_nav_bearing).ToString();

                    }
                }
              bool blnChange;
              if(Change == "A")
              {
                  blnChange=false;
              }
              else
              {
                  blnChange=true;
              }

              return true;

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
            }
            return false;
		}

        /// <summary>
        /// Creates or refreshes the airspace row tied to a boundary by RelFeatKey and MAPID.
        /// Airspace is left untouched for LandBoundaryArea features, a missing bdry_class or
        /// airspace fc_subtype field, a null class, or any class outside the listed ones.
        /// </summary>
        public static void UpdateAirspaceForABA( IFeature pABAFeat)
        {
            IFeature pAirspaceFeat = null;
            IFeatureCursor pUpd = null;
             try
            {
                IQueryFilter pQF = new QueryFilter();

                if (WorkspaceUtilities.GetDatasetLessUser(pABAFeat.Class as IDataset).ToUpper() != "LANDBOUNDARYAREA")
                {
                    int iABATypeIndex = pABAFeat.Fields.FindField("fc_subtype");
                    int iClassIndex = pABAFeat.Fields.FindField("bdry_class");
                    int iAirspaceTypeIndex = modGlobalVars.g_Airspace.Fields.FindField("fc_subtype");
                    int iRelFeatKey = modGlobalVars.g_Airspace.Fields.FindField("RelFeatKey");
                    int iClientKey = pABAFeat.Fields.FindField("client_key");
                    int iMapID = pABAFeat.Fields.FindField("MAPID");

                    if (iClassIndex != -1 && iAirspaceTypeIndex != -1) //make sure the field exists, if there's no airspace for any given map id then nothing should be done
                    {
                        if (Utilities.GetValueIsNull(pABAFeat.get_Value(iClassIndex)) == false)
                        {
                            // Classes G and UNK produce airspace unless the boundary subtype is
                            // 10, 9, 4, 5, 0, 8 or 19. The airspace subtype is 1 for G and 0 for
                            // UNK.
                            switch (pABAFeat.get_Value(iClassIndex).ToString().ToUpper())
                            {
                                case "G":
                                case "UNK":
                                    {
                                        if( (int)pABAFeat.get_Value(iABATypeIndex)==10
                                          ||(int)pABAFeat.get_Value(iABATypeIndex)==9
                                          ||(int)pABAFeat.get_Value(iABATypeIndex)==4
                                          ||(int)pABAFeat.get_Value(iABATypeIndex)==5
                                          ||(int)pABAFeat.get_Value(iABATypeIndex)==0
                                          ||(int)pABAFeat.get_Value(iABATypeIndex)==8
                                          ||(int)pABAFeat.get_Value(iABATypeIndex)==19)

                                        {
                                            //Do not create airspace for designated subtypes
                                        }
                                        else
                                        {
                                            pQF.WhereClause = string.Format("{0} = '{1}' AND {2} = '{3}'", "RelFeatKey", Convert.ToString(pABAFeat.get_Value(iClientKey)).Replace("'", "''"),
                                                                                            "MAPID", Convert.ToString(pABAFeat.get_Value(iMapID)).Replace("'", "''"));

                                            pUpd = modGlobalVars.g_Airspace.Update(pQF, false);
                                            // Only the first related airspace row is updated. A
                                            // new row gets MAPID, RelFeatKey and ShowIt 1.
                                            pAirspaceFeat = pUpd.NextFeature();
                                            if (pAirspaceFeat == null)
                                            {
                                                pAirspaceFeat = modGlobalVars.g_Airspace.CreateFeature();

                                                pAirspaceFeat.set_Value(pAirspaceFeat.Fields.FindField("MAPID"),
                                                                        pABAFeat.get_Value(pABAFeat.Fields.FindField("MAPID")));

                                                pAirspaceFeat.set_Value(pAirspaceFeat.Fields.FindField("RelFeatKey"),
                                                                        pABAFeat.get_Value(pABAFeat.Fields.FindField("client_key")));

                                                pAirspaceFeat.set_Value(pAirspaceFeat.Fields.FindField("ShowIt"), 1);
                                            }

                                            int i = (pABAFeat.get_Value(iClassIndex).ToString().ToUpper() == "G") ? 1 : 0;
                                            pAirspaceFeat.set_Value(iAirspaceTypeIndex, i);
                                            // The airspace takes the boundary's shape and uses its
                                            // bdry_level as ChartType.
                                            pAirspaceFeat.Shape = pABAFeat.ShapeCopy;
                                            pAirspaceFeat.set_Value(pAirspaceFeat.Fields.FindField("LastUpdate"), DateTime.Now);
                                            pAirspaceFeat.set_Value(pAirspaceFeat.Fields.FindField("ChartType"), pABAFeat.get_Value(pABAFeat.Fields.FindField("bdry_level")));
                                            pAirspaceFeat.Store();
                                        }
                                        break;
                                    }
                                case "A":
                                case "B":
                                case "C":
                                case "D":
                                case "E":
                                case "NULL":
                                    {
                                        // Classes A to E and the text NULL produce airspace with
                                        // subtype 0 unless the boundary subtype is 10, 9 or 19.
                                        // For example, class C with subtype 4 gets airspace, while
                                        // class G with subtype 4 does not.
                                        if( (int)pABAFeat.get_Value(iABATypeIndex)!=10
                                          &&(int)pABAFeat.get_Value(iABATypeIndex)!=9
                                          &&(int)pABAFeat.get_Value(iABATypeIndex)!=19)
                                        {
                                            pQF.WhereClause = String.Concat("RelFeatKey = '", Convert.ToString(pABAFeat.get_Value(pABAFeat.Fields.FindField("client_key"))).Replace("'", "''"),
                                                                                            "' AND MAPID = '", Convert.ToString(pABAFeat.get_Value(pABAFeat.Fields.FindField("MAPID"))).Replace("'", "''"), "'");

                                            pUpd = modGlobalVars.g_Airspace.Update(pQF, false);
                                            pAirspaceFeat = pUpd.NextFeature();
                                            if (pAirspaceFeat == null)
                                            {
                                                pAirspaceFeat = modGlobalVars.g_Airspace.CreateFeature();

                                                pAirspaceFeat.set_Value(pAirspaceFeat.Fields.FindField("RelFeatKey"),
                                                                        pABAFeat.get_Value(pABAFeat.Fields.FindField("client_key")));

                                                pAirspaceFeat.set_Value(pAirspaceFeat.Fields.FindField("MAPID"),
                                                                        pABAFeat.get_Value(pABAFeat.Fields.FindField("MAPID")));

                                                pAirspaceFeat.set_Value(pAirspaceFeat.Fields.FindField("ShowIt"), 1);

                                            }

                                            pAirspaceFeat.Shape = pABAFeat.ShapeCopy;
                                            pAirspaceFeat.set_Value(iAirspaceTypeIndex, 0);
                                            pAirspaceFeat.set_Value(pAirspaceFeat.Fields.FindField("LastUpdate"), DateTime.Now);
                                            pAirspaceFeat.set_Value(pAirspaceFeat.Fields.FindField("ChartType"), pABAFeat.get_Value(pABAFeat.Fields.FindField("bdry_level")));
                                            pAirspaceFeat.Store();
                                        }
                                        break;
                                    }
                            }//switch
                        }
                    }
                }
             }
             catch (Exception ex)
             {
                 ExceptionHandler.HandleException(typeof(modUpdateFeatures).Namespace, ex);
             }
            finally
             {
                 // The cursor and the last airspace feature are released on every exit.
                 if(pUpd != null)
                 {
                    Marshal.ReleaseComObject(pUpd);
                    pUpd=null;
                 }
                 if (pAirspaceFeat != null)
                 {
                     Marshal.ReleaseComObject(pAirspaceFeat);
                     pAirspaceFeat = null;
                 }
             }
        }


        /// <summary>
        /// Returns the first Length characters, or the whole string when it is shorter;
        /// Left("12300", 2) is "12".
        /// </summary>
        public static string Left(string str, int Length)
        {
            if(str.Length < Length)
            {
                return str;
            }
            else
            {
                return str.Substring(0, Length);
            }
        }
        /// <summary>
        /// Returns the last Length characters, or the whole string when it is shorter. Right("12",
        /// 1) is "2", so Right(Left(s, 2), 1) picks the second character.
        /// </summary>
        public static string Right(string str, int Length)
        {
            if( str.Length - Length <0)
            {
                return str;
            }
            else
            {
                return str.Substring(str.Length - Length, Length);
            }
        }

        /// <summary>
        /// Sets the chart dictionary for the feature, using the dictionary of PCat Instances
        /// </summary>
        /// <param name="pMasterFeature"></param>
        /// <param name="ChartDictionary"></param>
        /// <param name="pPCatInstances"></param>
        /// <returns></returns>
        public static bool SetChartDictionaryForMasterFeature(IFeature pMasterFeature,out Dictionary<int, IPCatInstance> ChartDictionary,Dictionary<int,IPCatInstance>  pPCatInstances)
        {
            // ChartDictionary is null on failure or when no instance list is given; otherwise
            // GetMapFeatures fills it.
            ChartDictionary = null;
            try
            {
               //given feature - provide list potential charts

                ChartDictionary = GetMapFeatures(pMasterFeature.Shape, pPCatInstances);
                if (ChartDictionary == null)
                    return false;

                return true;
            }
            catch(Exception ex)
            {
                MessageBox.Show(Properties.Resources.ChartDictionaryException, Properties.Resources.ErrorString, MessageBoxButtons.OK);
                ExceptionHandler.HandleException(typeof(DatabaseLoadingUtils).Namespace, ex);
            }

            return false;
        }
        /// <summary>
        /// Returns the chart partitions that are not disjoint from the geometry.
        /// </summary>
        /// <param name="InGeometry"></param>
        /// <param name="pPCatInstances"></param>
        /// <returns></returns>
        public static Dictionary<int, IPCatInstance> GetMapFeatures(IGeometry InGeometry, Dictionary<int, IPCatInstance> pPCatInstances)
        {
            // Result keys run 0, 1, 2 in the order matching charts are found, so they are
            // positions, not the input keys. For example, input charts keyed 5, 9 and 12 with only
            // 9 and 12 overlapping give keys 0 and 1.
            Dictionary<int, IPCatInstance> ChartDictionary = new Dictionary<int, IPCatInstance>();

            try
            {
                if (pPCatInstances == null)
                    return null;

                IRelationalOperator pRelOp;

                IPCatInstance pPCatInstance;

                if (pPCatInstances.Count > 0)
                {
                    foreach (KeyValuePair<int, IPCatInstance> keyValuePair in pPCatInstances)
                    {
                        pPCatInstance = keyValuePair.Value;
                        IGeometry pGeo = null;
                        // Partition geometry is fetched once per chart instance and cached in the
                        // shared dictionary, including a null result.
                        if (modGlobalVars.g_pPCatInstanceGeometryDictionary.ContainsKey(pPCatInstance))
                        {
                            pGeo = modGlobalVars.g_pPCatInstanceGeometryDictionary[pPCatInstance];
                        }
                        else
                        {
                            pGeo = PCatUtilities.GetPCatInstanceGeometry(pPCatInstance);
                            modGlobalVars.g_pPCatInstanceGeometryDictionary.Add(pPCatInstance, pGeo);
                        }

                        if (pGeo != null)
                        {
                            // The cached geometry is projected in place to the input's spatial
                            // reference, so the cache holds whichever reference the most recent
                            // call used.
                            pGeo.Project(InGeometry.SpatialReference);
                            pRelOp = (IRelationalOperator)pGeo;

                            if (pRelOp.Disjoint(InGeometry) == false)
                                ChartDictionary.Add(ChartDictionary.Count, pPCatInstance);

                        }
                    }
                }

                return ChartDictionary;
            }

            catch(Exception ex)
            {
                ExceptionHandler.HandleException(typeof(DatabaseLoadingUtils).Namespace, ex);
            }
                return ChartDictionary;
        }
        #endregion
    }
}
