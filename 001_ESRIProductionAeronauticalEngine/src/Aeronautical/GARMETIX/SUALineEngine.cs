/*
 * Turns selected special-use airspace polygons into chart boundary lines and writes each line to a
 * master line class and to its cartographic copy. Callers enter through CreateSingleSUA or either
 * CreateMultipleSUAs overload, and each one wraps its work in EditHandler, which opens an edit
 * operation, runs a worker and ends the session only when it opened it. For each selection,
 * FilterSelection splits features into SUA and MOA sets by type code and altitude, MergePolygons
 * unions each set, CreateBorder traces a generalized outer line and CreateInteriorLines adds the
 * remaining internal edges. The batch path first groups features by name, skips new lines whose
 * geometry equals a line already stored for the map, and deletes stored lines that nothing
 * reproduced. Opened feature classes are cached by upper-cased name in m_openedFCs, and symbol
 * codes come from the coded-value domain of the carto class's symbol field.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Engine.AIXM;


using sa = System.Action;
using gp = ESRI.ArcGIS.Geoprocessor.Geoprocessor;

namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    /// <summary>
    /// Holds per-instance state. The VFR flag picks the symbol field name, the source texts and the
    /// symbol-name prefix, so one instance serves either VFR or non-VFR charts, not both.
    /// </summary>
    public class SUALineEngine
    {
        /// <summary>
        /// Templates whose {0} the constructors fill with "VFR " or nothing. The result is written
        /// to SOURCE_TXT, and the automatic text is also used to find lines that an earlier batch
        /// run created.
        /// </summary>
        private string m_sManualSource = "Create {0}SUA: Manual";
        private string m_sAutoSource = "Create {0}SUA: Automatic";
        /// <summary>
        /// Symbol field on ATSRoute_C. GetATSRouteSymbolID reads its domain, and PopulateATSBuffer
        /// writes the chosen code into it.
        /// </summary>
        private const string m_c_sATSLineSymbolFieldName = "SUA_RuleID";
        private const string m_c_sATSLineSymbolRepName = "ATSROUTE_HATCH";
        /// <summary>
        /// Not const because the bool constructor swaps in the VFR field name before the field
        /// lists are built. The same name is used to read symbol codes and to write SymbolID into
        /// carto rows.
        /// </summary>
        private string m_c_sAirspaceLineSymbolFieldName = "AirspaceLine_C_SUA_Id";
        /// <summary>
        /// Fields read from airway flare areas to find the linked ATS route in GetLinkedATSRoute.
        /// </summary>
        private const string m_c_sAirwayIDFieldName = "Airway_ID";
        private const string m_c_sAirwayClassCodefieldName = "AirwayClass_Code";
        /// <summary>
        /// Cache of wrapped feature classes keyed by upper-cased table name. The first ITable
        /// passed for a name fixes which table that entry refers to for the life of the instance.
        /// </summary>
        private Dictionary<string, SUAFeatureClass> m_openedFCs = new Dictionary<string, SUAFeatureClass>();
        /// <summary>
        /// Field names per table whose indices SUAFeatureClass resolves. OpenFC indexes this with
        /// the name as given, so a table name missing here throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, string[]> m_oFCFields;
        /// <summary>
        /// Only the bool constructor sets this. Besides the texts, it also selects the classifier
        /// mode in GroupFeatures and the "VFR " symbol-name prefix.
        /// </summary>
        private bool m_blnIsVFR = false;

        /// <summary>
        /// Builds the non-VFR setup. m_blnIsVFR is still false here, so the two source texts become
        /// "Create SUA: Manual" and "Create SUA: Automatic".
        /// </summary>
        public SUALineEngine()
        {
            m_oFCFields = new Dictionary<string, string[]>();
            m_oFCFields["AirspaceLine_C"] = new string[] { "MAPID_TXT", "SOURCE_TXT", "MASTER_ID", "CARTOMODIFIED_CODE", m_c_sAirspaceLineSymbolFieldName, "GFID" };
            m_oFCFields["AirspaceLine"] = new string[] { "GFID", "MAPID_TXT", "SOURCE_TXT" };
            m_oFCFields["ATSRoute_C"] = new string[] { "MAPID_TXT", "SOURCE_TXT", "MASTER_ID", "CARTOMODIFIED_CODE", m_c_sATSLineSymbolFieldName, "GFID" };
            // This list must hold every key that VerticalIntersects reads, plus GFID, because
            // route features are read through these indices.
            m_oFCFields["ATSRoute"] = new string[] { "DISTVERTUPPER_VAL", "DISTVERTUPPER_UOM", "DISTVERTLOWER_VAL", "DISTVERTLOWER_UOM", "DISTVERTMIN_VAL", "DISTVERTMIN_UOM", "DISTVERTLOWOVRDE_VAL", "DISTVERTLOWOVRDE_UOM", "MAXIMUMAUTHALT_VAL", "MAXIMUMAUTHALT_UOM", "MINIMUMALTEAST_VAL", "MINIMUMALTEAST_UOM", "MINIMUMALTWEST_VAL", "MINIMUMALTWEST_UOM", "MINIMUMALTEASTGNSS_VAL", "MINIMUMALTEASTGNSS_UOM", "MINIMUMALTWESTGNSS_VAL", "MINIMUMALTWESTGNSS_UOM", "GFID" };
            // Read by GetSelectionAltitudeLimits, which builds its own wrapper from this list
            // rather than going through OpenFC.
            m_oFCFields["Airspace"] = new string[] { "DISTVERTUPPER_VAL", "DISTVERTUPPER_UOM", "DISTVERTLOWER_VAL", "DISTVERTLOWER_UOM", "DISTVERTMIN_VAL", "DISTVERTMIN_UOM", "DISTVERTMAX_VAL", "DISTVERTMAX_UOM", "LOWERLIMIT_VAL" };
            m_oFCFields["AirspaceArea"] = new string[] { m_c_sAirwayIDFieldName, m_c_sAirwayClassCodefieldName };
            // After formatting, the field holds the finished text. For example, the automatic text
            // becomes "Create SUA: Automatic".
            m_sAutoSource = String.Format(m_sAutoSource, m_blnIsVFR? "VFR " : "");
            m_sManualSource = String.Format(m_sManualSource, m_blnIsVFR ? "VFR " : "");
        }

        /// <summary>
        /// When blnIsVFR is true, the symbol field becomes VFR_SEC_SUA_ID and the source texts read
        /// "Create VFR SUA: Manual" and "Create VFR SUA: Automatic".
        /// </summary>
        public SUALineEngine(bool blnIsVFR)
        {
            m_blnIsVFR = blnIsVFR;
            if (m_blnIsVFR)
            {
                // Must run before m_oFCFields is filled below, since the AirspaceLine_C list
                // copies the field name's current value.
                m_c_sAirspaceLineSymbolFieldName = "VFR_SEC_SUA_ID";

            }
            m_sAutoSource = String.Format(m_sAutoSource, m_blnIsVFR ? "VFR " : "");
            m_sManualSource = String.Format(m_sManualSource, m_blnIsVFR ? "VFR " : "");
            m_oFCFields = new Dictionary<string, string[]>();
            m_oFCFields["AirspaceLine_C"] = new string[] { "MAPID_TXT", "SOURCE_TXT", "MASTER_ID", "CARTOMODIFIED_CODE", m_c_sAirspaceLineSymbolFieldName, "GFID" };
            m_oFCFields["AirspaceLine"] = new string[] { "GFID", "MAPID_TXT", "SOURCE_TXT" };
            m_oFCFields["ATSRoute_C"] = new string[] { "MAPID_TXT", "SOURCE_TXT", "MASTER_ID", "CARTOMODIFIED_CODE", m_c_sATSLineSymbolFieldName, "GFID" };
            m_oFCFields["ATSRoute"] = new string[] { "DISTVERTUPPER_VAL", "DISTVERTUPPER_UOM", "DISTVERTLOWER_VAL", "DISTVERTLOWER_UOM", "DISTVERTMIN_VAL", "DISTVERTMIN_UOM", "DISTVERTLOWOVRDE_VAL", "DISTVERTLOWOVRDE_UOM", "MAXIMUMAUTHALT_VAL", "MAXIMUMAUTHALT_UOM", "MINIMUMALTEAST_VAL", "MINIMUMALTEAST_UOM", "MINIMUMALTWEST_VAL", "MINIMUMALTWEST_UOM", "MINIMUMALTEASTGNSS_VAL", "MINIMUMALTEASTGNSS_UOM", "MINIMUMALTWESTGNSS_VAL", "MINIMUMALTWESTGNSS_UOM", "GFID" };
            m_oFCFields["Airspace"] = new string[] { "DISTVERTUPPER_VAL", "DISTVERTUPPER_UOM", "DISTVERTLOWER_VAL", "DISTVERTLOWER_UOM", "DISTVERTMIN_VAL", "DISTVERTMIN_UOM", "DISTVERTMAX_VAL", "DISTVERTMAX_UOM", "LOWERLIMIT_VAL" };
            m_oFCFields["AirspaceArea"] = new string[] { m_c_sAirwayIDFieldName, m_c_sAirwayClassCodefieldName };
        }


        /// <summary>
        /// Manual path. All selected features form one selection, written with the manual source
        /// text, with no matching against or deleting of stored lines. eSymbolSize picks the
        /// boundary symbol variant, and the selection's target must be a dataset, because its
        /// workspace is taken from it.
        /// </summary>
        public void CreateSingleSUA(ISelectionSet ipSelectedFeatures, string sMapid, aeroSUAFlightLevel eLevel, aeroSymbolSize eSymbolSize)
        {
            // The worker returns true, so EditHandler saves the edits when it opened the session
            // itself.
            EditHandler(((IDataset)ipSelectedFeatures.Target).Workspace, () =>
            {
                return InternalCreateSingleSUA(ipSelectedFeatures, sMapid, eLevel, m_sManualSource, CreateRepIDs(ipSelectedFeatures.Target), eSymbolSize);
            });
        }

        /// <summary>
        /// Batch path for a product instance. Selects features of ipFC that match sDefQuery and
        /// intersect the instance's first related AOI, loads the automatic lines already stored
        /// under the instance's path, and passes both on. Unchanged lines are then kept and stale
        /// ones removed.
        /// </summary>
        public void CreateMultipleSUAs(IFeatureClass ipFC, string sDefQuery, ESRI.Production.Engine.IPCatInstance ipInstance, aeroSUAFlightLevel eLevel, ITrackCancel ipTrackCancel, Func<int, int> oProgressMax)
        {
            var result = SelectMultipleSUAs(ipFC, sDefQuery, ipInstance);
            // The instance's PCatID.Path serves as the map id for both the lookup and the new
            // rows.
            var ipExistingSUARecords = GetExistingLines(ipFC, ipInstance.PCatID.Path);
            CreateMultipleSUAs(result, ipInstance, eLevel, ipTrackCancel, oProgressMax, ipExistingSUARecords);
        }

        /// <summary>
        /// Reads every AirspaceLine feature whose SOURCE_TXT equals the automatic source text and
        /// whose MAPID_TXT equals sMapid into SUALineRecord objects. Each feature is released after
        /// its record is built. The records are later compared by geometry with newly built lines.
        /// </summary>
        private List<SUALineRecord> GetExistingLines(IFeatureClass ipFC, string sMapid)
        {
            List<SUALineRecord> oRecords = new List<SUALineRecord>();
            // Only the map id is escaped, by doubling quotes, since m_sAutoSource is fixed text
            // set by the constructor. For example, MAP'1 becomes MAP''1 inside the literal.
            string sWhereClause = string.Format("{0} = '{1}' AND {2} = '{3}'", "SOURCE_TXT", m_sAutoSource, "MAPID_TXT", EscapeSqlValue(sMapid));
            // ipFC is passed as the ITable that OpenFC uses to reach AirspaceLine. If the cache
            // already holds that name, the cached entry is returned instead.
            SUAFeatureClass oFC = OpenFC(ipFC as ITable, "AirspaceLine");
            IQueryFilter ipQueryFilter = new QueryFilterClass();
            ipQueryFilter.WhereClause = sWhereClause;
            // Non-recycling cursor, so each feature is its own object and can be released once its
            // record is copied.
            var ipCursor = oFC.FeatureClass.Search(ipQueryFilter, false);
            IFeature ipFeature = ipCursor.NextFeature();
            while (ipFeature != null)
            {
                oRecords.Add(new SUALineRecord(ipFeature, oFC.Indices));
                if (ipFeature != null)
                {
                    Marshal.ReleaseComObject(ipFeature);
                    ipFeature = null;
                }
                ipFeature = ipCursor.NextFeature();
            }
            Marshal.ReleaseComObject(ipCursor);
            return oRecords;
        }

        /// <summary>
        /// Processes ipSelectedFeatures in groups formed by GroupFeatures, each written with the
        /// automatic source text. When ipExistingSUARecords is given, new lines equal to stored
        /// ones are skipped and their master ids noted. Every stored record left unmatched is then
        /// deleted from both line classes.
        /// </summary>
        public void CreateMultipleSUAs(ISelectionSet ipSelectedFeatures, ESRI.Production.Engine.IPCatInstance ipInstance, aeroSUAFlightLevel eLevel, ITrackCancel ipTrackCancel, Func<int, int> oProgressMax, List<SUALineRecord> ipExistingSUARecords = null)
        {
            // Symbol codes are read once, before the edit session starts, and shared by all
            // groups.
            var repIDs = CreateRepIDs(ipSelectedFeatures.Target);

            EditHandler(((IDataset)ipSelectedFeatures.Target).Workspace, () =>
            {
                var ipGroupedSelections = GroupFeatures(ipSelectedFeatures);
                var ipExistingFeatureIDList = new List<string>();
                // Tells the caller to expect one progress step per group.
                oProgressMax(ipGroupedSelections.Count);

                foreach (ISelectionSet ipGroupedSelection in ipGroupedSelections)
                {
                    // On cancel, the worker returns false before the stale-line cleanup, so a
                    // session that EditHandler opened is stopped without saving.
                    if (ipTrackCancel.Continue())
                    {
                        ipTrackCancel.Progressor.Step();
                        // ipExistingFeatureIDList gathers, across all groups, the master ids of
                        // stored lines that some new line matched exactly.
                        InternalCreateSingleSUA(ipGroupedSelection, ipInstance.PCatID.Path, eLevel, m_sAutoSource,
                                        repIDs, aeroSymbolSize.Default, ipExistingSUARecords, ipExistingFeatureIDList);
                    }
                    else
                    {
                        return false;
                    }
                }

                if (ipExistingSUARecords != null && ipExistingSUARecords.Count > 0)
                {
                    // Keeps only stored lines that no new line reproduced; these are the ones
                    // deleted below. MasterID must hold a value here, or .Value throws.
                    ipExistingSUARecords.RemoveAll(o => ipExistingFeatureIDList.Contains(o.MasterID.Value.ToString()));

                    // Records are split with a batch size of 999, and each batch becomes one IN
                    // list per class, which keeps each where clause bounded.
                    var ipSplitList = ipExistingSUARecords.Split(999);
                    var oSUAlineFC = OpenFC(ipSelectedFeatures.Target, "AirspaceLine");
                    var oSUAlineCFC = OpenFC(ipSelectedFeatures.Target, "AirspaceLine_C");

                    foreach (var item in ipSplitList)
                    {
                        // Each id is quoted as a string literal. A stale master id matches the
                        // GFID of the master line and the MASTER_ID of its carto copy, so both
                        // rows go.
                        var guidString = string.Join(",", item.Select(o=> string.Format("'{0}'",o.MasterID.Value)).ToArray());
                        var orClause_GFID = string.Format("{0} IN ({1})", "GFID", guidString);
                        var orClause_MASTER_ID = string.Format("{0} IN ({1})", "MASTER_ID", guidString);
                        DeleteFeatures(oSUAlineFC.FeatureClass, orClause_GFID);
                        DeleteFeatures(oSUAlineCFC.FeatureClass, orClause_MASTER_ID);
                    }
                }
                // Returning true lets EditHandler save when it opened the session.
                return true;
            });
        }


        /// <summary>
        /// Runs funcWorker inside one edit operation. The finally block ends the operation even
        /// when the worker throws. Edits are saved only when this call opened the session and the
        /// worker returned true; an exception leaves bSaveChanges false, so a session opened here
        /// stops without saving.
        /// </summary>
        private void EditHandler(IWorkspace ipWorkspace, Func<bool> funcWorker)
        {
            bool bAlreadyEditing = StartEditing(ipWorkspace);
            bool bSaveChanges = false;
            try
            {
                bSaveChanges = funcWorker();
            }
            finally
            {
                StopEditing(ipWorkspace, !bAlreadyEditing && bSaveChanges, bAlreadyEditing);
            }
        }


        /// <summary>
        /// Always ends the current edit operation. The session itself ends only when EditHandler
        /// opened it, which leaves a caller's own session open.
        /// </summary>
        private void StopEditing(IWorkspace ipWorkspace, bool bSaveEdits, bool bAlreadyEditing)
        {
            IWorkspaceEdit ipWorkspaceEdit = ipWorkspace as IWorkspaceEdit;
            ipWorkspaceEdit.StopEditOperation();
            if (!bAlreadyEditing)
            {
                ipWorkspaceEdit.StopEditing(bSaveEdits);
            }
        }

        /// <summary>
        /// Returns whether a session was already open. An edit operation starts in either case, so
        /// it must always be paired with StopEditing. StartEditing(false) opens the session without
        /// undo/redo.
        /// </summary>
        private bool StartEditing(IWorkspace ipWorkspace)
        {
            IWorkspaceEdit ipWorkspaceEdit = ipWorkspace as IWorkspaceEdit;

            bool bAlreadyEditing = ipWorkspaceEdit.IsBeingEdited();
            if (!bAlreadyEditing)
            {
                ipWorkspaceEdit.StartEditing(false);
            }
            ipWorkspaceEdit.StartEditOperation();
            return bAlreadyEditing;
        }

        /// <summary>
        /// Builds and writes lines for one selection. FilterSelection yields a SUA set and, unless
        /// the level is High, a MOA set, and each set is handled alone. Its polygons are unioned, a
        /// boundary line is built from the union's exterior rings, and interior lines are built
        /// from each polygon's edges minus that boundary; both line classes then get the same
        /// records. Always returns true.
        /// </summary>
        private bool InternalCreateSingleSUA(ISelectionSet ipSelectedFeatures, string sMapid, aeroSUAFlightLevel eLevel, string sSource,
                                             Dictionary<string, int> oRepIDs, aeroSymbolSize eSymbolSize = aeroSymbolSize.Default,
                                             List<SUALineRecord> ipExistingSUARecords = null, List<string> ipExistingFeatueIDList = null)
        {
            var oFilteredSelections = FilterSelection(ipSelectedFeatures, eLevel);
            foreach (var oSUASelection in oFilteredSelections)
            {
                // Sets with no features are skipped before any geometry work.
                if (oSUASelection.Selection.Count == 0)
                {
                    continue;
                }
                // The union is projected in place by CreateBorder and is not used again after that
                // call.
                IPolygon4 ipMergedPolygons = MergePolygons(oSUASelection.Selection);
                int iBoundarySymbolID = GetBoundarySymbolID(oSUASelection, eSymbolSize, oRepIDs);
                var oBoundaryLine = CreateBorder(ipMergedPolygons, iBoundarySymbolID);
                // CreateBorder returns null for an empty union or one with no exterior rings. In
                // that case nothing is written for this set.
                if (oBoundaryLine != null)
                {
                    var oLines = CreateInteriorLines(oSUASelection, oBoundaryLine.Geometry, oRepIDs);
                    oLines.Add(oBoundaryLine);

                    // Only the batch path supplies stored records, so the manual path writes every
                    // non-empty line.
                    if (ipExistingSUARecords != null)
                    {
                        oLines = RemoveExistingLines(oLines, ipExistingSUARecords, ipExistingFeatueIDList);
                    }

                    if (oLines.Count > 0)
                    {
                        // Master rows are written before carto rows. Each carto row takes its
                        // record's MasterID as MASTER_ID plus a fresh GFID, which links the copy
                        // to its master line.
                        WriteFeatures(oSUASelection, "AirspaceLine", oLines, (ipFeatureBuffer, oFC, oLine) => PopulateMasterBuffer(ipFeatureBuffer, oFC, oLine, sMapid, sSource));
                        WriteFeatures(oSUASelection, "AirspaceLine_C", oLines, (ipFeatureBuffer, oFC, oLine) => PopulateCartoBuffer(ipFeatureBuffer, oFC, oLine, sMapid, sSource));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the non-empty lines of oLines whose geometry differs from every stored record,
        /// using IRelationalOperator.Equals for spatial equality, not reference equality. For a
        /// line that does match, the master ids of all matching stored records are appended to
        /// ipExistingFeatueIDList when it is given, which marks them as current.
        /// </summary>
        private List<SUALineRecord> RemoveExistingLines(List<SUALineRecord> oLines, List<SUALineRecord> ipExistingSUARecords, List<string> ipExistingFeatueIDList)
        {
            var result = new List<SUALineRecord>();

            foreach (var item in oLines)
            {
                // Empty geometries are dropped here and never count as matches.
                if (item.Geometry.IsEmpty){
                    continue;
                }
                var ipRelOp = item.Geometry as IRelationalOperator;
                // Every stored record is scanned for every line, so cost grows with lines times
                // stored records.
                if (ipExistingSUARecords.Where(o => ipRelOp.Equals(o.Geometry)).Count() == 0)
                {
                    result.Add(item);
                }
                else
                {
                    if (ipExistingFeatueIDList != null)
                    {
                        ipExistingFeatueIDList.AddRange(ipExistingSUARecords.Where(o => ipRelOp.Equals(o.Geometry)).Select(o => o.MasterID.Value.ToString()).ToList());
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Splits the selection into SUA and MOA subsets by Type_Code, each narrowed by an altitude
        /// clause for the level. Both adds no clause. High keeps features whose upper limit is
        /// above 18000 ft or FL180, is negative, or equals that limit with DESCVERTUPPER_CODE other
        /// than 'TNI'. Any other level keeps features whose lower limit is below 18000 ft or FL180.
        /// </summary>
        private List<SUAType> FilterSelection(ISelectionSet ipSelectedFeatures, aeroSUAFlightLevel eLevel)
        {
            string SUAFilter;
            switch (eLevel)
            {
                case aeroSUAFlightLevel.Both:
                    SUAFilter = "";
                    break;
                case aeroSUAFlightLevel.High:
                // Every level except Both lands here, and the ternary then picks either the
                // upper-limit clause for High or the lower-limit clause.
                default:
                    // Example: an upper limit of FL 180 is kept for High unless DESCVERTUPPER_CODE
                    // is 'TNI'. For the other levels, a lower limit of 17000 FT is kept and 18000
                    // FT is not.
                    SUAFilter = eLevel == aeroSUAFlightLevel.High
                        ? " AND ((DistVertUpper_UOM = 'FT' AND DistVertUpper_Val > 18000) OR (DistVertUpper_UOM = 'FL' AND DistVertUpper_Val > 180) OR (DistVertUpper_Val < 0) OR (((DistVertUpper_UOM = 'FT' AND DistVertUpper_Val = 18000) OR (DistVertUpper_UOM = 'FL' AND DistVertUpper_Val = 180)) AND DESCVERTUPPER_CODE <> 'TNI'))"
                        : " AND ((DistVertLower_UOM = 'FT' AND DistVertLower_Val < 18000) OR (DistVertLower_UOM = 'FL' AND DistVertLower_Val < 180))";
                    break;
            }

            IQueryFilter ipSUAQueryFilter = new QueryFilterClass();
            IQueryFilter ipMOAQueryFilter = new QueryFilterClass();
            // Each clause starts with " AND ", so it appends directly after the type list.
            ipSUAQueryFilter.WhereClause = "Type_Code IN ('ADA', 'D', 'P', 'R', 'W')" + SUAFilter;
            ipMOAQueryFilter.WhereClause = "Type_Code IN ('A', 'MOA')" + SUAFilter;
            // Selecting from the existing selection keeps only features that are already selected
            // and also match.
            ISelectionSet ipSUASelection = ipSelectedFeatures.Select(ipSUAQueryFilter, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, null);

            List<SUAType> oResults = new List<SUAType>();
            oResults.Add(new SUAType(ipSUASelection, aeroSUAType.SUA, eLevel));
            // High gets no MOA set. MOAs are built only for Both and for the other levels.
            if (eLevel != aeroSUAFlightLevel.High)
            {
                ISelectionSet ipMOASelection = ipSelectedFeatures.Select(ipMOAQueryFilter, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, null);
                oResults.Add(new SUAType(ipMOASelection, aeroSUAType.MOA, eLevel));
            }
            return oResults;
        }



        /// <summary>
        /// Selects features of ipFC that match sDefQuery and intersect the shape of the instance's
        /// first related AOI, returning an ID-set selection.
        /// </summary>
        private ISelectionSet SelectMultipleSUAs(IFeatureClass ipFC, string sDefQuery, ESRI.Production.Engine.IPCatInstance ipPCatInstance)
        {
            IQueryFilter ipSpatialFilter = new SpatialFilterClass();
            ipSpatialFilter.WhereClause = sDefQuery;
            (ipSpatialFilter as ISpatialFilter).Geometry = ipPCatInstance.RelatedAOIs.Item(0).Shape;
            (ipSpatialFilter as ISpatialFilter).SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
            ISelectionSet ipSelectedFeatures = ipFC.Select(ipSpatialFilter, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, null);
            return ipSelectedFeatures;
        }

        /// <summary>
        /// Returns the cached wrapper for sTableName, creating it on first use. Keys are
        /// upper-cased, so "AirspaceLine" and "AIRSPACELINE" share one entry, while m_oFCFields is
        /// indexed by the name exactly as given. ipTable only matters on the first call for a name.
        /// </summary>
        private SUAFeatureClass OpenFC(ITable ipTable, string sTableName)
        {
            if (!m_openedFCs.ContainsKey(sTableName.ToUpper()))
            {
                m_openedFCs[sTableName.ToUpper()] = new SUAFeatureClass(ipTable, sTableName, m_oFCFields[sTableName]);
            }
            return m_openedFCs[sTableName.ToUpper()];
        }

        /// <summary>
        /// Reads a field and casts it to T, returning default(T) for null or DBNull; a null string
        /// field gives null, a null short gives 0. The cast unboxes, so the stored type must match
        /// T exactly.
        /// </summary>
        private T GetValue<T>(IRow ipRow, int iIndex)
        {
            object ipValue = ipRow.get_Value(iIndex);

            return (ipValue != null && ipValue != DBNull.Value)
                ? (T)ipValue
                : default(T);
        }

        /// <summary>
        /// Groups selected features into selections by name using SUAStringClassifier. A grouping
        /// stays together when its state is Definite or its union has fewer exterior rings than
        /// members; otherwise each feature becomes its own one-feature selection. Each entry later
        /// gets one InternalCreateSingleSUA call.
        /// </summary>
        private List<ISelectionSet> GroupFeatures(ISelectionSet ipSelectedFeatures)
        {
            var oGrouper = new SUAStringClassifier(m_blnIsVFR);
            ICursor ipCursor;
            // Recycling cursor; each row is read only for its OID and name before moving on.
            ipSelectedFeatures.Search(null, true, out ipCursor);
            int nameIndex = ipCursor.FindField("NAME_TXT");
            var ipRow = ipCursor.NextRow();
            while (ipRow != null)
            {
                var sName = GetValue<string>(ipRow, nameIndex);
                var iOID = ipRow.OID;
                oGrouper.Classify(iOID, sName);
                ipRow = ipCursor.NextRow();
            }
            IGeoDatabaseBridge2 ipGDBBridge = new GeoDatabaseHelperClass();
            var ipTable = ipSelectedFeatures.Target;
            var GroupedSelection = new List<ISelectionSet>();
            foreach (var grouping in oGrouper.GetGroupings())
            {
                // Each group starts from an empty ID-set selection on the same table, and its OIDs
                // are added through the geodatabase helper.
                var ipNewSelection = ipTable.Select(null, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionEmpty, null);
                int[] aOIDs = grouping.ObjectIDs.ToArray();
                ipGDBBridge.AddList(ipNewSelection, ref aOIDs);

                // Clustered is evaluated only for groupings not marked Definite, and it costs a
                // polygon union each time.
                if (grouping.State == SUACategoryState.Definite || Clustered(ipNewSelection, grouping.ObjectIDs.Count))
                {
                    GroupedSelection.Add(ipNewSelection);
                }
                else
                {
                    foreach (var iOID in grouping.ObjectIDs)
                    {
                        var ipIndividualSelection = ipTable.Select(null, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionEmpty, null);
                        int[] aIndividualOIDs = { iOID };
                        ipGDBBridge.AddList(ipIndividualSelection, ref aIndividualOIDs);
                        GroupedSelection.Add(ipIndividualSelection);
                    }
                }

            }
            return GroupedSelection;


        }

        /// <summary>
        /// Compares the union's exterior ring count with the member count. Example: three polygons
        /// where two overlap or share an edge union into two rings; 2 &lt; 3, so the group stays
        /// together. Three separate polygons give three rings and the group is split.
        /// </summary>
        private bool Clustered(ISelectionSet ipNewSelection, int groupSize)
        {
            var ipMergedPolygons = MergePolygons(ipNewSelection);

            return ipMergedPolygons.ExteriorRingCount < groupSize; // note, this only checks for clustering, not intersecting

        }

        /// <summary>
        /// Deletes automatically created lines for sMapid from the master and carto line classes,
        /// matching on both the map id and the automatic source text. Always returns true.
        /// </summary>
        private bool DeleteExistingSUALines(IFeatureClass ipFC, string sMapid)
        {
            string whereClauseAnd = string.Format("{0} = '{1}'", "SOURCE_TXT", this.m_sAutoSource);
            var ipSUAlineFC = OpenFC(ipFC as ITable, "AirspaceLine");
            var ipSUAlinecFC = OpenFC(ipFC as ITable, "AirspaceLine_C");
            DeleteExisting(ipSUAlineFC.FeatureClass, sMapid, whereClauseAnd);
            DeleteExisting(ipSUAlinecFC.FeatureClass, sMapid, whereClauseAnd);

            return true;
        }

        /// <summary>
        /// Builds MAPID_TXT = '&lt;escaped map id&gt;', appends " AND " plus sWhereClause when one
        /// is given, and deletes every match. A null feature class is skipped without error.
        /// </summary>
        private void DeleteExisting(IFeatureClass ipFC, string sMapid, string sWhereClause)
        {
            string whereClause = string.Format("{0} = '{1}'", "MAPID_TXT", EscapeSqlValue(sMapid));
            whereClause += string.IsNullOrEmpty(sWhereClause) ? "" : string.Format(" AND {0}", sWhereClause);
            if (ipFC != null)
            {
                DeleteFeatures(ipFC, whereClause);
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal. Null stays null.
        /// </summary>
        private static string EscapeSqlValue(string sValue)
        {
            return sValue == null ? null : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Deletes each feature the where clause matches, through a non-recycling cursor, inside
        /// whatever edit operation is open. Always returns true.
        /// </summary>
        private bool DeleteFeatures(IFeatureClass ipFC, string sWhereClause)
        {
            IQueryFilter ipQueryFilter = new QueryFilterClass();
            ipQueryFilter.WhereClause = sWhereClause;
            IFeatureCursor ipCursor = ipFC.Search(ipQueryFilter, false);
            IFeature ipFeature = ipCursor.NextFeature();
            while (ipFeature != null)
            {
                ipFeature.Delete();
                ipFeature = ipCursor.NextFeature();
            }
            Marshal.ReleaseComObject(ipCursor);

            return true;
        }

        /// <summary>
        /// Inserts one row per item into sFCName through a buffered insert cursor. One buffer is
        /// reused: oBufferFunc fills it for each item, and only items for which it returns true are
        /// inserted. Flush must run before the cursor is released so that buffered rows reach the
        /// table.
        /// </summary>
        private void WriteFeatures<T>(SUAType oSUASelection, string sFCName, List<T> oItems, Func<IFeatureBuffer, SUAFeatureClass, T, bool> oBufferFunc)
        {
            var oFC = OpenFC(oSUASelection.Selection.Target, sFCName);
            IFeatureCursor ipCursor = oFC.FeatureClass.Insert(true);
            IFeatureBuffer ipFeatureBuffer = oFC.FeatureClass.CreateFeatureBuffer();
            ((IRowSubtypes)ipFeatureBuffer).InitDefaultValues();
            foreach (T item in oItems)
            {
                if (oBufferFunc(ipFeatureBuffer, oFC, item))
                {
                    ipCursor.InsertFeature(ipFeatureBuffer);
                }
            }
            ipCursor.Flush();
            Marshal.ReleaseComObject(ipFeatureBuffer);
            Marshal.ReleaseComObject(ipCursor);
        }

        /// <summary>
        /// For prohibited and restricted areas (TYPE_CODE P or R) in the set, builds fragments of
        /// ATS routes and airway flares that cross the merged polygons within the areas' altitude
        /// band. It deletes earlier fragments with the same master ids for the map, then writes the
        /// new ones to ATSRoute_C with the hatch symbol code.
        /// </summary>
        private void GenerateATSRouteFragments(SUAType oSUASelection, IPolygon4 ipMergedPolygons, string sMapid, string sSource)
        {
            var strWhereClause = string.Format("{0} IN ('P', 'R')", "TYPE_CODE");

            var ipSelection = oSUASelection.Selection;
            ISelectionSet ipPROSelection = ipSelection.Select(new QueryFilterClass() { WhereClause = strWhereClause }, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, null);

            if (ipPROSelection.Count > 0)
            {
                // One altitude band covers the whole P/R subset, not each area separately.
                var oAirspaceLimits = GetSelectionAltitudeLimits(ipPROSelection, "Airspace");
                var oRouteFragments = CreateATSRouteFragments(ipPROSelection, ipMergedPolygons, oAirspaceLimits);
                oRouteFragments.AddRange(CreateATSFlareFragments(ipPROSelection, ipMergedPolygons, oAirspaceLimits));
                var iRepID = GetATSRouteSymbolID(oSUASelection);
                if (oRouteFragments.Count > 0)
                {
                    // Existing fragments are deleted before writing, so a rerun replaces rather
                    // than duplicates them.
                    DeleteExistingATSFragments(oSUASelection.Selection, oRouteFragments, sMapid);
                    WriteFeatures(oSUASelection, "ATSRoute_C", oRouteFragments, (ipFeatureBuffer, oIndices, oRouteFragment) => PopulateATSBuffer(ipFeatureBuffer, oIndices, oRouteFragment, sMapid, sSource, iRepID));
                }
            }
        }

        /// <summary>
        /// Searches ATS routes that intersect the merged polygons and keeps those whose altitudes
        /// overlap oAirspaceLimits. Each becomes a straight fragment between the route points
        /// nearest to where it enters and leaves the polygons. The polygon is marked not
        /// known-simple and simplified in place first, which also changes the caller's polygon.
        /// </summary>
        private List<SUAATSRouteFragment> CreateATSRouteFragments(ISelectionSet ipSelectedFeatures, IPolygon4 ipMergedPolygons, AltitudeLimits oAirspaceLimits)
        {
            var ipATSRouteFC = OpenFC(ipSelectedFeatures.Target, "ATSRoute");
            ((ITopologicalOperator2)ipMergedPolygons).IsKnownSimple = false;
            ((ITopologicalOperator2)ipMergedPolygons).Simplify();
            var ipSpatialFilter = new SpatialFilterClass();
            ipSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
            ipSpatialFilter.Geometry = ipMergedPolygons;
            var oFragments = new List<SUAATSRouteFragment>();
            // Recycling cursor; ShapeCopy is taken so that fragment geometry does not depend on
            // the reused feature object.
            var ipFeatureCursor = ipATSRouteFC.FeatureClass.Search(ipSpatialFilter, true);
            var ipFeature = ipFeatureCursor.NextFeature();
            while (ipFeature != null)
            {
                if (VerticalIntersects(ipFeature, ipATSRouteFC.Indices, oAirspaceLimits))
                {
                    var sMasterID = GetValue<string>(ipFeature, ipATSRouteFC.Indices["GFID"]);
                    // The route's own shape serves as both the line and the intersect geometry, so
                    // GetATSFragmentGeometry takes its one-dimensional branch.
                    var ipFragment = GetATSFragmentGeometry(ipFeature.ShapeCopy, ipFeature.ShapeCopy, ipMergedPolygons);
                    if (ipFragment != null && !ipFragment.IsEmpty)
                    {
                        oFragments.Add(new SUAATSRouteFragment(sMasterID, ipFragment));
                    }
                }
                ipFeature = ipFeatureCursor.NextFeature();
            }
            return oFragments;
        }

        /// <summary>
        /// Finds airway flare areas (PREFERENCE_TXT = 'AIRWAYFLARES') that intersect the polygons
        /// and resolves each to its linked route geometry. A fragment is then built on that route
        /// from the flare polygon's crossing with the merged polygons. Only the first fragment per
        /// master id is kept.
        /// </summary>
        private List<SUAATSRouteFragment> CreateATSFlareFragments(ISelectionSet ipSelectedFeatures, IPolygon4 ipMergedPolygons, AltitudeLimits oAirspaceLimits)
        {
            var ipAirspaceAreasFC = OpenFC(ipSelectedFeatures.Target, "AirspaceArea");
            var ipATSRouteFC = OpenFC(ipSelectedFeatures.Target, "ATSRoute");
            var ipSpatialFilter = new SpatialFilterClass();
            ipSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
            ipSpatialFilter.Geometry = ipMergedPolygons;
            ipSpatialFilter.WhereClause = string.Format("{0} = 'AIRWAYFLARES'", "PREFERENCE_TXT");
            var oFragments = new List<SUAATSRouteFragment>();
            var oMasterIDs = new List<string>();
            var ipFeatureCursor = ipAirspaceAreasFC.FeatureClass.Search(ipSpatialFilter, true);
            var ipFeature = ipFeatureCursor.NextFeature();
            while (ipFeature != null)
            {
                string sMasterID = "";
                var ipRouteGeometry = GetLinkedATSRoute(ipATSRouteFC, ipAirspaceAreasFC, ipFeature, ipMergedPolygons, oAirspaceLimits, out sMasterID);
                if (ipRouteGeometry != null)
                {
                    var ipFragment = GetATSFragmentGeometry(ipRouteGeometry, ipFeature.ShapeCopy, ipMergedPolygons);
                    // Several flare areas can link the same route, and oMasterIDs drops every
                    // fragment after the first for it.
                    if (ipFragment != null && !ipFragment.IsEmpty && !oMasterIDs.Contains(sMasterID))
                    {
                        oMasterIDs.Add(sMasterID);
                        oFragments.Add(new SUAATSRouteFragment(sMasterID, ipFragment));
                    }
                }
                ipFeature = ipFeatureCursor.NextFeature();
            }
            return oFragments;
        }

        /// <summary>
        /// Picks the id field by AirwayClass_Code: 1 means ROUTEPORTION_ID, anything else
        /// ENROUTEINFORMATION_ID. All routes with that id are unioned into one polyline, and
        /// sMasterID takes the GFID of the first. The union is returned only when at least one
        /// route overlaps the altitude band; otherwise null, with sMasterID possibly already set.
        /// </summary>
        private IGeometry GetLinkedATSRoute(SUAFeatureClass oATSRouteFC, SUAFeatureClass oAirspaceAreasFC, IFeature ipAirspaceAreasFeature, IPolygon4 ipMergedPolygons, AltitudeLimits oAirspaceLimits, out string sMasterID)
        {
            sMasterID = "";
            string sAirwayID = GetValue<string>(ipAirspaceAreasFeature, oAirspaceAreasFC.Indices[m_c_sAirwayIDFieldName]);
            // GetValue unboxes to short, so the field must store a short. A null gives 0, which
            // selects ENROUTEINFORMATION_ID.
            short iAirwayClassCode = GetValue<short>(ipAirspaceAreasFeature, oAirspaceAreasFC.Indices[m_c_sAirwayClassCodefieldName]);
            string sIDField = (iAirwayClassCode == 1) ? "ROUTEPORTION_ID" : "ENROUTEINFORMATION_ID";
            var whereClause = $"{sIDField} = '{EscapeSqlValue(sAirwayID)}'";
            var ipQueryFilter = new QueryFilterClass() { WhereClause = whereClause };
            var ipFeatureCursor = oATSRouteFC.FeatureClass.Search(ipQueryFilter, false);
            var ipFeature = ipFeatureCursor.NextFeature();
            if (ipFeature != null)
            {
                sMasterID = GetValue<string>(ipFeature, oATSRouteFC.Indices["GFID"]);
            }
            IGeometryCollection ipRouteGeomCollection = new GeometryBagClass();
            var lIntersectAltitude = false;
            while (ipFeature != null)
            {
                ipRouteGeomCollection.AddGeometry(ipFeature.ShapeCopy);
                // Once any route part overlaps, the flag stays true, and short-circuiting skips
                // further VerticalIntersects calls.
                lIntersectAltitude = lIntersectAltitude || VerticalIntersects(ipFeature, oATSRouteFC.Indices, oAirspaceLimits);
                ipFeature = ipFeatureCursor.NextFeature();
            }

            ITopologicalOperator ipRouteGeometry = new PolylineClass();
            ipRouteGeometry.ConstructUnion((IEnumGeometry)ipRouteGeomCollection);
            // With no matching route the flag stays false, so null is returned.
            return lIntersectAltitude ? ipRouteGeometry as IGeometry : null;
        }

        /// <summary>
        /// Returns a two-point polyline on ipRouteGeometry, or null, and null also when
        /// ipIntersectGeometry is disjoint from the polygons. For a polygon, the first two points
        /// of its zero-dimensional intersection with the merged polygons are used; for a line, the
        /// start and end of its part inside them. Each point snaps to the nearest route point
        /// without extending segments.
        /// </summary>
        private IGeometry GetATSFragmentGeometry(IGeometry ipRouteGeometry, IGeometry ipIntersectGeometry, IPolygon4 ipMergedPolygons)
        {
            var relationalOperator = ipMergedPolygons as IRelationalOperator;
            if (relationalOperator != null && relationalOperator.Disjoint(ipIntersectGeometry))
            {
                return null;
            }

            IPoint ipNearestPointStart = null;
            IPoint ipNearestPointEnd = null;
            var ipProxOp = ipRouteGeometry as IProximityOperator;
            var ipTopoOp = ipIntersectGeometry as ITopologicalOperator;
            if (ipIntersectGeometry.Dimension == esriGeometryDimension.esriGeometry2Dimension)
            {
                var ipIntersectionOfGeometries = ipTopoOp.Intersect(ipMergedPolygons, esriGeometryDimension.esriGeometry0Dimension);
                var ipIntersectionGeometry = ipIntersectionOfGeometries as IPointCollection;
                // Fewer than two points gives no fragment. With more than two, only points 0 and 1
                // are used.
                if (ipIntersectionGeometry != null && !ipIntersectionOfGeometries.IsEmpty && ipIntersectionGeometry.PointCount > 1)
                {
                    ipNearestPointStart = ipProxOp.ReturnNearestPoint(ipIntersectionGeometry.get_Point(0), esriSegmentExtension.esriNoExtension);
                    ipNearestPointEnd = ipProxOp.ReturnNearestPoint(ipIntersectionGeometry.get_Point(1), esriSegmentExtension.esriNoExtension);
                }
            }
            else
            {
                // FromPoint and ToPoint span the whole multipart result, so a route crossing the
                // polygons twice yields one fragment from its first entry to its last exit.
                var ipNegativeFragment = ipTopoOp.Intersect(ipMergedPolygons, esriGeometryDimension.esriGeometry1Dimension);
                var ipNegativeFragmentLine = ipNegativeFragment as IPolyline;
                if (ipNegativeFragmentLine != null && !ipNegativeFragment.IsEmpty)
                {
                    ipNearestPointStart = ipProxOp.ReturnNearestPoint((ipNegativeFragmentLine).FromPoint, esriSegmentExtension.esriNoExtension);
                    ipNearestPointEnd = ipProxOp.ReturnNearestPoint((ipNegativeFragmentLine).ToPoint, esriSegmentExtension.esriNoExtension);
                }
            }

            if (ipNearestPointStart != null && ipNearestPointEnd != null)
            {
                // If both snapped points coincide, Simplify can leave the line empty, and callers
                // then drop it through their IsEmpty checks.
                var ipFragment = new PolylineClass();
                ((IPointCollection)ipFragment).AddPoint(ipNearestPointStart);
                ((IPointCollection)ipFragment).AddPoint(ipNearestPointEnd);
                ((ITopologicalOperator)ipFragment).Simplify();
                return ipFragment as IGeometry;
            }
            return null;
        }

        /// <summary>
        /// Returns true unless the route lies wholly above or below oAirspaceLimits. It is above
        /// when any of its lower, minimum, MEA or GNSS MEA values exceeds High, and below when its
        /// upper or maximum authorized altitude is under Low; negative values count as missing.
        /// Example: with High 8000 and Low 3000, a lower limit of 9000 ft gives false, and a lower
        /// limit of 5000 ft with upper 6000 gives true.
        /// </summary>
        private bool VerticalIntersects(IFeature ipFeature, Dictionary<string, int> oIndices, AltitudeLimits oAirspaceLimits)
        {
            var iHighLimit = false;
            var iLowLimit = false;
            var iUppVal = GetValueInFeet(ipFeature, oIndices["DISTVERTUPPER_VAL"], oIndices["DISTVERTUPPER_UOM"]);
            var iLowVal = GetValueInFeet(ipFeature, oIndices["DISTVERTLOWER_VAL"], oIndices["DISTVERTLOWER_UOM"]);
            var iMinVal = GetValueInFeet(ipFeature, oIndices["DISTVERTMIN_VAL"], oIndices["DISTVERTMIN_UOM"]);
            var iMAA = GetValueInFeet(ipFeature, oIndices["MAXIMUMAUTHALT_VAL"], oIndices["MAXIMUMAUTHALT_UOM"]);
            var iMEAE = GetValueInFeet(ipFeature, oIndices["MINIMUMALTEAST_VAL"], oIndices["MINIMUMALTEAST_UOM"]);
            var iMEAW = GetValueInFeet(ipFeature, oIndices["MINIMUMALTWEST_VAL"], oIndices["MINIMUMALTWEST_UOM"]);
            var iGPSMEAE = GetValueInFeet(ipFeature, oIndices["MINIMUMALTEASTGNSS_VAL"], oIndices["MINIMUMALTEASTGNSS_UOM"]);
            var iGPSMEAW = GetValueInFeet(ipFeature, oIndices["MINIMUMALTWESTGNSS_VAL"], oIndices["MINIMUMALTWESTGNSS_UOM"]);

            iHighLimit = iHighLimit || (iLowVal > oAirspaceLimits.High && iLowVal >= 0);
            iHighLimit = iHighLimit || (iMinVal > oAirspaceLimits.High && iMinVal >= 0);
            iHighLimit = iHighLimit || (iMEAE > oAirspaceLimits.High && iMEAE >= 0);
            iHighLimit = iHighLimit || (iMEAW > oAirspaceLimits.High && iMEAW >= 0);
            iHighLimit = iHighLimit || (iGPSMEAE > oAirspaceLimits.High && iGPSMEAE >= 0);
            iHighLimit = iHighLimit || (iGPSMEAW > oAirspaceLimits.High && iGPSMEAW >= 0);
            iLowLimit = iLowLimit || (iUppVal < oAirspaceLimits.Low && iUppVal >= 0);
            iLowLimit = iLowLimit || (iMAA < oAirspaceLimits.Low && iMAA >= 0);
            return !iHighLimit && !iLowLimit;
        }

        /// <summary>
        /// Scans the selection for the largest upper or maximum limit in feet and the smallest
        /// lower or minimum limit, ignoring negatives, which mean missing. Example: lower limits of
        /// 3000 FT and FL 50 with upper limits of 8000 FT and FL 100 give a highest of 10000 and a
        /// lowest of 3000.
        /// </summary>
        private AltitudeLimits GetSelectionAltitudeLimits(ISelectionSet ipSelection, string sFCName)
        {
            // Builds its own wrapper on the selection's target instead of going through OpenFC, so
            // the result is not cached.
            var oAirspaceAreasFC = new SUAFeatureClass(ipSelection.Target as IFeatureClass, m_oFCFields["Airspace"]);
            ICursor ipCursor;
            ipSelection.Search(null, true, out ipCursor);
            var ipAirspaceRow = ipCursor.NextRow();
            double iLowestHighest = 9999;
            double iHighestLowest = 0;
            while (ipAirspaceRow != null)
            {
                var iUppVal = GetValueInFeet(ipAirspaceRow, oAirspaceAreasFC.Indices["DISTVERTUPPER_VAL"], oAirspaceAreasFC.Indices["DISTVERTUPPER_UOM"]);
                var iLowVal = GetValueInFeet(ipAirspaceRow, oAirspaceAreasFC.Indices["DISTVERTLOWER_VAL"], oAirspaceAreasFC.Indices["DISTVERTLOWER_UOM"]);
                var iMaxVal = GetValueInFeet(ipAirspaceRow, oAirspaceAreasFC.Indices["DISTVERTMAX_VAL"], oAirspaceAreasFC.Indices["DISTVERTMAX_UOM"]);
                var iMinVal = GetValueInFeet(ipAirspaceRow, oAirspaceAreasFC.Indices["DISTVERTMIN_VAL"], oAirspaceAreasFC.Indices["DISTVERTMIN_UOM"]);
                iLowestHighest = (iLowestHighest > iLowVal && iLowVal >= 0) ? iLowVal : iLowestHighest;
                iLowestHighest = (iLowestHighest > iMinVal && iMinVal >= 0) ? iMinVal : iLowestHighest;
                iHighestLowest = (iHighestLowest < iUppVal && iUppVal >= 0) ? iUppVal : iHighestLowest;
                iHighestLowest = (iHighestLowest < iMaxVal && iMaxVal >= 0) ? iMaxVal : iHighestLowest;




                ipAirspaceRow = ipCursor.NextRow();
            }
            Marshal.ReleaseComObject(ipCursor);
            return new AltitudeLimits(iHighestLowest, iLowestHighest);
        }

        /// <summary>
        /// Converts a value to feet: FL and STD are multiplied by 100, and other units are taken as
        /// given. A null value gives -1, and anything over 999998 after conversion also gives -1.
        /// Example: 180 with FL gives 18000; a null value with FL gives -100, which still fails
        /// every &gt;= 0 check in the callers.
        /// </summary>
        private double GetValueInFeet(IRow ipRow, int iValIndex, int iUOMIndex)
        {
            var ipValue = ipRow.get_Value(iValIndex);
            var value = ipValue != null && !Convert.IsDBNull(ipValue) ? ipValue.ToDouble() : -1d;
            var sUOM = GetValue<string>(ipRow, iUOMIndex);
            if (!string.IsNullOrEmpty(sUOM) && (sUOM.ToUpper() == "FL" || sUOM.ToUpper() == "STD"))
            {
                value = value * 100;  // ConvertFLToFeet
            }
            return (value > 999998) ? -1 : value;
        }

        /// <summary>
        /// Deletes ATSRoute_C rows for sMapid whose MASTER_ID is among the fragments' converted,
        /// quoted and deduplicated master ids and whose SOURCE_TXT starts with "Create SUA:".
        /// </summary>
        private void DeleteExistingATSFragments(ISelectionSet ipSelectedFeatures, List<SUAATSRouteFragment> oATSRouteFragments, string sMapid)
        {
            var oAirspaceLinesFC = OpenFC(ipSelectedFeatures.Target, "ATSRoute_C");

            // Convert each string to SQL GUID literal: 'D6DB0EDF-3C25-11D4-B4CF-00B0D02A2C4D'
            var formattedGuidStrings = oATSRouteFragments.ConvertAll(f => "'" + f.MasterID.ConvertGUID() + "'");
            var idList = string.Join(",", formattedGuidStrings.Distinct().ToArray());
            string sWhereClause = string.Format("{0} IN ({1}) AND {2} LIKE 'Create SUA:%'", "MASTER_ID", idList, "SOURCE_TXT");

            DeleteExisting(oAirspaceLinesFC.FeatureClass, sMapid, sWhereClause);
        }

        /// <summary>
        /// Looks in the coded-value domain of SUA_RuleID on ATSRoute_C for the first name that,
        /// upper-cased, equals ATSROUTE_HATCH, and returns its code. Returns -1 when the field, the
        /// domain or the name is missing.
        /// </summary>
        private int GetATSRouteSymbolID(SUAType oSUASelection)
        {
            var oAirspaceLinesFC = OpenFC(oSUASelection.Selection.Target, "ATSRoute_C");
            var iFieldIndex = oAirspaceLinesFC.FeatureClass.FindField(m_c_sATSLineSymbolFieldName);
            if (iFieldIndex >= 0)
            {
                var ipField = oAirspaceLinesFC.FeatureClass.Fields.get_Field(iFieldIndex);
                var ipCodedValues = ipField.Domain as ICodedValueDomain;
                if (ipCodedValues != null)
                {
                    for (int i = 0; i < ipCodedValues.CodeCount; i++)
                    {
                        if (ipCodedValues.get_Name(i).ToUpper() == m_c_sATSLineSymbolRepName)
                        {
                            return Convert.ToInt32(ipCodedValues.get_Value(i));
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Fills a master row: GFID takes the record's MasterID, plus the map id and source text.
        /// Returns false for a null or empty geometry, so WriteFeatures skips that record.
        /// </summary>
        private bool PopulateMasterBuffer(IFeatureBuffer ipFeatureBuffer, SUAFeatureClass oFC, SUALineRecord oRecord, string sMapid, string sSource)
        {
            if (oRecord.Geometry != null && !oRecord.Geometry.IsEmpty)
            {
                ipFeatureBuffer.set_Value(oFC.Indices["GFID"], oRecord.MasterID);
                ipFeatureBuffer.set_Value(oFC.Indices["MAPID_TXT"], sMapid);
                ipFeatureBuffer.set_Value(oFC.Indices["SOURCE_TXT"], sSource);
                // On a z-aware class the master shape is made z-aware before assignment. On a
                // class that is not z-aware, the shape's z-values are dropped before assignment.
                if (oFC.IsZAware)
                {
                    (oRecord.Geometry as IZAware).ZAware = true;
                    // Unlike SetZForGeometry, this branch assigns no z-values and keeps whatever z
                    // the shape already holds.
                    ipFeatureBuffer.Shape = oRecord.Geometry;
                }
                else
                {
                    var geom = oRecord.Geometry;
                    SetZForGeometry(ref geom, false);
                    ipFeatureBuffer.Shape = geom;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills a carto row with a new GFID each time, a MASTER_ID pointing back to the master
        /// row, CARTOMODIFIED_CODE 1 and the record's SymbolID in the VFR or non-VFR symbol field.
        /// Null or empty geometries return false and are skipped.
        /// </summary>
        private bool PopulateCartoBuffer(IFeatureBuffer ipFeatureBuffer, SUAFeatureClass oFC, SUALineRecord oRecord, string sMapid, string sSource)
        {
            if (oRecord.Geometry != null && !oRecord.Geometry.IsEmpty)
            {
                ipFeatureBuffer.set_Value(oFC.Indices["GFID"], Guid.NewGuid().ConvertGuidToUID());
                ipFeatureBuffer.set_Value(oFC.Indices["MASTER_ID"], oRecord.MasterID);
                ipFeatureBuffer.set_Value(oFC.Indices["MAPID_TXT"], sMapid);
                ipFeatureBuffer.set_Value(oFC.Indices["SOURCE_TXT"], sSource);
                ipFeatureBuffer.set_Value(oFC.Indices["CARTOMODIFIED_CODE"], 1);
                ipFeatureBuffer.set_Value(oFC.Indices[m_c_sAirspaceLineSymbolFieldName], oRecord.SymbolID);
                var geom = oRecord.Geometry;
                // convert to same zaware value as destination featureclass
                SetZForGeometry(ref geom, oFC.IsZAware);
                ipFeatureBuffer.Shape = geom;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills an ATSRoute_C row like a carto line row, but writes iRepID from
        /// GetATSRouteSymbolID into SUA_RuleID. A -1 code is written as is.
        /// </summary>
        private bool PopulateATSBuffer(IFeatureBuffer ipFeatureBuffer, SUAFeatureClass oFC, SUAATSRouteFragment oRecord, string sMapid, string sSource, int iRepID)
        {
            if (oRecord.Geometry != null && !oRecord.Geometry.IsEmpty)
            {
                ipFeatureBuffer.set_Value(oFC.Indices["GFID"], Guid.NewGuid().ConvertGuidToUID());
                ipFeatureBuffer.set_Value(oFC.Indices["MASTER_ID"], oRecord.MasterID);
                ipFeatureBuffer.set_Value(oFC.Indices["MAPID_TXT"], sMapid);
                ipFeatureBuffer.set_Value(oFC.Indices["SOURCE_TXT"], sSource);
                ipFeatureBuffer.set_Value(oFC.Indices["CARTOMODIFIED_CODE"], 1);
                ipFeatureBuffer.set_Value(oFC.Indices[m_c_sATSLineSymbolFieldName], iRepID);
                var geom = oRecord.Geometry;
                // convert to same zaware value as destination featureclass
                SetZForGeometry(ref geom, oFC.IsZAware);
                ipFeatureBuffer.Shape = geom;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Maps each coded-value name of the symbol field on AirspaceLine_C to its integer code.
        /// The map is empty when the field or the domain is missing, and a repeated name keeps the
        /// last code. The boundary and interior symbol lookups search this map by name.
        /// </summary>
        private Dictionary<string, int> CreateRepIDs(ITable ipTable)
        {
            var dict = new Dictionary<string, int>();
            var oSUALineCFC = OpenFC(ipTable, "AirspaceLine_C");
            var iFieldIndex = oSUALineCFC.FeatureClass.FindField(m_c_sAirspaceLineSymbolFieldName);
            if (iFieldIndex >= 0)
            {
                var ipField = oSUALineCFC.FeatureClass.Fields.get_Field(iFieldIndex);
                var ipCodedValues = ipField.Domain as ICodedValueDomain;
                if (ipCodedValues != null)
                {
                    for (int i = 0; i < ipCodedValues.CodeCount; i++)
                    {
                        dict[ipCodedValues.get_Name(i)] = Convert.ToInt32(ipCodedValues.get_Value(i));
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// Builds a name such as "SUA Boundary", "VFR MOA Boundary Reduced" or "SUA Boundary Point"
        /// and returns its code, or -1 when the domain has no such name. Any size other than
        /// Default and Reduced adds " Point".
        /// </summary>
        private int GetBoundarySymbolID(SUAType oSUASelection, aeroSymbolSize eSymbolSize, Dictionary<string, int> oRepIDs)
        {
            var sSymbolID = string.Format("{1}{0} Boundary", oSUASelection.Type == aeroSUAType.MOA ? "MOA" : "SUA", m_blnIsVFR ? "VFR " : "");
            if (eSymbolSize != aeroSymbolSize.Default)
            {
                sSymbolID += eSymbolSize == aeroSymbolSize.Reduced ? " Reduced" : " Point";
            }
            return oRepIDs.ContainsKey(sSymbolID) ? oRepIDs[sSymbolID] : -1;
        }

        /// <summary>
        /// Uses the same naming without a size suffix, such as "MOA Interior" or "VFR SUA
        /// Interior", and returns -1 when the name is absent.
        /// </summary>
        private int GetInteriorSymbolID(SUAType oSUASelection, Dictionary<string, int> oRepIDs)
        {
            var sSymbolID = string.Format("{1}{0} Interior", oSUASelection.Type == aeroSUAType.MOA ? "MOA" : "SUA", m_blnIsVFR ? "VFR " : "");
            return oRepIDs.ContainsKey(sSymbolID) ? oRepIDs[sSymbolID] : -1;
        }


        /// <summary>
        /// For each feature in the set, takes its polygon outline and removes whatever lies within
        /// the border buffer, leaving edges inside the merged area, such as walls shared by
        /// adjacent areas. Each result gets a new GUID as master id and the interior symbol code.
        /// An outline lying wholly on the border gives an empty geometry, which is dropped later.
        /// </summary>
        private List<SUALineRecord> CreateInteriorLines(SUAType oSUASelection, IGeometry ipBorderLine, Dictionary<string, int> oRepIDs)
        {
            var oResults = new List<SUALineRecord>();
            int iSymbolID = GetInteriorSymbolID(oSUASelection, oRepIDs);
            // Subtracting a buffer of 0.01 units rather than the line itself removes edges lying
            // within that distance of the border, not only exact overlaps.
            IGeometry ipBorderGeometry = (ipBorderLine as ITopologicalOperator).Buffer(0.01);
            ICursor ipCursor = null;
            oSUASelection.Selection.Search(null, true, out ipCursor);
            var ipRow = ipCursor.NextRow();
            while (ipRow != null)
            {
                var ipOriginalGeometry = (ipRow as IFeature).ShapeCopy as ITopologicalOperator;
                var ipBoundary = ipOriginalGeometry.Boundary as ITopologicalOperator;
                ipBoundary.Simplify();

                oResults.Add(new SUALineRecord(System.Guid.NewGuid(), iSymbolID, ipBoundary.Difference(ipBorderGeometry)));
                ipRow = ipCursor.NextRow();
            }
            return oResults;
        }

        /// <summary>
        /// Returns null for an empty union or one with no exterior rings. Otherwise it projects the
        /// polygon to a projection chosen from its centroid, generalizes each exterior ring with a
        /// 200-unit tolerance, and joins them into one simplified polyline. That line is projected
        /// back to the polygon's original reference, while the union itself stays projected.
        /// </summary>
        private SUALineRecord CreateBorder(IPolygon4 ipMergedPolygons, int iSymbolID)
        {
            if (ipMergedPolygons.IsEmpty)
            {
                return null;
            }
            IEnumGeometry ipExteriorRings = ipMergedPolygons.ExteriorRingBag as IEnumGeometry;
            ipExteriorRings.Reset();
            if (ipExteriorRings.Count == 0)
            {
                return null;
            }
            IPoint centroid = ((IArea)ipMergedPolygons).Centroid;
            var ipProjection = GeodesyUtilities.GetProjection(centroid);

            IPolyline ipBorderLine = new PolylineClass();
            ipBorderLine.SpatialReference = (ISpatialReference)ipProjection;
            // Saved before projecting, so that the border can be returned in the caller's spatial
            // reference.
            var ipOriginalProjection = ((IGeometry)ipMergedPolygons).SpatialReference;
            ((IGeometry)ipMergedPolygons).Project((ISpatialReference)ipProjection);

            // Each ring is generalized in the projection's units and then appended as a segment
            // collection, so every ring becomes a path of one polyline.
            for (int i = 0; i < ipExteriorRings.Count; i++)
            {
                ISegmentCollection ipSegmentsCopy = ipExteriorRings.Next() as ISegmentCollection;
                ((IPath)ipSegmentsCopy).Generalize(200);
                (ipBorderLine as ISegmentCollection).AddSegmentCollection(ipSegmentsCopy);
            }
            (ipBorderLine as ITopologicalOperator2).IsKnownSimple = false;
            // IsKnownSimple is cleared first so that neither SimplifyNetwork nor Simplify is
            // skipped.
            ipBorderLine.SimplifyNetwork();
            (ipBorderLine as ITopologicalOperator).Simplify();

            ((IGeometry)ipBorderLine).Project(ipOriginalProjection);
            // The projection object is released only after the border is back in the original
            // reference.
            Marshal.ReleaseComObject(ipProjection);
            ipProjection = null;

            return new SUALineRecord(Guid.NewGuid(), iSymbolID, ipBorderLine);
        }

        /// <summary>
        /// Unions the shapes of all selected features into one polygon. The bag takes the dataset's
        /// spatial reference when the target is a geodataset. Features that overlap or share an
        /// edge merge into one exterior ring, and Clustered depends on that.
        /// </summary>
        private IPolygon4 MergePolygons(ISelectionSet ipSelectedFeatures)
        {
            // Now create a bag of all the input polygons
            IGeoDataset ipGeoDataset = ipSelectedFeatures.Target as IGeoDataset;
            IGeometryCollection ipGeometryCollection = new GeometryBagClass();
            if (ipGeoDataset != null)
            {
                (ipGeometryCollection as IGeometry).SpatialReference = ipGeoDataset.SpatialReference;
            }
            object missing = Type.Missing;
            ICursor ipCursor = null;
            ipSelectedFeatures.Search(null, true, out ipCursor);
            var ipRow = ipCursor.NextRow();
            while (ipRow != null)
            {
                // ShapeCopy is needed with the recycling cursor, because the row object is reused
                // for each next row.
                ipGeometryCollection.AddGeometry((ipRow as IFeature).ShapeCopy);
                ipRow = ipCursor.NextRow();
            }

            ITopologicalOperator ipMergedPolygons = new PolygonClass();
            ipMergedPolygons.ConstructUnion((IEnumGeometry)ipGeometryCollection);
            return ipMergedPolygons as IPolygon4;
        }

        /// <summary>
        /// Makes a geometry's z-awareness match a target class, changing the geometry in place. For
        /// a z-aware class, a geometry without z becomes z-aware with every z set to 0. For other
        /// classes, z-values are dropped and z is turned off. Geometries that already match are
        /// left unchanged.
        /// </summary>
        private void SetZForGeometry(ref IGeometry ipGeometry, bool blnFCIsZAware)
        {
            if (blnFCIsZAware)
            {
                if (!(ipGeometry as IZAware).ZAware)
                {
                    (ipGeometry as IZAware).ZAware = true;
                    (ipGeometry as IZ).SetConstantZ(0);
                }
            }
            else
            {
                if ((ipGeometry as IZAware).ZAware)
                {
                    (ipGeometry as IZAware).DropZs();
                    (ipGeometry as IZAware).ZAware = false;
                }

            }
        }
    }
}
