/*
 * Computes makeup codes (bearing, DME, facility arrow, facility boat, symbol, color and an
 * optional rule id) for selected RadialBearing_C features of one map partition and writes them
 * back. The four-argument constructor runs several attribute joins through RunJoin over qualified
 * workspace tables. It caches lookups keyed on RadialBearing_C OID: on-route, back-course,
 * horizontal-distance and holding-pattern membership, plus the NavaidSystem subtype, all filtered
 * to the map id. PopulateFixMakeupValues builds one FixMakeupRow per selected row, from either the
 * overrides or those cached lookups. It then writes the rows inside an edit session and reports
 * whether any stored code that was zero or null receives a value. Only the four-argument
 * constructor fills the lookups; the parameterless one leaves them null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.DataSourcesGDB;
using System.Web.Script.Serialization;

namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    /// <summary>
    /// The fixed GUID gives the class a stable identity when it is exposed through COM interop.
    /// </summary>
    [Guid("DCDDD534-0289-387D-AB91-6AA9B3A7DD68")]
    public class FixMakeupEngine
    {
        /// <summary>
        /// A HashSet, because GetOnRouteOIDs can return the same OID from both the start-point and
        /// the end-point join; the set collapses duplicates and gives constant-time Contains in
        /// CreateRows.
        /// </summary>
        private readonly HashSet<int> m_oOnRouteOIDs;
        /// <summary>
        /// Each of these lists is filled once in the constructor, and CreateRows calls Contains on
        /// it for each selected row, which is a linear search.
        /// </summary>
        private readonly List<int> m_oBackCourseOIDs;
        private readonly List<int> m_oDistHorzPopulatedOIDs;
        private readonly List<int> m_oBlueRadialOIDs;
        /// <summary>
        /// Built with ToDictionary in GetOIDToSubtypeMapping, so a RadialBearing_C OID that joins
        /// to two NavaidSystem rows throws during construction.
        /// </summary>
        private readonly Dictionary<int, int> m_oOIDToSubtypeMapping;
        /// <summary>
        /// Read by GetDistHorzOIDs instead of its sMapID parameter, so it must be assigned before
        /// that query runs.
        /// </summary>
        private readonly string m_sMapID;
        /// <summary>
        /// Every one of these fields must exist in RadialBearing_C; GetFieldIndices throws
        /// MissingFieldException otherwise. Reads and writes reach them through the name-to-index
        /// dictionary it returns.
        /// </summary>
        private readonly string[] m_c_arrRadialBearingCFieldNames = { "COLOR_CODE", "DME_CODE", "FACILITYARROW_CODE", "FACILITYBOAT_CODE", "BEARING_CODE", "SYMBOL_CODE" };
        /// <summary>
        /// Must be initialized against a workspace before GetQualifiedName is called. Every query
        /// method and PopulateFixMakeupValues relies on it, so it is shared state.
        /// </summary>
        private IAeroQualifiedName m_ipAeroQualifiedName = new AeroQualifiedName();

        /// <summary>
        /// Default constructor
        /// </summary>
        public FixMakeupEngine()
        {
        }

        /// <summary>
        /// Create an Instance of the Engine and populate necessary collections.
        /// </summary>
        /// <param name="ipWorkspace">Feature Workspace where input data resides</param>
        /// <param name="sMapID">Map Name</param>
        /// <param name="ipProgressor">Progressor</param>
        public FixMakeupEngine(IFeatureWorkspace ipWorkspace, string sMapID, IStepProgressor ipProgressor)
        {
            // Assigned first because GetDistHorzOIDs reads this field and not its parameter.
            m_sMapID = sMapID;
            // Initialization has to come before the lookups below, which all build table names
            // through GetQualifiedName.
            m_ipAeroQualifiedName.Initialize(ipWorkspace as IWorkspace);
            m_oOnRouteOIDs = new HashSet<int>(GetOnRouteOIDs(ipWorkspace, sMapID));
            // The progressor advances four times; the horizontal-distance and holding-pattern
            // lookups share one step.
            ipProgressor.Step();
            m_oBackCourseOIDs = GetBackCourseOIDs(ipWorkspace, sMapID);
            ipProgressor.Step();
            m_oDistHorzPopulatedOIDs = GetDistHorzOIDs(ipWorkspace, sMapID);
            m_oBlueRadialOIDs = GetBlueRadialOID(ipWorkspace, sMapID);
            ipProgressor.Step();
            // Rows of the selection without an entry here get subtype 0 later in CreateRows.
            m_oOIDToSubtypeMapping = GetOIDToSubtypeMapping(ipWorkspace, sMapID);
            ipProgressor.Step();
        }

        /// <summary>
        /// Make changes to selection set passed in
        /// </summary>
        /// <param name="ipSelectionSet">Selection of features from RadialBearing_C</param>
        /// <param name="oDomains">Coded Value Domains</param>
        /// <param name="oOverrides">Value Overrides</param>
        /// <param name="ipTrackCancel">Cancel tracker</param>
        /// <returns>Flag for whether the changes require annotation to be created</returns>
        public bool PopulateFixMakeupValues(ISelectionSet ipSelectionSet, FixMakeupDomains oDomains, FixMakeupOverrides oOverrides, ITrackCancel ipTrackCancel)
        {
            // The selection target is cast to IDataset only to reach its workspace.
            var ipC = ipSelectionSet.Target as IDataset;
            var ipFWS = ipC.Workspace as IFeatureWorkspace;
            // The qualified-name helper is re-initialized against the selection's own workspace,
            // which may not be the one given to the constructor.
            m_ipAeroQualifiedName.Initialize(ipC.Workspace);
            // All values are worked out before editing starts, so a cancellation or a missing
            // field here throws before any edit session is open.
            var dicUpdateRows = CreateRows(ipSelectionSet, oDomains, oOverrides, ipTrackCancel);
            var boolReturn = false;
            // Any exception from UpdateCartoFeatures, including cancellation, discards the edits
            // through StopEditing(false) and is rethrown; edits are saved only on a normal return.
            var editSessionHelper = new EditSessionHelper(ipSelectionSet.Target as IFeatureClass);
            editSessionHelper.StartEditing(false);
            try
            {
                boolReturn = UpdateCartoFeatures(ipSelectionSet as ISelectionSet2, dicUpdateRows, oDomains, ipTrackCancel);
            }
            catch
            {
                editSessionHelper.StopEditing(false);
                throw;
            }
            editSessionHelper.StopEditing(true);
            return boolReturn;
        }

        /// <summary>
        /// Wraps the unsafe get_value method for rows
        /// </summary>
        /// <typeparam name="T">Value Type</typeparam>
        /// <param name="ipRow">Row</param>
        /// <param name="iIndex">Index</param>
        /// <returns>Value and type of iIndex field</returns>
        private T GetValue<T>(IRow ipRow, int iIndex)
        {
            // get_Value returns null or DBNull for empty fields.
            var oValue = ipRow.get_Value(iIndex);
            // Both null and DBNull become default(T): 0 for numeric types and null for string. The
            // cast is an unboxing, so the stored type must be exactly T, or an
            // InvalidCastException is thrown.
            return (oValue != null && oValue != DBNull.Value) ? (T)oValue : default(T);
        }

        /// <summary>
        /// Get the corresponding field indices
        /// </summary>
        /// <param name="ipFields">Fields to search</param>
        /// <param name="sFieldNames">Names of the fields to find</param>
        /// <returns>Dictionary of field indices keyed on field name</returns>
        private Dictionary<string, int> GetFieldIndices(IFields ipFields, string[] sFieldNames)
        {
            // Duplicate names in sFieldNames collapse into one dictionary key.
            var oFields = new Dictionary<string, int>();
            foreach (var sFieldName in sFieldNames)
            {
                // FindField returns -1 for a name that is not in the fields.
                oFields[sFieldName] = ipFields.FindField(sFieldName);
            }
            // Every name is looked up before this check, so the exception lists all missing fields
            // at once. Example: if only DME_CODE and SYMBOL_CODE are absent, the message receives
            // "DME_CODE,SYMBOL_CODE".
            if (oFields.Count(kv => kv.Value < 0) > 0)
            {
                var arrBadValues = oFields.Where(kv => kv.Value < 0).Select(kv => kv.Key);
                throw new MissingFieldException(string.Format(AeronauticalEngine.FixMakeupMissingFieldList, string.Join(",", arrBadValues.ToArray())));
            }
            return oFields;
        }

        /// <summary>
        /// Create a collection of rows prior to updating features in radial bearing
        /// </summary>
        /// <param name="ipSelectionSet">Radial Bearing Selection set</param>
        /// <param name="oDomains">Coded Value Domains</param>
        /// <param name="oOverrides">Value Overrides</param>
        /// <param name="ipTrackCancel">cancel tracker</param>
        /// <returns>Dictionary of rows keyed on OID</returns>
        private Dictionary<int, FixMakeupRow> CreateRows(ISelectionSet ipSelectionSet, FixMakeupDomains oDomains, FixMakeupOverrides oOverrides, ITrackCancel ipTrackCancel)
        {
            // Runs before UpdateCartoFeatures and only reads, producing the dictionary that the
            // update pass consumes.
            ipTrackCancel.Progressor.Message = AeronauticalEngine.FixMakeupRunningLogic;
            var oReturns = new Dictionary<int, FixMakeupRow>();
            // Throws MissingFieldException before any row is read if a RadialBearing_C field is
            // absent.
            var oFieldIndices = GetFieldIndices(ipSelectionSet.Target.Fields, m_c_arrRadialBearingCFieldNames);
            var lngRouteRadials = 0L;
            // A recycling cursor reuses one row object, which works here because each row's values
            // are consumed before NextRow is called.
            ipSelectionSet.Search(null, true, out var ipCursor);
            var ipRow = ipCursor.NextRow();
            while (ipRow != null)
            {
                // Cancellation is raised as a plain Exception carrying a resource message, and
                // PopulateFixMakeupValues propagates it.
                if (!ipTrackCancel.Continue()) throw new Exception(AeronauticalEngine.ChangeoverPointEngineCanceled);
                ipTrackCancel.Progressor.Step();
                var iOID = ipRow.OID;
                if (oOverrides != null)
                {
                    var vColorCode = ipRow.get_Value(oFieldIndices["COLOR_CODE"]);
                    //various combinations are being passed in
                    //since it is a straight override, don't worry about
                    //incorrect input values
                    oReturns[iOID] = new FixMakeupRow(oDomains, oOverrides);
                }
                else
                {
                    // Without overrides, the row's flags come only from the lookups cached at
                    // construction, so data changed after the engine was built is not seen.
                    var shtNavaidSystemSubtype = m_oOIDToSubtypeMapping.ContainsKey(iOID) ? m_oOIDToSubtypeMapping[iOID] : 0;
                    var blnDistHorzPopulated = m_oDistHorzPopulatedOIDs.Contains(iOID);
                    // Example: an OID found in the on-route set and the back-course list, but in
                    // no other lookup, yields onRoute=true and backcourse=true with the other
                    // flags false.
                    var blnOnRoute = m_oOnRouteOIDs.Contains(iOID);
                    lngRouteRadials += blnOnRoute ? 1 : 0;
                    var blnBackcourse = m_oBackCourseOIDs.Contains(iOID);
                    var blnBlueRadial = m_oBlueRadialOIDs.Contains(iOID);
                    oReturns[iOID] = new FixMakeupRow(shtNavaidSystemSubtype, blnDistHorzPopulated, blnOnRoute, blnBackcourse, oDomains, blnBlueRadial);
                }

                ipRow = ipCursor.NextRow();
            }
            // The cursor is released only after the loop has finished, once every selected row has
            // been visited.
            Marshal.ReleaseComObject(ipCursor);

            return oReturns;
        }

        /// <summary>
        /// Get the OIDs of RadialBearing_C whose corresponding RadialBearing references the start or end point of an ATSRoute and whose course matches the route's track
        /// </summary>
        /// <param name="ipFWS">Feature Workspace</param>
        /// <param name="sMapID">Map Partition ID</param>
        /// <returns>List of OIDs</returns>
        private List<int> GetOnRouteOIDs(IFeatureWorkspace ipFWS, string sMapID)
        {
            // Names are fully qualified "table.field" so that the same strings serve as subfields,
            // in the where clause, and as keys for finding fields on the joined cursor.
            var sRadialBearingCOID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "OBJECTID");
            var sRadialBearingCMasterID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "MASTER_ID");
            var sRadialBearingCMapIDTxt = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "MAPID_TXT");
            var sRadialBearingGFID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), "GFID");
            var sRadialBearingCourseVal = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), "COURSE_VAL");
            var sRadialBearingRefPointID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), "REFERENCEPOINT_ID");
            var sATSRouteStartPointID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("ATSRoute"), "STARTPOINT_ID");
            var sATSRouteEndPointID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("ATSRoute"), "ENDPOINT_ID");
            var sATSRouteMagVar = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("ATSRoute"), "MAGTRACK_VAL");
            var sATSRouteReverseMagVar = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("ATSRoute"), "REVERSEMAGTRACK_VAL");

            // Joins RadialBearing_C to its RadialBearing through MASTER_ID = GFID, then to every
            // ATSRoute whose start point is the bearing's reference point, limited to this map id.
            var sJoinStart = string.Format("{0} = {1} AND {2} = {3} AND {4} = '{5}'", 
                sRadialBearingCMasterID, sRadialBearingGFID, sRadialBearingRefPointID, sATSRouteStartPointID, sRadialBearingCMapIDTxt, EscapeSqlValue(sMapID));
            // Same join through ENDPOINT_ID, so bearings at either end of a route are considered.
            var sJoinEnd = string.Format("{0} = {1} AND {2} = {3} AND {4} = '{5}'",
                sRadialBearingCMasterID, sRadialBearingGFID, sRadialBearingRefPointID, sATSRouteEndPointID, sRadialBearingCMapIDTxt, EscapeSqlValue(sMapID));
            var arrFields = new[] {sRadialBearingCOID, sRadialBearingCourseVal, sATSRouteMagVar, sATSRouteReverseMagVar};
            var sFields = string.Join(",", arrFields);
            var sTables = string.Format("{0},{1},{2}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), m_ipAeroQualifiedName.GetQualifiedName("ATSRoute"));

            // Accepts a joined row when the bearing course lies within 2 of the route's
            // MAGTRACK_VAL or REVERSEMAGTRACK_VAL. Null values read as 0. Example: course 91.5
            // against track 90 is accepted (difference 1.5), while course 93 against track 90 and
            // reverse 270 is rejected.
            Func<IRow, Dictionary<string, int>, bool> fLogic = (ipRow, oFieldIndices) =>
            {
                var dLocalDegree = GetValue<Double>(ipRow, oFieldIndices[sRadialBearingCourseVal]);
                var dpstartDegree = GetValue<Double>(ipRow, oFieldIndices[sATSRouteMagVar]);
                var dpendDegree = GetValue<Double>(ipRow, oFieldIndices[sATSRouteReverseMagVar]);
                return CompareBearings(dLocalDegree, dpstartDegree, 2) || CompareBearings(dLocalDegree, dpendDegree, 2);
            };
            Func<IRow, Dictionary<string, int>, int> fConstruct = (ipRow, oFieldIndices) => GetValue<int>(ipRow, oFieldIndices[sRadialBearingCOID]);

            // Each join returns one entry per matching route, so an OID may appear several times
            // here and in both lists.
            var oOIDs1 = RunJoin(ipFWS, sTables, sFields, sJoinStart, arrFields, fLogic, fConstruct);
            var oOIDs2 = RunJoin(ipFWS, sTables, sFields, sJoinEnd, arrFields, fLogic, fConstruct);

            // The concatenated list can hold duplicates; the constructor folds them into a
            // HashSet.
            return new List<int>(oOIDs1.Concat(oOIDs2));
        }

        /// <summary>
        /// Map the OIDs of RadialBearing_C to the subtype of the NavaidSystem of their corresponding RadialBearing
        /// </summary>
        /// <param name="ipWorkspace">Feature Workspace</param>
        /// <param name="sMapID">Map Partition ID</param>
        /// <returns>Dictionary of NavaidSystem subtypes keyed on OID</returns>
        private Dictionary<int, int> GetOIDToSubtypeMapping(IFeatureWorkspace ipWorkspace, string sMapID)
        {
            var sRadialBearingCOID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "OBJECTID");
            var sRadialBearingCMasterID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "MASTER_ID");
            var sRadialBearingCMapIDTxt = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "MAPID_TXT");
            var sRadialBearingGFID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), "GFID");
            var sRadialBearingNavaidSystemID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), "NAVAIDSYSTEM_ID");
            var sNavaidSystemGFID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("NavaidSystem"), "GFID");
            var sNavaidSystemSubtype = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("NavaidSystem"), "SUBTYPE_CODE");
            var arrFields = new[] { sRadialBearingCOID, sNavaidSystemSubtype };
            var sTables = string.Format("{0},{1},{2}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), m_ipAeroQualifiedName.GetQualifiedName("NavaidSystem"));
            var sFields = string.Join(",", arrFields);
            // Joins RadialBearing_C to RadialBearing by MASTER_ID = GFID and RadialBearing to
            // NavaidSystem by NAVAIDSYSTEM_ID = GFID, limited to this map id.
            var sWhereClause = string.Format("{0} = {1} AND {2} = {3} AND {4} = '{5}'",
                sRadialBearingCMasterID, sRadialBearingGFID, sRadialBearingNavaidSystemID, sNavaidSystemGFID, sRadialBearingCMapIDTxt, EscapeSqlValue(sMapID));

            // No filtering: every joined row contributes a pair.
            Func<IRow, Dictionary<string, int>, bool> fLogic = (ipRow, oFieldIndices) => true;
            Func<IRow, Dictionary<string, int>, KeyValuePair<int, int>> fConstruct = (ipRow, oFieldIndices) => new KeyValuePair<int, int>(GetValue<int>(ipRow, oFieldIndices[sRadialBearingCOID]), GetValue<int>(ipRow, oFieldIndices[sNavaidSystemSubtype]));

            var oReturns = RunJoin(ipWorkspace, sTables, sFields, sWhereClause, arrFields, fLogic, fConstruct);
            
            // ToDictionary throws ArgumentException if one OID appears twice, for example when a
            // NavaidSystem GFID is not unique.
            return oReturns.ToDictionary(x => x.Key, x => x.Value);
        }

        /// <summary>
        /// Get the OIDs of RadialBearing_C whose corresponding RadialBearing that has HoldingPattern children
        /// </summary>
        /// <param name="ipWorkspace">Feature Workspace</param>
        /// <param name="sMapID">Map Partition ID</param>
        /// <returns>List of OIDs</returns>
        private List<int> GetBlueRadialOID(IFeatureWorkspace ipWorkspace, string sMapID)
        {
            var sRadialBearingCOID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "OBJECTID");
            var sRadialBearingCMasterID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "MASTER_ID");
            var sRadialBearingCMapIDTxt = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "MAPID_TXT");
            var sRadialBearingGFID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), "GFID");
            var sRadialBearingRefPointClassCode = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), "REFERENCEPOINTCLASS_CODE");
            var sRadialBearingNavaidSystemID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), "NAVAIDSYSTEM_ID");
            var sHPNavaidSystemID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("HoldingPattern"), "NAVAIDSYSTEM_ID");
            var sHPOutboundCourseType = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("HoldingPattern"), "OUTBOUNDCOURSETYPE_CODE");
            var arrFields = new[] { sRadialBearingCOID };
            var sTables = string.Format("{0},{1},{2}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), m_ipAeroQualifiedName.GetQualifiedName("HoldingPattern"));
            var sFields = string.Join(",", arrFields);
            // Links RadialBearing to HoldingPattern through their shared NAVAIDSYSTEM_ID and keeps
            // only holding patterns whose outbound course type is 'OTHER' and bearings whose
            // reference point class code is 4, limited to this map id.
            var sWhereClause = string.Format("{0} = {1} AND {2} = {3} AND {4} = '{5}' AND {6} = '{7}' AND {8} = 4",
                sRadialBearingCMasterID, sRadialBearingGFID, sRadialBearingNavaidSystemID, sHPNavaidSystemID, sRadialBearingCMapIDTxt, EscapeSqlValue(sMapID), sHPOutboundCourseType, "OTHER", sRadialBearingRefPointClassCode);
            
            // Filtering happens in the where clause, so every returned row is accepted.
            Func<IRow, Dictionary<string, int>, bool> fLogic = (ipRow, oFieldIndices) => true;
            Func<IRow, Dictionary<string, int>, int> fConstruct = (ipRow, oFieldIndices) => GetValue<int>(ipRow, oFieldIndices[sRadialBearingCOID]);

            // An OID is repeated once per matching holding pattern; CreateRows only asks whether
            // it is present, so repeats do not change the outcome.
            return RunJoin(ipWorkspace, sTables, sFields, sWhereClause, arrFields, fLogic, fConstruct);
        }

        /// <summary>
        /// Get the OIDs of RadialBearing_C whose corresponding RadialBearing has a NavaidComponent that uses a back course
        /// </summary>
        /// <param name="ipWorkspace">Feature Workspace</param>
        /// <param name="sMapID">Map Partition ID</param>
        /// <returns>List of OIDs</returns>
        private List<int> GetBackCourseOIDs(IFeatureWorkspace ipWorkspace, string sMapID)
        {
            var sRadialBearingCOID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "OBJECTID");
            var sRadialBearingCMasterID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "MASTER_ID");
            var sRadialBearingCMapIDTxt = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "MAPID_TXT");
            var sRadialBearingGFID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), "GFID");
            var sRadialBearingNavaidSystemID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), "NAVAIDSYSTEM_ID");
            var sNavaidAssociationNavaidSystemID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("NavaidAssociation"), "NAVAIDSYSTEM_ID");
            var sNavaidAssociationNavaidComponentID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("NavaidAssociation"), "NAVAIDCOMPONENT_ID");
            var sNavaidComponentGFID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("NavaidComponent"), "GFID");
            var sNavaidComponentBackCourse = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("NavaidComponent"), "USEBACKCOURSE_CODE");
            var arrFields = new[] { sRadialBearingCOID, sNavaidComponentBackCourse };
            var sTables = string.Format("{0},{1},{2},{3}", 
                m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), m_ipAeroQualifiedName.GetQualifiedName("NavaidAssociation"), m_ipAeroQualifiedName.GetQualifiedName("NavaidComponent"));
            var sFields = string.Join(",", arrFields);
            // Four-table join: RadialBearing_C to RadialBearing, RadialBearing to
            // NavaidAssociation by NavaidSystem id, and NavaidAssociation to NavaidComponent by
            // component GFID, limited to this map id.
            var sWhereClause = string.Format("{0} = {1} AND {2} = {3} AND {4} = {5} AND {6} = '{7}'",
                sRadialBearingCMasterID, sRadialBearingGFID, sRadialBearingNavaidSystemID, sNavaidAssociationNavaidSystemID, sNavaidAssociationNavaidComponentID, sNavaidComponentGFID, sRadialBearingCMapIDTxt, EscapeSqlValue(sMapID));

            //deal with the null/"N" values correctly
            Func<IRow, Dictionary<string, int>, bool> fLogic = (ipRow, oFieldIndices) => @"Y".Equals(GetValue<string>(ipRow, oFieldIndices[sNavaidComponentBackCourse]));
            Func<IRow, Dictionary<string, int>, int> fConstruct = (ipRow, oFieldIndices) => GetValue<int>(ipRow, oFieldIndices[sRadialBearingCOID]);

            // Only an exact, case-sensitive "Y" in USEBACKCOURSE_CODE is accepted; "N", "y" and
            // null, which GetValue turns into null, are all rejected. An OID with several
            // back-course components appears more than once.
            return RunJoin(ipWorkspace, sTables, sFields, sWhereClause, arrFields, fLogic, fConstruct);
        }

        /// <summary>
        /// Get the OIDs of RadialBearing_C whose corresponding RadialBearing has a horizontal distance
        /// </summary>
        /// <param name="ipWorkspace">Feature Workspace</param>
        /// <param name="sMapID">Map Partition ID</param>
        /// <returns>List of OIDs</returns>
        private List<int> GetDistHorzOIDs(IFeatureWorkspace ipWorkspace, string sMapID)
        {
            var sRadialBearingCOID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "OBJECTID");
            var sRadialBearingCMasterID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "MASTER_ID");
            var sRadialBearingGFID = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), "GFID");
            var sRadialBearingCMapIDTxt = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), "MAPID_TXT");
            var sRadialBearingDistHorzVal = string.Format("{0}.{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"), "DISTHORZ_VAL");
            var arrFields = new[] { sRadialBearingCOID, sRadialBearingDistHorzVal };
            var sTables = string.Format("{0},{1}", m_ipAeroQualifiedName.GetQualifiedName("RadialBearing_C"), m_ipAeroQualifiedName.GetQualifiedName("RadialBearing"));
            var sFields = string.Join(",", arrFields);
            // Uses the m_sMapID field, not the sMapID parameter; the constructor passes the same
            // value to both.
            var sWhereClause = string.Format("{0} = {1} AND {2} = '{3}'", sRadialBearingCMasterID, sRadialBearingGFID, sRadialBearingCMapIDTxt, EscapeSqlValue(m_sMapID));

            //deal with the null values correctly
            Func<IRow, Dictionary<string, int>, bool> fLogic = (ipRow, oFieldIndices) =>
            {
                // Null DISTHORZ_VAL reads as 0, so null and a stored 0 are both excluded, while
                // any other value, negative included, counts as populated.
                var dValue = GetValue<double>(ipRow, oFieldIndices[sRadialBearingDistHorzVal]);
                return dValue != 0;
            };
            Func<IRow, Dictionary<string, int>, int> fConstruct = (ipRow, oFieldIndices) => GetValue<int>(ipRow, oFieldIndices[sRadialBearingCOID]);

            return RunJoin(ipWorkspace, sTables, sFields, sWhereClause, arrFields, fLogic, fConstruct);
        }

        #region private helper function

        /// <summary>
        /// Doubles single quotes so a value can be placed inside a quoted SQL literal
        /// </summary>
        /// <param name="sValue">Value</param>
        /// <returns>Escaped value</returns>
        private static string EscapeSqlValue(string sValue)
        {
            // Doubling quotes keeps the map id inside its quoted literal. Example: "A'B" becomes
            // "A''B", which SQL reads back as A'B.
            return sValue == null ? null : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Returns true when the two bearings differ by at most dTolerance, bounds inclusive, using
        /// plain subtraction. Example: 88.5 against 90 with tolerance 2 passes because 88.5 lies in
        /// [88, 92].
        /// </summary>
        private bool CompareBearings(double dLDegree, double dRDegree, double dTolerance) 
        {
            // is left value between right value + tolerance
            if (dLDegree >= (dRDegree - dTolerance) && dLDegree <= ( dRDegree + dTolerance))
                return true;

            // is right value between left value + tolerance
            if (dRDegree >= (dLDegree - dTolerance) && dRDegree <= (dLDegree + dTolerance))
                return true;
            return false;
        }

        /// <summary>
        /// Perform a search on the tables, subfields, whereclause and return an enumerable of type T
        /// </summary>
        /// <typeparam name="T">Type of the returned items</typeparam>
        /// <param name="ipFWS">Feature Workspace</param>
        /// <param name="sTables">Tables to join</param>
        /// <param name="sSubFields">Fields to return</param>
        /// <param name="sWhereClause">Join and filter clause</param>
        /// <param name="arrFieldNames">Names of the returned fields</param>
        /// <param name="fLogic">Filter applied to each row</param>
        /// <param name="fConstruct">Creates the item for each accepted row</param>
        /// <returns>List of items</returns>
        private List<T> RunJoin<T>(IFeatureWorkspace ipFWS, string sTables, string sSubFields, string sWhereClause, string[] arrFieldNames, Func<IRow, Dictionary<string, int>, bool> fLogic, Func<IRow, Dictionary<string, int>, T> fConstruct)
        {
            var oReturns = new List<T>();

            // The tables are listed comma-separated, so the join conditions must be in the where
            // clause; without them the query would pair every row with every other.
            var ipQDef = ipFWS.CreateQueryDef() as IQueryDef2;
            ipQDef.Tables = sTables;
            ipQDef.SubFields = sSubFields;
            ipQDef.WhereClause = sWhereClause;
            // Evaluate2(true) returns a recycling cursor, so fLogic and fConstruct must copy out
            // any value they need before the next row is fetched.
            var ipCursor = ipQDef.Evaluate2(true);
            // The names must match the cursor's fields exactly as qualified in the subfields, or
            // GetFieldIndices throws MissingFieldException before any row is read.
            var oFields = GetFieldIndices(ipCursor.Fields, arrFieldNames);
            var ipRow = ipCursor.NextRow();
            while (ipRow != null)
            {
                // fConstruct is called only for rows that fLogic accepts, and results keep cursor
                // order.
                if (fLogic(ipRow, oFields))
                {
                    oReturns.Add(fConstruct(ipRow, oFields)); 
                }
                ipRow = ipCursor.NextRow();
            }
            // Both the cursor and the query definition are COM objects and are released explicitly
            // once the loop has finished.
            Marshal.ReleaseComObject(ipCursor);
            Marshal.ReleaseComObject(ipQDef);

            return oReturns;
        }

        /// <summary>
        /// Make an update to the features in selection set based on the update rows provided
        /// </summary>
        /// <param name="ipSelectionSet">Radial Bearing C Selection Set</param>
        /// <param name="oDicUpdateRows">Dictionary mapping OID to FixMakeupRow</param>
        /// <param name="oDomains">Domains</param>
        /// <param name="ipTrackCancel">cancel tracker</param>
        /// <returns>Whether or not the updates require creation of annotation</returns>
        private bool UpdateCartoFeatures(ISelectionSet2 ipSelectionSet, Dictionary<int, FixMakeupRow> oDicUpdateRows, FixMakeupDomains oDomains, ITrackCancel ipTrackCancel)
        {
            ipTrackCancel.Progressor.Message = AeronauticalEngine.FixMakeupUpdatingCartos;
            // A recycling update cursor over the selection; each row is written back through
            // UpdateRow on the same cursor.
            ipSelectionSet.Update(null, true, out var ipCursor);
            var blnNeedAnnoChanges = false;
            // Throws MissingFieldException before any row is changed if a required field is
            // absent.
            var oFieldIndices = GetFieldIndices(ipCursor.Fields, m_c_arrRadialBearingCFieldNames);
            // RadialBearing_C_ID is optional; FindField gives -1 when it is missing, and the rule
            // id write below is then skipped.
            var intRuleIDIndex = ipCursor.FindField("RadialBearing_C_ID");
            var ipRow = ipCursor.NextRow();
            var iLineCount = (long)oDicUpdateRows.Values.Count(x => (short)x.SymbolCode == 0);
            var iLineCompleted = 0L;
            while (ipRow != null)
            {
                if (!ipTrackCancel.Continue()) throw new Exception(AeronauticalEngine.ChangeoverPointEngineCanceled);
                ipTrackCancel.Progressor.Step();
                // Selected rows with no entry in the dictionary are left unchanged.
                if (oDicUpdateRows.ContainsKey(ipRow.OID))
                {
                    var ipUpdateRow = oDicUpdateRows[ipRow.OID];
                    // Once one row has triggered annotation, the check is skipped for every later
                    // row, since the result can only stay true.
                    if (!blnNeedAnnoChanges)
                    {
                        // Must run before the set_Value calls below, because it compares the
                        // values still stored in the row against the new ones.
                        blnNeedAnnoChanges = ChangesNeedAnnoCreation(ipRow, ipUpdateRow, oFieldIndices);
                    }
                    ipRow.set_Value(oFieldIndices["BEARING_CODE"], ipUpdateRow.BearingCode);
                    ipRow.set_Value(oFieldIndices["DME_CODE"], ipUpdateRow.DMECode);
                    ipRow.set_Value(oFieldIndices["FACILITYARROW_CODE"], ipUpdateRow.FacilityArrowCode);
                    ipRow.set_Value(oFieldIndices["FACILITYBOAT_CODE"], ipUpdateRow.FacilityBoatCode);
                    iLineCompleted += ((short)ipUpdateRow.SymbolCode != 0) ? 0 : 1;
                    ipRow.set_Value(oFieldIndices["SYMBOL_CODE"], ipUpdateRow.SymbolCode);
                    ipRow.set_Value(oFieldIndices["COLOR_CODE"], ipUpdateRow.ColorCode);
                    // A rule id is written only when the domains supply a rule dictionary and the
                    // target field exists; otherwise that field keeps its value.
                    if (oDomains.Rule != null && intRuleIDIndex >= 0)
                    {
                        // The rule is chosen from the new symbol and color codes, so it follows
                        // the values just written.
                        var oRuleID = GetRuleId(ipUpdateRow.SymbolCode, ipUpdateRow.ColorCode, oDomains.Rule);
                        ipRow.set_Value(intRuleIDIndex, oRuleID);
                    }
                    // Each row is committed individually; an exception on a later row leaves the
                    // earlier updates to be discarded by the edit session.
                    ipCursor.UpdateRow(ipRow);
                }
                ipRow = ipCursor.NextRow();                
            }
            Marshal.ReleaseComObject(ipCursor);
            return blnNeedAnnoChanges;
        }

        /// <summary>
        /// Checks if changes will necessitate a recalculation of the portraying annotation's value
        /// </summary>
        /// <param name="ipRow">row</param>
        /// <param name="oFixMakeupRow">values that will be updated for this <paramref name="ipRow"/></param>
        /// <param name="oIndices">Indices for this row</param>
        /// <returns>Whether a code that is currently NULL gets another value</returns>
        private bool ChangesNeedAnnoCreation(IRow ipRow, FixMakeupRow oFixMakeupRow, Dictionary<string, int> oIndices)
        {
            // Stored nulls read as 0 through GetValue, so a NULL code and a stored 0 are treated
            // alike.
            var shtBearingCode = GetValue<short>(ipRow, oIndices["BEARING_CODE"]);
            var shtDMECode = GetValue<short>(ipRow, oIndices["DME_CODE"]);
            var shtFacilityArrowCode = GetValue<short>(ipRow, oIndices["FACILITYARROW_CODE"]);
            var shtFacilityBoatCode = GetValue<short>(ipRow, oIndices["FACILITYBOAT_CODE"]);
            
            // The shtOld* locals hold the values about to be written, taken from the FixMakeupRow.
            var shtOldBearingCode = (short)oFixMakeupRow.BearingCode;
            var shtOldDMECode = (short)oFixMakeupRow.DMECode;
            var shtOldFacilityArrowCode = (short)oFixMakeupRow.FacilityArrowCode;
            var shtOldFacilityBoatCode = (short)oFixMakeupRow.FacilityBoatCode;
            //currently NULL and changing
            if (shtBearingCode == 0 && shtBearingCode != shtOldBearingCode)
                return true;
            //currently NULL and changing
            if (shtDMECode == 0 && shtDMECode != shtOldDMECode)
                return true;
            //currently NULL and changing
            if (shtFacilityArrowCode == 0 && shtFacilityArrowCode != shtOldFacilityArrowCode)
                return true;
            //currently NULL and changing
            if (shtFacilityBoatCode == 0 && shtFacilityBoatCode != shtOldFacilityBoatCode)
                return true;
            return false;
        }

        /// <summary>
        /// Get the corresponding rule id
        /// </summary>
        /// <param name="oSymbolCode">Symbol code</param>
        /// <param name="oColorCode">Color code</param>
        /// <param name="oRuleIDDictionary">Rule ids keyed on rule name</param>
        /// <returns>Rule id, or -1 if none was found</returns>
        private object GetRuleId(object oSymbolCode, object oColorCode, Dictionary<string, object> oRuleIDDictionary)
        {
            // The default -1 is returned when either code is null or no rule name matches.
            var oRuleId = (object)-1;
            if (oSymbolCode != null && oColorCode != null)
            {
                // Convert.ToInt32 accepts boxed short, int and other convertible values, so the
                // callers' code types need not be int.
                var iSymbolCode = Convert.ToInt32(oSymbolCode);
                var iColorCode = Convert.ToInt32(oColorCode);
                var sRuleName = "";
                // Color 1 selects the Brown variant and color 3 the Blue variant; any other color
                // gives Black, and the DME rule has no Blue variant. Example: symbol 2 with color
                // 3 looks up "RadialBearing - Arrow Start - Blue". Symbol codes outside 0 to 9
                // match none of these names.
                switch (iSymbolCode)
                {
                    case 0:
                        sRuleName = "NULL Line";
                        break;
                    case 1:
                        if (iColorCode == 1)
                        {
                            sRuleName = "RadialBearing - Arrow End - Brown";
                        }
                        else if (iColorCode == 3)
                        {
                            sRuleName = "RadialBearing - Arrow End - Blue";
                        }
                        else
                        {
                            sRuleName = "RadialBearing - Arrow End - Black";
                        }
                        break;
                    case 2:
                        if (iColorCode == 1)
                        {
                            sRuleName = "RadialBearing - Arrow Start - Brown";
                        }
                        else if (iColorCode == 3)
                        {
                            sRuleName = "RadialBearing - Arrow Start - Blue";
                        }
                        else
                        {
                            sRuleName = "RadialBearing - Arrow Start - Black";
                        }
                        break;
                    case 3:
                        if (iColorCode == 1)
                        {
                            sRuleName = "RadialBearing - DME - Brown";
                        }
                        else
                        {
                            sRuleName = "RadialBearing - DME - Black";
                        }
                        break;
                    case 4:
                        // Symbols 4 to 9 (the ILS and Back Course sizes) ignore the color code
                        // entirely.
                        sRuleName = "RadialBearing - ILS (Small)";
                        break;
                    case 5:
                        sRuleName = "RadialBearing - ILS (Medium)";
                        break;
                    case 6:
                        sRuleName = "RadialBearing - ILS (Large)";
                        break;
                    case 7:
                        sRuleName = "RadialBearing - Back Course (Small)";
                        break;
                    case 8:
                        sRuleName = "RadialBearing - Back Course (Medium)";
                        break;
                    case 9:
                        sRuleName = "RadialBearing - Back Course (Large)";
                        break;
                }

                // A rule name missing from the dictionary leaves the result at -1, which is then
                // written to the rule id field.
                if (oRuleIDDictionary.ContainsKey(sRuleName))
                {
                    oRuleId = oRuleIDDictionary[sRuleName];
                }
            }

            return oRuleId;
        }

        #endregion
    }
}
