/*
 * Computes changeover points along conventional ATS routes and writes them to the ChangeOver
 * feature class inside one edit session. CreateChangeovers narrows the caller's selection to
 * routes that have an enroute-information distance, then CreateChangeoverPoints groups segments by
 * IDENT_TXT into ATSRouteRow maps keyed by start point. For each selected segment it walks from
 * the first segment of its enroute-information run, subtracting segment lengths until COPDIST_VAL
 * falls inside one, which gives a curve and a fractional ratio. Existing changeovers are then
 * updated or deleted through an update cursor, the rest are inserted, and orphans are purged when
 * the versioned view can be used. m_ipAeroQualifiedName must be initialized before any
 * qualified-name lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.Cartographic
{
    /// <summary>
    /// Stateful engine: m_ipAeroQualifiedName is bound to a workspace in CreateChangeovers, and
    /// every query builder below relies on that binding.
    /// </summary>
    public class ChangeoverPointEngine
    {
        #region Class Members

        /// <summary>
        /// Fields required on the selected ATS route class; GetFieldIndices throws if any one is
        /// absent.
        /// </summary>
        private readonly string[] m_c_arrATSFieldNames = new string[] {"ENROUTEINFORMATION_ID", "COPDIST_VAL", "MAGTRACK_VAL", "DISTLENCOP_UOM", "LENGTH_VAL", "IDENT_TXT", "STARTPOINT_ID", "ENDPOINT_ID", "TRUETRACK_VAL"};
        /// <summary>
        /// Fields required on the ChangeOver class.
        /// </summary>
        private readonly string[] m_c_arrCOPFieldNames = new string[] {"CARTOANGLE_VAL", "DISTANCE1_VAL", "DISTANCE2_VAL", "ATSROUTE_ID", "GFID"};
        /// <summary>
        /// {0} is the changeover column, {1} the referenced column and {2} the table; the IS NOT
        /// NULL filter matters because SQL NOT IN against a list containing NULL matches no rows,
        /// which would delete nothing.
        /// </summary>
        string m_sOrphanChangeOverQuery = "{0} NOT IN (SELECT {1} FROM {2} where {1} IS NOT NULL)";

        /// <summary>
        /// Shared by all methods to turn logical names such as "ATSRoute" into workspace-qualified
        /// table names.
        /// </summary>
        private IAeroQualifiedName m_ipAeroQualifiedName = new AeroQualifiedName();

        #endregion
        
        /// <summary>
        /// Returns true on success; cancellation, missing fields or an already-open edit session
        /// surface as exceptions instead.
        /// </summary>
        public bool CreateChangeovers(ISelectionSet ipSelectionSet, ITrackCancel ipTrackCancel)
        {
            List<int> oListOIDs = BuildOIDList(ipSelectionSet);
            IDataset ipInputDataset = (IDataset)ipSelectionSet.Target;
            IFeatureWorkspace ipWorkspace = (IFeatureWorkspace)ipInputDataset.Workspace;

            // Must run before the dictionary builders, because they all call GetQualifiedName.
            m_ipAeroQualifiedName.Initialize(ipInputDataset.Workspace);

            ipTrackCancel.Progressor.Message = AeronauticalEngine.ChangeoverPointEngineGettingNavaidDistances;
            ipTrackCancel.Progressor.Step();

            Dictionary<int, double> oDicNavaidDistances = BuildNavaidDistanceDictionary(ipWorkspace, oListOIDs);
            Dictionary<string, int> oDicDesignatedPoints = BuildDesignatedPointDictionary(ipWorkspace);

            if (!ipTrackCancel.Continue()) throw new Exception(AeronauticalEngine.ChangeoverPointEngineCanceled);
            IGeoDatabaseBridge2 ipGeoDatabaseBridge2 = new GeoDatabaseHelper();
            // Selected routes with no usable DISTANCE_VAL, not CONV, or with COPDIST_VAL <= 0 are
            // dropped from the caller's own selection set, so the later cursor and OID list see
            // only routes that can receive a changeover.
            int[] arrDeselect = oListOIDs.Where((OID) => !oDicNavaidDistances.Keys.Contains(OID)).ToArray();
            ipGeoDatabaseBridge2.RemoveList(ipSelectionSet, ref arrDeselect);
            CreateChangeoverPoints(ipSelectionSet, ipWorkspace, oDicNavaidDistances, oDicDesignatedPoints, ipTrackCancel);
            return true;
        }

        /// <summary>
        /// Collects the selection's OIDs until the enumerator returns a negative value, then sorts
        /// them ascending.
        /// </summary>
        private List<int> BuildOIDList(ISelectionSet ipSelectionSet)
        {
            IEnumIDs ipIDEnumerator = ipSelectionSet.IDs;
            List<int> oListOIDs = new List<int>();
            int iID = ipIDEnumerator.Next();
            while (iID >= 0)
            {
                oListOIDs.Add(iID);
                iID = ipIDEnumerator.Next();
            }
            oListOIDs.Sort();
            return oListOIDs;
        }

        /// <summary>
        /// Maps each requested field name to its index, failing on the first name the field set
        /// does not contain.
        /// </summary>
        private Dictionary<string, int> GetFieldIndices(IFields ipFields, string[] sFieldNames)
        {
            Dictionary<string, int> oDicFields = new Dictionary<string, int>();
            foreach (string fieldName in sFieldNames)
            {
                oDicFields[fieldName] = ipFields.FindField(fieldName);
                if (oDicFields[fieldName] == -1)
                {
                    throw new MissingFieldException(string.Format(AeronauticalEngine.ChangeoverPointEngineMissingFieldNoFC, fieldName));
                }
            }
            return oDicFields;
        }

        /// <summary>
        /// Runs in a non-undoable edit session; on any exception the catch block stops editing
        /// without saving, so a cancel discards every change made so far.
        /// </summary>
        private void CreateChangeoverPoints(ISelectionSet ipSelectionSet, IFeatureWorkspace ipWorkspace, Dictionary<int, double> oDicNavaidDistances, Dictionary<string, int> oDicDesignatedPoints, ITrackCancel ipTrackCancel)
        {
            IWorkspaceEdit ipWorkspaceEdit = (IWorkspaceEdit)ipWorkspace;
            // Refuses to start, so that an edit session opened by someone else is never committed
            // or discarded here.
            if (ipWorkspaceEdit.IsBeingEdited()) throw new InvalidOperationException(AeronauticalEngine.ChangeoverPointEngineAlreadyEditing);
            ipWorkspaceEdit.StartEditing(false);
            ipWorkspaceEdit.StartEditOperation();
            try
            {
                IFeatureClass ipDesignatedPointFC = m_ipAeroQualifiedName.GetFeatureClass("DesignatedPoint");
                IFeatureClass ipChangeoverFC = m_ipAeroQualifiedName.GetFeatureClass("ChangeOver");
                // Rebuilt here so it reflects the OIDs already removed from the selection in
                // CreateChangeovers.
                List<int> oListOIDs = BuildOIDList(ipSelectionSet);

                ipTrackCancel.Progressor.Message = AeronauticalEngine.ChangeoverPointEngineCreating;
                ipTrackCancel.Progressor.Step();

                Dictionary<string, int> oDicCOPFields = GetFieldIndices(ipChangeoverFC.Fields, m_c_arrCOPFieldNames);
                Dictionary<string, int> oDicATSFields = GetFieldIndices(ipSelectionSet.Target.Fields, m_c_arrATSFieldNames);

                ICursor ipCursor;
                // Recycling cursor: ipRow is reused on each NextRow, so only values copied out of
                // it may be kept.
                ipSelectionSet.Search(null, true, out ipCursor);
                IRow ipRow = ipCursor.NextRow();

                Dictionary<string, Dictionary<string, ATSRouteRow>> oDicRoutes = new Dictionary<string, Dictionary<string, ATSRouteRow>>();
                Dictionary<string, ChangeoverPointRow> oDicChangeovers = new Dictionary<string, ChangeoverPointRow>();
                while (ipRow != null)
                {
                    if (!ipTrackCancel.Continue()) throw new Exception(AeronauticalEngine.ChangeoverPointEngineCanceled);
                    ipTrackCancel.Progressor.Step();

                    if (oDicNavaidDistances.ContainsKey(ipRow.OID))
                    {
                        object o = ipRow.get_Value(oDicATSFields["IDENT_TXT"]);
                        string sIdent = (o == null || o == DBNull.Value) ? "" : (string)o;
                        // Each route identifier is queried once; later segments with the same
                        // IDENT_TXT reuse the cached start-point map.
                        if (!oDicRoutes.ContainsKey(sIdent))
                        {
                            oDicRoutes[sIdent] = BuildATSRouteDictionary((IFeature)ipRow, sIdent, oDicATSFields);
                        }

                        double dRatio = 0;
                        ICurve ipRouteCurve = GetSegmentCurveAndRatio((IFeature)ipRow, ipDesignatedPointFC, oDicRoutes[sIdent], oDicDesignatedPoints, oDicATSFields, out dRatio);
                        // A null curve means the walk never found a segment containing the
                        // distance, so no changeover is produced for this row.
                        if (ipRouteCurve != null)
                        {
                            ChangeoverPointRow oNewRow = new ChangeoverPointRow((IFeature)ipRow, ipRouteCurve, oDicATSFields, oDicCOPFields, oDicNavaidDistances[ipRow.OID], dRatio);
                            // Keyed by route id, so a later row with the same key replaces the
                            // earlier one.
                            oDicChangeovers[oNewRow.ATSRoute_Id] = oNewRow;
                        }

                    }
                    ipRow = ipCursor.NextRow();
                }

                ipTrackCancel.Progressor.Message = AeronauticalEngine.ChangeoverPointEngineWriting;
                // The cursor covers existing changeovers tied to the narrowed selection plus those
                // whose routes all lack a COPDIST_VAL.
                IFeatureCursor ipCUFeatureCursor = GetChangeoverUpdateCursor(ipWorkspace, ipChangeoverFC, oListOIDs);

                if (ipCUFeatureCursor != null)
                {
                    int iATSFieldMap = ipCUFeatureCursor.FindField("ATSROUTE_ID");
                    IFeature ipFeature = ipCUFeatureCursor.NextFeature();
                    while (ipFeature != null)
                    {
                        if (!ipTrackCancel.Continue()) throw new Exception(AeronauticalEngine.ChangeoverPointEngineCanceled);
                        ipTrackCancel.Progressor.Step();

                        object o = ipFeature.get_Value(iATSFieldMap);
                        string sATSRoute_Id = (o == null || o == DBNull.Value) ? "" : (string)o;
                        // A matching computed changeover is written onto the existing feature and
                        // removed from the dictionary so it is not inserted again below; an
                        // unmatched existing feature is deleted.
                        if (oDicChangeovers.ContainsKey(sATSRoute_Id))
                        {
                            ChangeoverPointRow oRow = oDicChangeovers[sATSRoute_Id];
                            oRow.UpdateChangeover(ipCUFeatureCursor, ipFeature);
                            oDicChangeovers.Remove(sATSRoute_Id);
                        }
                        else
                        {
                            ipCUFeatureCursor.DeleteFeature();
                        }
                        ipFeature = ipCUFeatureCursor.NextFeature();
                    }
                }
                // Buffered insert cursor: rows are held until Flush, so the final Flush before
                // StopEditOperation is what writes the tail.
                IFeatureCursor ipCOFeatureCursor = ipChangeoverFC.Insert(true) as IFeatureCursor;
                IFeatureBuffer ipCOFeatureBuffer = ipChangeoverFC.CreateFeatureBuffer();
                int i = 0;
                foreach (ChangeoverPointRow oRow in oDicChangeovers.Values)
                {
                    if (!ipTrackCancel.Continue()) throw new Exception(AeronauticalEngine.ChangeoverPointEngineCanceled);
                    ipTrackCancel.Progressor.Step();

                    oRow.InsertChangeover(ipCOFeatureCursor, ipCOFeatureBuffer);
                    // The post-increment test passes when i was 1001, so a flush happens on every
                    // 1002nd insert, then the counter restarts.
                    if (i++ > 1000)
                    {
                        ipCOFeatureCursor.Flush();
                        i = 0;
                    }
                }
                ipCOFeatureCursor.Flush();
                // Saves the update and insert work before the orphan cleanup, which needs its own
                // session opened later.
                ipWorkspaceEdit.StopEditOperation();
                ipWorkspaceEdit.StopEditing(true);

                IFeatureClass atsClass = m_ipAeroQualifiedName.GetFeatureClass("ATSRoute");
                string versionedViewName = WorkspaceUtilities.GetVersionedViewName(atsClass);
                bool bSetVersion = WorkspaceUtilities.ExecuteSetCurrentVersion(ipChangeoverFC as IDataset);

                // The orphan purge runs only when the current version could be set; otherwise
                // those changeovers remain.
                if (bSetVersion)
                {
                    ipWorkspaceEdit.StartEditing(false);
                    ipWorkspaceEdit.StartEditOperation();

                    IQueryFilter ipQuery = new QueryFilterClass();
                    // Expands to: ATSROUTE_ID NOT IN (SELECT ENROUTEINFORMATION_ID FROM view where
                    // ENROUTEINFORMATION_ID IS NOT NULL), deleting changeovers whose route id no
                    // longer exists in the view.
                    ipQuery.WhereClause = String.Format(m_sOrphanChangeOverQuery, "ATSROUTE_ID", "ENROUTEINFORMATION_ID", versionedViewName);
                    ((ITable)ipChangeoverFC).DeleteSearchedRows(ipQuery);
                }
                Marshal.ReleaseComObject(ipCursor);
                Marshal.ReleaseComObject(ipCUFeatureCursor);
                Marshal.ReleaseComObject(ipCOFeatureCursor);
                Marshal.ReleaseComObject(ipCOFeatureBuffer);
            }
            catch (Exception ex)
            {
                if (ipWorkspaceEdit.IsBeingEdited())
                {
                    ipWorkspaceEdit.StopEditOperation();
                    ipWorkspaceEdit.StopEditing(false);
                }
                throw ex;
            }
            // Closes and saves the session reopened for the orphan purge; when the purge was
            // skipped nothing is being edited and this does nothing.
            if (ipWorkspaceEdit.IsBeingEdited())
            {
                ipWorkspaceEdit.StopEditOperation();
                ipWorkspaceEdit.StopEditing(true);
            }
        }

        /// <summary>
        /// Creates a feature cursor of changeovers that need updating.  This includes 
        /// changeovers that already exist and have a matching selected ATS Route, and 
        /// changeovers that already exist whose ATS Route has no changeover distance
        /// </summary>
        private IFeatureCursor GetChangeoverUpdateCursor(IFeatureWorkspace ipWorkspace, IFeatureClass ipChangeoverFC, List<int> oListOIDs)
        {
            // Joins ATSRoute to ChangeOver on ENROUTEINFORMATION_ID = ATSROUTE_ID, so one
            // changeover can appear once for each route row that shares that id.
            IQueryDef ipQueryDef = ipWorkspace.CreateQueryDef();
            ipQueryDef.Tables = m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + "," + m_ipAeroQualifiedName.GetQualifiedName("ChangeOver");
            ipQueryDef.SubFields = m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + "." + "OBJECTID" + "," + m_ipAeroQualifiedName.GetQualifiedName("ChangeOver") + "." + "OBJECTID" + ", " + m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + '.' + "COPDIST_VAL";
            ipQueryDef.WhereClause = m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + '.' + "ENROUTEINFORMATION_ID" + " = " + m_ipAeroQualifiedName.GetQualifiedName("ChangeOver") + '.' + "ATSROUTE_ID";
            ICursor ipCursor = ipQueryDef.Evaluate();

            int iAtsOID = ipCursor.FindField(m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + '.' + "OBJECTID");
            int iChOID = ipCursor.FindField(m_ipAeroQualifiedName.GetQualifiedName("ChangeOver") + '.' + "OBJECTID");
            int iCOPDistVal = ipCursor.FindField(m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + '.' + "COPDIST_VAL");

            if (iAtsOID < 0 || iChOID < 0)
            {
                string sMissingField = (iAtsOID < 0) ? "OBJECTID" : "";
                sMissingField += (iAtsOID < 0 && iChOID < 0) ? ", " : "";
                sMissingField += (iChOID < 0 ) ? "COPDIST_VAL" : "";
                throw new MissingFieldException(String.Format(AeronauticalEngine.ChangeoverPointEngineMissingField, m_ipAeroQualifiedName.GetQualifiedName("ChangeOver"), sMissingField));
            }

            List<int> oOIDs = new List<int>();
            List<int> oEmptyCOPDistOIDs = new List<int>();
            List<int> oPopulatedCOPOIDs = new List<int>();
            IRow ipRow = ipCursor.NextRow();
            while (ipRow != null)
            {
                object o = ipRow.get_Value(iAtsOID);
                // Null values become -1, which never matches a selected OID because BuildOIDList
                // only holds non-negative ids.
                int iAtsOIDVal = (o == null || o == DBNull.Value) ? -1 : (int)o;
                o = ipRow.get_Value(iCOPDistVal);
                double dCOPDistVal = (o == null || o == DBNull.Value) ? -1 : (double)o;
                o = ipRow.get_Value(iChOID);
                int iChOIDVal = (o == null || o == DBNull.Value) ? -1 : (int)o;

                if (iChOIDVal >= 0)
                {
                    if ( dCOPDistVal >= 0)
                    {
                        oPopulatedCOPOIDs.Add(iChOIDVal);
                    }
                    else
                    {
                        oEmptyCOPDistOIDs.Add(iChOIDVal);
                    }
                }

                // Changeovers joined to any route in the narrowed selection are always revisited.
                if (oListOIDs.Contains(iAtsOIDVal))
                {
                    if (iChOIDVal >= 0)
                    {
                        oOIDs.Add(iChOIDVal);
                    }
                }
                ipRow = ipCursor.NextRow();
            }
            // Removes duplicates from the join, then keeps only changeovers for which no joined
            // route has COPDIST_VAL >= 0. Example: changeover 7 joined to routes with COPDIST null
            // and 12 appears in both lists, so it is dropped here.
            oEmptyCOPDistOIDs = oEmptyCOPDistOIDs.Distinct().ToList();
            oEmptyCOPDistOIDs.RemoveAll(o => oPopulatedCOPOIDs.Contains(o));
            if (oEmptyCOPDistOIDs.Count > 0)
            {
                oOIDs.AddRange(oEmptyCOPDistOIDs);
            }

            Marshal.ReleaseComObject(ipCursor);
            Marshal.ReleaseComObject(ipQueryDef);

            // Starts from an empty snapshot selection and adds exactly the gathered OIDs, so the
            // update cursor visits only those changeovers.
            ISelectionSet ipSelectionSet = ipChangeoverFC.Select(null, esriSelectionType.esriSelectionTypeSnapshot, esriSelectionOption.esriSelectionOptionEmpty, null);
            int[] arrSelect = oOIDs.ToArray();
            IGeoDatabaseBridge2 ipGeoDatabaseBridge2 = new GeoDatabaseHelper();
            ipGeoDatabaseBridge2.AddList(ipSelectionSet, ref arrSelect);

            ((ISelectionSet2)ipSelectionSet).Update(null, false, out ipCursor);
            return ipCursor as IFeatureCursor;
        }

        /// <summary>
        /// Returns a dictionary of all the Designated Points that are related to 
        /// the ATS route. Key is the GFID, value is object id
        /// </summary>
        private Dictionary<string, int> BuildDesignatedPointDictionary(IFeatureWorkspace ipWorkspace)
        {
            // Lists designated points that start or end a CONV route; a point shared by several
            // routes repeats in the join and simply overwrites its own entry.
            IQueryDef ipQueryDef = ipWorkspace.CreateQueryDef();
            ipQueryDef.Tables = m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + "," + m_ipAeroQualifiedName.GetQualifiedName("DesignatedPoint");
            ipQueryDef.SubFields = m_ipAeroQualifiedName.GetQualifiedName("DesignatedPoint") + '.' + "OBJECTID" + "," + m_ipAeroQualifiedName.GetQualifiedName("DesignatedPoint") + '.' + "GFID";
            ipQueryDef.WhereClause = "(" + m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + '.' + "STARTPOINT_ID" + " = " + m_ipAeroQualifiedName.GetQualifiedName("DesignatedPoint") + '.' + "GFID" + " OR " + m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + '.' + "ENDPOINT_ID" + " = " + m_ipAeroQualifiedName.GetQualifiedName("DesignatedPoint") + '.' + "GFID" + ") " + " AND " + m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + '.' + "ROUTETYPE_CODE" + " = '" + "CONV" + "'";
            ICursor ipCursor = ipQueryDef.Evaluate();

            int iOID = ipCursor.FindField(m_ipAeroQualifiedName.GetQualifiedName("DesignatedPoint") + '.' + "OBJECTID");
            int iIdentifier = ipCursor.FindField(m_ipAeroQualifiedName.GetQualifiedName("DesignatedPoint") + '.' + "GFID");

            if (iOID < 0 || iIdentifier < 0)
            {
                string sMissingField = (iOID < 0) ? "OBJECTID" : "";
                sMissingField += (iOID < 0 && iIdentifier < 0) ? ", " : "";
                sMissingField += (iIdentifier < 0) ? "GFID" : "";
                throw new MissingFieldException(String.Format(AeronauticalEngine.ChangeoverPointEngineMissingField, m_ipAeroQualifiedName.GetQualifiedName("DesignatedPoint"), sMissingField));
            }

            Dictionary<string, int> oDicResults = new Dictionary<string, int>();
            IRow ipRow = ipCursor.NextRow();
            while (ipRow != null)
            {
                object o = ipRow.get_Value(iOID);
                int iIdOID = (o == null || o == DBNull.Value) ? -1 : (int)o;
                o = ipRow.get_Value(iIdentifier);
                // A null GFID is stored under the empty-string key.
                string sIdentifier = (o == null || o == DBNull.Value) ? "" : (string)o;
                oDicResults[sIdentifier] = iIdOID;

                ipRow = ipCursor.NextRow();
            }
            Marshal.ReleaseComObject(ipCursor);
            Marshal.ReleaseComObject(ipQueryDef);
            return oDicResults;
        }

        /// <summary>
        /// Returns a dictionary of the distance for all Enroute Information values associated with 
        /// passed in list of objectids
        /// </summary>
        private Dictionary<int, double> BuildNavaidDistanceDictionary(IFeatureWorkspace ipWorkspace, List<int> oListOIDs)
        {
            // Only CONV routes with COPDIST_VAL > 0 and a joined enroute-information row qualify,
            // so routes that reach the later walk have a positive distance.
            IQueryDef ipQueryDef = ipWorkspace.CreateQueryDef();
            ipQueryDef.Tables = m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + "," + m_ipAeroQualifiedName.GetQualifiedName("EnrouteInformation");
            ipQueryDef.SubFields = m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + '.' + "OBJECTID" + "," + m_ipAeroQualifiedName.GetQualifiedName("EnrouteInformation") + "." + "DISTANCE_VAL";
            ipQueryDef.WhereClause = m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + '.' + "ENROUTEINFORMATION_ID" + " = " + m_ipAeroQualifiedName.GetQualifiedName("EnrouteInformation") + '.' + "GFID" + " AND " + m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + '.' + "ROUTETYPE_CODE" + " = '" + "CONV" + "' AND " + m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + '.' + "COPDIST_VAL" + " > 0";
            ICursor ipCursor = ipQueryDef.Evaluate();

            int iOID = ipCursor.FindField(m_ipAeroQualifiedName.GetQualifiedName("ATSRoute") + '.' + "OBJECTID");
            int iDistance = ipCursor.FindField(m_ipAeroQualifiedName.GetQualifiedName("EnrouteInformation") + '.' + "DISTANCE_VAL");

            if (iOID < 0 || iDistance < 0)
            {
                string sMissingField = (iOID < 0) ? "OBJECTID" : "";
                sMissingField += (iOID < 0 && iDistance < 0) ? ", " : "";
                sMissingField += (iDistance < 0) ? "DISTANCE_VAL" : "";
                throw new MissingFieldException(String.Format(AeronauticalEngine.ChangeoverPointEngineMissingField, m_ipAeroQualifiedName.GetQualifiedName("EnrouteInformation"), sMissingField));
            }

            Dictionary<int, double> oDicResults = new Dictionary<int, double>();
            IRow ipRow = ipCursor.NextRow();
            while (ipRow != null)
            {
                object o = ipRow.get_Value(iOID);
                int iOIDVal = (o == null || o == DBNull.Value) ? -1 : (int)o;
                // Rows from the join outside the selection are ignored, and a null DISTANCE_VAL
                // leaves the route out of the result, which later causes it to be deselected.
                if (oListOIDs.Contains( iOIDVal ) )
                {
                    o = ipRow.get_Value(iDistance);
                    if (o != null && o != DBNull.Value)
                    {
                        oDicResults[iOIDVal] = (double)o;
                    }
                }
                ipRow = ipCursor.NextRow();
            }
            Marshal.ReleaseComObject(ipCursor);
            Marshal.ReleaseComObject(ipQueryDef);
            return oDicResults;
        }

        /// <summary>
        /// Returns the shape of the segment containing the changeover distance and, through dRatio,
        /// the fraction along that shape; returns null with ratio 0 when the distance runs past the
        /// last linked segment.
        /// </summary>
        private ICurve GetSegmentCurveAndRatio(IFeature ipFeature, IFeatureClass ipDesignatedPointFC,
            Dictionary<string, ATSRouteRow> oDicATSRoute, Dictionary<string, int> oDicDesignatedPoints, 
            Dictionary<string, int> oDicATSFields, out double dRatio)
        {
            object o = ipFeature.get_Value(oDicATSFields["COPDIST_VAL"]);
            double dCOPDist_Val = (o == null || o == DBNull.Value) ? -1 : (double)o;
            o = ipFeature.get_Value(oDicATSFields["STARTPOINT_ID"]);
            string sCurrentStartPoint = (o == null || o == DBNull.Value) ? "" : (string)o;
            // Rewinds to the first segment of the same enroute-information run, because
            // COPDIST_VAL is measured from the start of that run, not from this segment.
            sCurrentStartPoint = GetEnrouteInformationStartPoint(sCurrentStartPoint, oDicATSRoute);

            ATSRouteRow oContainingRouteRow = GetContainingRouteAndRatio(sCurrentStartPoint, dCOPDist_Val, oDicATSRoute, out dRatio);
            if (oContainingRouteRow != null)
            {
                // Ratios are measured from StartPointID, but the geometry may be digitized the
                // other way, so FlipRatio maps the ratio onto the curve's own direction.
                dRatio = FlipRatio(oContainingRouteRow, (IFeatureClass)ipFeature.Table, ipDesignatedPointFC, oDicDesignatedPoints, dRatio);
                // The feature is fetched again by OID because the containing segment may differ
                // from the row being processed.
                IFeature ipFeatureCheck = ((IFeatureClass)ipFeature.Table).GetFeature(oContainingRouteRow.OID);
                return ipFeatureCheck.Shape as ICurve;
            }
            dRatio = 0;
            return null;
        }

        /// <summary>
        /// Recursively steps to a segment whose EndPointID equals this start point for as long as
        /// both carry the same EnrouteInformationID. The indexer requires sStartPointID to be a key
        /// of oDicATSRoute.
        /// </summary>
        private string GetEnrouteInformationStartPoint(string sStartPointID, Dictionary<string, ATSRouteRow> oDicATSRoute)
        {
            ATSRouteRow row = oDicATSRoute[sStartPointID];
            // If several segments end at this point, only the first one found in dictionary
            // enumeration order is considered.
            ATSRouteRow rowPrevious = oDicATSRoute.Values.FirstOrDefault((ATSRouteRow val) => sStartPointID == val.EndPointID);
            if (rowPrevious != null && rowPrevious.EnrouteInformationID == row.EnrouteInformationID)
            {
                return GetEnrouteInformationStartPoint(rowPrevious.StartPointID, oDicATSRoute);
            }
            return sStartPointID;
        }

        /// <summary>
        /// Compares the distance from the segment's start designated point to the polyline's
        /// FromPoint and ToPoint. Example: a ratio of 0.3 with the point nearer the ToPoint becomes
        /// 0.7.
        /// </summary>
        private double FlipRatio(ATSRouteRow oATSRouteRow, IFeatureClass ipATSFeatureClass, IFeatureClass ipDesignatedPointFC, Dictionary<string, int> oDicDesignatedPoints, double dRatio)
        {
            // Start points that are not designated points of CONV routes cannot be located, so the
            // ratio is returned unchanged.
            if (!oDicDesignatedPoints.ContainsKey(oATSRouteRow.StartPointID)) return dRatio;

            IFeature ipDesignatedPointFeature = ipDesignatedPointFC.GetFeature(oDicDesignatedPoints[oATSRouteRow.StartPointID]);
            IFeature ipATSFeature = ipATSFeatureClass.GetFeature(oATSRouteRow.OID);

            IProximityOperator ipProximity = (IProximityOperator)ipDesignatedPointFeature.Shape;

            IPoint ipFromPoint = ((IPolyline)ipATSFeature.Shape).FromPoint;
            IPoint ipToPoint = ((IPolyline)ipATSFeature.Shape).ToPoint;

            double dFrom = ipProximity.ReturnDistance(ipFromPoint);
            double dTo = ipProximity.ReturnDistance(ipToPoint);

            return dFrom < dTo ? dRatio : 1.0 - dRatio;
        }

        /// <summary>
        /// Loads every feature sharing the identifier, keyed by start point; when two segments
        /// share a start point the last one read wins. Single quotes are doubled so the value stays
        /// a valid SQL literal.
        /// </summary>
        private Dictionary<string, ATSRouteRow> BuildATSRouteDictionary(IFeature ipRouteFeature, string sIdent, Dictionary<string, int> oDicATSFields)
        {
            Dictionary<string, ATSRouteRow> oDicRoute = new Dictionary<string, ATSRouteRow>();
            IQueryFilter ipQF = new QueryFilterClass();
            ipQF.WhereClause = "IDENT_TXT = '" + (sIdent ?? "").Replace("'", "''") + "'";
            IFeatureCursor ipCursor = ((IFeatureClass)ipRouteFeature.Table).Search(ipQF, true);
            IFeature ipFeature = ipCursor.NextFeature();
            while (ipFeature != null)
            {
                // ATSRouteRow copies the values out, so the recycled feature from this cursor can
                // safely be reused.
                ATSRouteRow oRow = new ATSRouteRow(ipFeature, oDicATSFields);
                oDicRoute[oRow.StartPointID] = oRow;
                ipFeature = ipCursor.NextFeature();
            }
            Marshal.ReleaseComObject(ipCursor);
            return oDicRoute;
        }

        /// <summary>
        /// Walks forward along linked segments, subtracting each length until the remaining
        /// distance is shorter than a segment. Example: lengths 10 then 15 with distance 18 gives
        /// 18 &gt;= 10, so it moves on with 8, and 8 &lt; 15 gives a ratio of 8/15, about 0.533.
        /// </summary>
        private ATSRouteRow GetContainingRouteAndRatio(string sCurrentStartPoint, double dCOPDist_Val, Dictionary<string, ATSRouteRow> oDicATSRoute, out double dRatio)
        {
            if (!oDicATSRoute.ContainsKey(sCurrentStartPoint))
            {
                dRatio = 0;
                return null;
            }
            ATSRouteRow oRouteRow = oDicATSRoute[sCurrentStartPoint];
            // A zero-length segment never satisfies this test, so the walk always passes over it.
            if (dCOPDist_Val < oRouteRow.Length)
            {
                dRatio = dCOPDist_Val / oRouteRow.Length;
                return oRouteRow;
            }

            return GetContainingRouteAndRatio(oRouteRow.EndPointID, dCOPDist_Val - oRouteRow.Length, oDicATSRoute, out dRatio);
        }
    }

    /// <summary>
    /// Snapshot of the segment attributes used for chaining; null strings become "" and a null
    /// length becomes 0.
    /// </summary>
    internal class ATSRouteRow
    {
        public ATSRouteRow(IFeature ipATSFeature, Dictionary<string, int> oDicATSFields)
        {
            OID = ipATSFeature.OID;
            object o = ipATSFeature.get_Value(oDicATSFields["STARTPOINT_ID"]);
            StartPointID = (o == null || o == DBNull.Value) ? "" : (string)o;
            o = ipATSFeature.get_Value(oDicATSFields["ENDPOINT_ID"]);
            EndPointID = (o == null || o == DBNull.Value) ? "" : (string)o;
            o = ipATSFeature.get_Value(oDicATSFields["LENGTH_VAL"]);
            Length = (o == null || o == DBNull.Value) ? 0 : (double)o;
            o = ipATSFeature.get_Value(oDicATSFields["ENROUTEINFORMATION_ID"]);
            EnrouteInformationID = (o == null || o == DBNull.Value) ? "" : (string)o;
        }

        #region Properties

        public int OID
        {
            get;
            private set;
        }

        public string StartPointID
        {
            get;
            private set;
        }

        public string EndPointID
        {
            get;
            private set;
        }

        public double Length
        {
            get;
            private set;
        }

        public string EnrouteInformationID
        {
            get;
            private set;
        }

        #endregion
    }
}
