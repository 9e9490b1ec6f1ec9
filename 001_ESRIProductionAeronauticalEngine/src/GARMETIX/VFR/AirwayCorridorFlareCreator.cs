/*
 * Builds airway corridor and flare polygons from ATS route features and writes them into the
 * AirspaceArea feature class. GenerateCorridors loads the point, enroute, association and floor
 * tables into dictionaries, then ProcessForWhereClause reads routes sorted by ident and passes
 * each ident's segments to ProcessRouteList. ProcessRouteList builds corridors, plus flares for
 * segments not tied to a route portion, unions them, and can cut the result into floor slices
 * through SplitAirwayFlares. The pieces go into a scratch file geodatabase copy of AirspaceArea.
 * TransferFeatures then deletes earlier generated rows for the processed idents and copies the
 * scratch pieces into the real class. The dictionaries, insert counter, Z-awareness flag and
 * geometry creator are instance state set by GenerateCorridors, so it must run before any method
 * that reads them.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.AIXM;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Engine.VFR;

namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
    internal class AirwayCorridorFlareCreator
    {
        private const string m_c_strClassCodeRoutePortion = "RoutePortion";
        private const string m_c_strClassCodeEnrouteInformation = "EnrouteInformation";
        private const string m_c_strTypeCode = "CLASS";
        private const string m_c_strClassCode = "E";
        /// <summary>
        /// Used three ways: as the name of the floors table read in GenerateCorridors, as the
        /// Preference value stamped on every generated row in StoreGeometry, and in the delete
        /// filter in TransferFeatures. That shared value is how earlier generated airspace is told
        /// apart from other airspace rows with the same ident.
        /// </summary>
        private const string m_c_strPreferenceName = "AirwayFloors";
        /// <summary>
        /// The {0} slot receives a timestamp to the minute plus ".log", so two runs started in the
        /// same minute get the same file name.
        /// </summary>
        private const string m_c_strLogFileName = "ConstructVFRFlares_{0}";

        private IUnitConverter m_ipUnitConverter;
        private IFeatureClass m_ipATSRouteFeatureClass;
        private IFeatureClass m_ipAirspaceAreaFeatureClass;
        /// <summary>
        /// Created on the first GenerateCorridors call and reused by later calls on the same
        /// instance; each run points it at a new log file.
        /// </summary>
        private ITraceDebugger m_ipDebugTraceDebugger;
        /// <summary>
        /// Lookup dictionaries keyed by GFID, rebuilt by every GenerateCorridors call.
        /// GetStartLocation, GetEndLocation and CreateFlares resolve point and enroute references
        /// through them.
        /// </summary>
        private Dictionary<string, ACFC_DesignatedPointInfo> m_ipDesignatedPointInfoDictionary = null;
        private Dictionary<string, ACFC_NavaidSystemInfo> m_ipNavaidSystemInfoDictionary = null;
        private Dictionary<string, ACFC_EnrouteInformationInfo> m_ipEnrouteInformationInfoDictionary = null;
        /// <summary>
        /// Keyed by the navaid system GFID of each association row, not by the designated point
        /// GFID.
        /// </summary>
        private Dictionary<string, ACFC_DesigPt_NavSysInfo> m_ipDesigPoint_NavaidAssocInfoDictionary = null;
        /// <summary>
        /// Floors rows grouped by route ident. A route is cut into floor slices only when its ident
        /// appears here.
        /// </summary>
        private Dictionary<string, List<ACFC_AirwayFloorsInfo>> m_ipAirwayFloorsInfoDictionary = null;
        /// <summary>
        /// Builds the corridor outline in CreateCorridor. It is created per run with the ATS route
        /// spatial reference and the meter unit.
        /// </summary>
        private AIXM51GeometryCreator m_oGeometryCreator = null;
        /// <summary>
        /// Meter unit shared by the geometry creator and the geodesic flare edges in
        /// ConstructFlares.
        /// </summary>
        private ILinearUnit _linearUnit = null;
        /// <summary>
        /// Tangents cached once per instance. CreateFlares multiplies a distance along the route by
        /// one of them to get the flare's sideways offset.
        /// </summary>
        private double m_dblTan45 = 0;
        private double m_dblTan5 = 0;
        /// <summary>
        /// Recomputed from the ATS route spatial reference on each GenerateCorridors call.
        /// </summary>
        private double m_dblATSRouteToMetersMultiplier = 1;
        /// <summary>
        /// Count of inserts not yet flushed, shared by StoreGeometry and TransferFeatures. Each of
        /// them flushes and resets it at 1000, and again at the end of its batch, so the next
        /// insert cursor starts at zero.
        /// </summary>
        private int m_iInsertCount = 0;
        /// <summary>
        /// Taken from the AirspaceArea class. SetZForGeometry uses it to make every produced
        /// polygon match the target's Z-awareness.
        /// </summary>
        private Boolean m_blnIsZAware = false;
        /// <summary>
        /// Description given to every piece that no floors row claims, including every piece of a
        /// route that has no floors rows.
        /// </summary>
        private ACFC_FloorDescription m_oFloorDefaultDescription = new ACFC_FloorDescription();

        /// <summary>
        /// Precomputes tan(4.5°) ≈ 0.0787 and tan(5°) ≈ 0.0875 and builds the meter linear unit.
        /// Route-dependent state waits for GenerateCorridors.
        /// </summary>
        public AirwayCorridorFlareCreator()
        {
            m_dblTan45 = Math.Tan(MathUtilities.DegreesToRadians(4.5));
            m_dblTan5 = Math.Tan(MathUtilities.DegreesToRadians(5.0));
            m_ipUnitConverter = new UnitConverterClass();
            ISpatialReferenceFactory m_ipSpatialRefFactory = new SpatialReferenceEnvironmentClass();
            _linearUnit = m_ipSpatialRefFactory.CreateUnit((int)esriSRUnitType.esriSRUnit_Meter) as ILinearUnit;
        }

        /// <summary>
        /// Entry point. It returns an empty string on success, or otherwise a table-check message,
        /// a no-selection message, comma-joined idents or an exception's message. Any exception
        /// below is caught here and turned into that return value.
        /// </summary>
        public string GenerateCorridors(IWorkspace ipWorkspace, ILayer ipATSRouteLayer, aeroProcessFeatures eProcessFeatures, string sWhereClause, ITrackCancel ipTrackCancel)
        {
            string sErrorMessage = "";
            try
            {
                // Cancellation is checked before any work, with the ATS route name as the progress
                // text.
                VFRUtilities.CheckContinue(ipTrackCancel, string.Format(AeronauticalEngine.Gettingfeatures, AeroFeatureNames.ATSRoute));

                string sLogFileDirectory = AeronauticalEngineProperties.LogFileDirectory;
                string sLogFileName = string.Format(m_c_strLogFileName, DateTime.Now.ToString("yyyy-MM-dd_HH-mm") + ".log");
                string sLogFile = System.IO.Path.Combine(sLogFileDirectory, sLogFileName);
                // The debugger is reused across runs. SetDebugFile and TurnOn are called every
                // time, so each run logs to its own timestamped file.
                if (m_ipDebugTraceDebugger == null)
                {
                    m_ipDebugTraceDebugger = new TraceDebuggerClass();
                }
                m_ipDebugTraceDebugger.SetDebugFile(sLogFile);
                m_ipDebugTraceDebugger.TurnOn();
                m_ipDebugTraceDebugger.PrintDebug(DateTime.Now.ToString());

                IAeroQualifiedName ipAeroQualName = new AeroQualifiedName(ipWorkspace);
                // Required tables and classes are verified before anything is opened. A non-empty
                // message is logged and returned, and nothing is read or written.
                sErrorMessage = WorkspaceUtilities.CheckTables(ipAeroQualName, new List<string>(new string[] { AeroFeatureNames.ATSRoute, AeroFeatureNames.AirspaceArea, AeroFeatureNames.NavaidSystem, AeroFeatureNames.DesignatedPoint, m_c_strClassCodeEnrouteInformation, AeroFeatureNames.DesigPoint_NavaidAssoc, m_c_strPreferenceName }));
                if (!string.IsNullOrEmpty(sErrorMessage))
                {
                    m_ipDebugTraceDebugger.PrintDebug(sErrorMessage);
                    return sErrorMessage;
                }

                // Without a layer the ATS route class is opened by name. With a layer its feature
                // class is used, so that layer's selection and the routes searched later come from
                // the same class.
                m_ipATSRouteFeatureClass = (ipATSRouteLayer == null ? ipAeroQualName.GetFeatureClass(AeroFeatureNames.ATSRoute) : (ipATSRouteLayer as IFeatureLayer).FeatureClass);
                m_ipAirspaceAreaFeatureClass = ipAeroQualName.GetFeatureClass(AeroFeatureNames.AirspaceArea);
                ISpatialReference ipSR = (m_ipATSRouteFeatureClass as IGeoDataset).SpatialReference;
                m_dblATSRouteToMetersMultiplier = GeometryUtilities.SpatialReference_CalculateToMetersMultiplier(ipSR);
                // Read from the target class, not the route class, because every generated polygon
                // ends up in AirspaceArea.
                m_blnIsZAware = GeodatabaseUtilities.FeatureClass_IsZAware(m_ipAirspaceAreaFeatureClass);

                IFeatureClass ipNavaidSystemFeatureClass = ipAeroQualName.GetFeatureClass(AeroFeatureNames.NavaidSystem);
                IFeatureClass ipDesignatedPointFeatureClass = ipAeroQualName.GetFeatureClass(AeroFeatureNames.DesignatedPoint);
                ITable ipEnrouteInformationTable = ipAeroQualName.GetTable(m_c_strClassCodeEnrouteInformation);
                ITable ipDesigPoint_NavaidAssocTable = ipAeroQualName.GetTable(AeroFeatureNames.DesigPoint_NavaidAssoc);
                ITable ipAirwayFloorsTable = ipAeroQualName.GetTable(m_c_strPreferenceName);

                // The creator takes the route spatial reference. CreateCorridor relies on it to
                // build corridor segments in a local projected system derived from that input.
                m_oGeometryCreator = new AIXM51GeometryCreator((m_ipATSRouteFeatureClass as IGeoDataset).SpatialReference, _linearUnit);

                // Name-to-index maps handed to the ACFC_* constructors. Each class or table gets
                // its own map because field positions differ between them.
                Dictionary<string, int> ipATSRouteFieldIndices = WorkspaceUtilities.GetFieldIndices(m_ipATSRouteFeatureClass.Fields, new string[] { AeroFieldNames.GFID, AeroFieldNames.ROUTEPORTION_ID, AeroFieldNames.STARTPOINT_ID, AeroFieldNames.IDENT_TXT, AeroFieldNames.ENROUTEINFORMATION_ID, AeroFieldNames.ENDPOINT_ID, AeroFieldNames.COPDIST_VAL, AeroFieldNames.WIDTHLEFT_VAL, AeroFieldNames.WIDTHRIGHT_VAL, AeroFieldNames.LEVEL_CODE, AeroFieldNames.FREQUENCYCLASS_CODE, AeroFieldNames.ROUTETYPE_CODE, AeroFieldNames.DATASOURCE_TXT });
                Dictionary<string, int> ipNavaidSystemFieldIndices = WorkspaceUtilities.GetFieldIndices(ipNavaidSystemFeatureClass.Fields, new string[] { AeroFieldNames.GFID, AeroFieldNames.IDENT_TXT, AeroFieldNames.NAME_TXT });
                Dictionary<string, int> ipDesignatedPointFieldIndices = WorkspaceUtilities.GetFieldIndices(ipDesignatedPointFeatureClass.Fields, new string[] { AeroFieldNames.GFID, AeroFieldNames.IDENT_TXT, AeroFieldNames.NAME_TXT });
                Dictionary<string, int> ipEnrouteInformationFieldIndices = WorkspaceUtilities.GetFieldIndices(ipEnrouteInformationTable.Fields, new string[] { AeroFieldNames.GFID, AeroFieldNames.DoglegPoint_Id, AeroFieldNames.DISTANCE_VAL });
                Dictionary<string, int> ipDesigPoint_NavaidAssocFieldIndices = WorkspaceUtilities.GetFieldIndices(ipDesigPoint_NavaidAssocTable.Fields, new string[] { AeroFieldNames.DESIGNATEDPOINT_ID, AeroFieldNames.NAVAIDSYSTEM_ID });
                Dictionary<string, int> ipAirwayFloorsFieldIndices = WorkspaceUtilities.GetFieldIndices(ipAirwayFloorsTable.Fields, new string[] { AeroFieldNames.ROUTEIDENT_TXT, AeroFieldNames.STARTPOINT_ID, AeroFieldNames.STARTPOINTIDENT_TXT, AeroFieldNames.STARTPOINTTYPE_CODE, AeroFieldNames.ENDPOINT_ID, AeroFieldNames.ENDPOINTIDENT_TXT, AeroFieldNames.ENDPOINTTYPE_CODE, AeroFieldNames.DESCRIPTION_TXT });

                // An empty where clause makes GetList read every row of the class.
                List<ACFC_DesignatedPointInfo> DesignatedPoints = GetList<ACFC_DesignatedPointInfo>(ipDesignatedPointFeatureClass as ITable, ipDesignatedPointFieldIndices, "", delegate (IRow ipRow, Dictionary<string, int> oFields) { return new ACFC_DesignatedPointInfo(ipRow, oFields); });
                // ToDictionary throws on a duplicate GFID. The outer catch then returns that
                // exception's message, and nothing has been written yet at this point.
                m_ipDesignatedPointInfoDictionary = DesignatedPoints.ToDictionary(o => o.GFID, oRow => oRow);

                List<ACFC_NavaidSystemInfo> NavaidSystemList = GetList<ACFC_NavaidSystemInfo>(ipNavaidSystemFeatureClass as ITable, ipNavaidSystemFieldIndices, "", delegate (IRow ipRow, Dictionary<string, int> oFields) { return new ACFC_NavaidSystemInfo(ipRow, oFields); });
                m_ipNavaidSystemInfoDictionary = NavaidSystemList.ToDictionary(o => o.GFID, oRow => oRow);

                List<ACFC_EnrouteInformationInfo> EnrouteInformationInfoList = GetList<ACFC_EnrouteInformationInfo>(ipEnrouteInformationTable, ipEnrouteInformationFieldIndices, "", delegate (IRow ipRow, Dictionary<string, int> oFields) { return new ACFC_EnrouteInformationInfo(ipRow, oFields); });
                m_ipEnrouteInformationInfoDictionary = EnrouteInformationInfoList.ToDictionary(o => o.GFID, oRow => oRow);

                List<ACFC_DesigPt_NavSysInfo> DesigPt_NavaidAssocList = GetList<ACFC_DesigPt_NavSysInfo>(ipDesigPoint_NavaidAssocTable, ipDesigPoint_NavaidAssocFieldIndices, "", delegate (IRow ipRow, Dictionary<string, int> oFields) { return new ACFC_DesigPt_NavSysInfo(ipRow, oFields); });
                // Keyed by NavaidSystemGFID, so two association rows naming the same navaid also
                // throw here and stop the run.
                m_ipDesigPoint_NavaidAssocInfoDictionary = DesigPt_NavaidAssocList.ToDictionary(o => o.NavaidSystemGFID, oRow => oRow);

                // Only floors rows whose description is not null are loaded. Rows without one are
                // ignored and never affect splitting.
                List<ACFC_AirwayFloorsInfo> AirwayFloorsList = GetList<ACFC_AirwayFloorsInfo>(ipAirwayFloorsTable, ipAirwayFloorsFieldIndices, string.Format("{0} IS NOT NULL", AeroFieldNames.DESCRIPTION_TXT), delegate (IRow ipRow, Dictionary<string, int> oFields) { return new ACFC_AirwayFloorsInfo(ipRow, oFields); });
                // Example: three floors rows with RouteIdent A1 become one list of three under key
                // A1. SplitAirwayFlares walks that list in order.
                m_ipAirwayFloorsInfoDictionary = AirwayFloorsList.GroupBy(p => p.RouteIdent).ToDictionary(g => g.Key, g => g.ToList());

                // Geometry is written to a scratch workspace first. The real AirspaceArea class is
                // then edited once, in TransferFeatures, after all routes are built.
                IScratchWorkspaceFactory2 theFileGDBScratchWADFactory = new FileGDBScratchWorkspaceFactoryClass();
                IWorkspace theFileGDBScratchWAD = theFileGDBScratchWADFactory.CreateNewScratchWorkspace();

                IAeroUtilities ipAeroUtil = new AeroUtilitiesClass();
                // Generated rows are inserted into this copy of AirspaceArea, which lives in the
                // scratch workspace. TransferFeatures reads them back from it.
                IFeatureClass ipScratchAirspaceAreaFeatureClass = ipAeroUtil.Geodatabase_CloneFeatureClass(m_ipAirspaceAreaFeatureClass, theFileGDBScratchWAD, AeroFeatureNames.AirspaceArea);
                // These indices serve StoreGeometry. GFID is left out because scratch rows get no
                // GFID; TransferFeatures assigns one when copying.
                Dictionary<string, int> ipScratchAirspaceAreaFieldIndices = WorkspaceUtilities.GetFieldIndices(ipScratchAirspaceAreaFeatureClass.Fields, new string[] { AeroFieldNames.TYPE_CODE, AeroFieldNames.CLASS_CODE, AeroFieldNames.LOCALTYPE_TXT, AeroFieldNames.Airway_ID, "AirwayClass_Code", AeroFieldNames.PREFERENCE_TXT, AeroFieldNames.IDENT_TXT, AeroFieldNames.DISTVERTLOWER_VAL, AeroFieldNames.DISTVERTLOWER_UOM, AeroFieldNames.REMARKS_TXT });
                // Raw (unquoted) idents that were processed, accumulated across every batch.
                // TransferFeatures uses them to decide what to delete.
                List<string> ipProcessedIdentList = new List<string>();

                // Selected mode needs a layer. With a null layer no batch runs, nothing is
                // transferred and the method returns an empty string.
                if (eProcessFeatures == aeroProcessFeatures.Selected)
                {
                    if (ipATSRouteLayer != null)
                    {
                        ISelectionSet ipSelectionSet = (ipATSRouteLayer as IFeatureSelection).SelectionSet;
                        // An empty selection returns a message right away, before the scratch copy
                        // is used.
                        if (ipSelectionSet.Count == 0)
                        {
                            return AeronauticalEngine.AirwayFlares_NoFeaturesSelected;
                        }
                        // The idents come back already quoted and escaped, ready to join into an
                        // IN list.
                        List<string> IdentList = GetIdentListFromSelection(ipSelectionSet);
                        // 999 is the batch size given to Split. Each returned list becomes its own
                        // IN clause and its own ProcessForWhereClause call.
                        List<List<string>> IdentListCollection = WorkspaceUtilities.Split(IdentList, 999);
                        foreach (List<string> IdentList1 in IdentListCollection)
                        {
                            // Example: a batch holding 'A1' and 'B2' gives "<IDENT_TXT field> IN
                            // ('A1','B2')". The caller's sWhereClause is not used in this mode.
                            string sWhereClause1 = string.Format("{0} IN ({1})", AeroFieldNames.IDENT_TXT, string.Join(",", IdentList1.ToArray()));
                            // Each batch's return value replaces sErrorMessage, while
                            // ipProcessedIdentList keeps growing across batches.
                            sErrorMessage = ProcessForWhereClause(sWhereClause1, sErrorMessage, ipATSRouteFieldIndices, theFileGDBScratchWAD, ipScratchAirspaceAreaFeatureClass, ipScratchAirspaceAreaFieldIndices, ipProcessedIdentList, ipTrackCancel);
                        }
                    }
                }
                else
                {
                    // All-features mode: the caller's clause, which may be empty, only narrows the
                    // built-in route filter applied in ProcessForWhereClause.
                    sErrorMessage = ProcessForWhereClause(sWhereClause, sErrorMessage, ipATSRouteFieldIndices, theFileGDBScratchWAD, ipScratchAirspaceAreaFeatureClass, ipScratchAirspaceAreaFieldIndices, ipProcessedIdentList, ipTrackCancel);
                }

                // If nothing was processed, the target class is not opened for editing at all.
                if (ipProcessedIdentList.Count > 0)
                {
                    TransferFeatures(ipScratchAirspaceAreaFeatureClass, ipScratchAirspaceAreaFieldIndices, ipProcessedIdentList);
                }

                m_ipDebugTraceDebugger.PrintDebug(DateTime.Now.ToString());
            }
            catch (Exception oException)
            {
                // The cancel message skips ExceptionHandler but is still returned below, like any
                // other error text.
                if (oException.Message != AeronauticalEngine.ChangeoverPointEngineCanceled)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, oException);
                }
                sErrorMessage = oException.Message;
            }
            return sErrorMessage;
        }

        /// <summary>
        /// Inside one edit session on AirspaceArea, deletes earlier generated rows for the
        /// processed idents, then copies every scratch feature in with a new GFID. On failure it
        /// discards the edits and rethrows, so GenerateCorridors reports the message.
        /// </summary>
        private void TransferFeatures(IFeatureClass ipScratchAirspaceAreaFeatureClass, Dictionary<string, int> ipScratchAirspaceAreaFieldIndices, List<string> ipProcessedIdentList)
        {
            EditSessionHelper ipEditSessionHelper = new EditSessionHelper(m_ipAirspaceAreaFeatureClass);
            ipEditSessionHelper.StartEditing(false);
            try
            {
                if (ipProcessedIdentList.Count > 0)
                {
                    Dictionary<string, int> ipAirspaceAreaFieldIndices = WorkspaceUtilities.GetFieldIndices(m_ipAirspaceAreaFeatureClass.Fields, new string[] { AeroFieldNames.TYPE_CODE, AeroFieldNames.CLASS_CODE, AeroFieldNames.LOCALTYPE_TXT, AeroFieldNames.Airway_ID, "AirwayClass_Code", AeroFieldNames.PREFERENCE_TXT, AeroFieldNames.IDENT_TXT, AeroFieldNames.DISTVERTLOWER_VAL, AeroFieldNames.DISTVERTLOWER_UOM, AeroFieldNames.REMARKS_TXT, AeroFieldNames.GFID });
                    // Idents are deleted in batches of 999, using the same Split helper as the
                    // selection path.
                    List<List<string>> ProcessedIdentCollection = WorkspaceUtilities.Split(ipProcessedIdentList, 999);

                    foreach (List<string> ProcessedIdentList in ProcessedIdentCollection)
                    {
                        // Example: idents A1 and O'B give "(IDENT IN ('A1','O''B')) AND PREFERENCE
                        // = 'AirwayFloors'". Quotes are doubled because these idents are raw, and
                        // the preference test leaves other airspace with the same ident in place.
                        string sDeleteWhereClause = string.Format("({0} IN ({1})) AND {2} = '{3}'", AeroFieldNames.IDENT_TXT,
                            string.Join(",", ProcessedIdentList.Select(o => string.Format("'{0}'", (o ?? "").Replace("'", "''"))).ToArray()),
                            AeroFieldNames.PREFERENCE_TXT, m_c_strPreferenceName);
                        DeleteSelectedFeatures(m_ipAirspaceAreaFeatureClass, sDeleteWhereClause);
                    }

                    // The insert cursor buffers rows (Insert(true)), so they reach the class only
                    // on Flush. That is why it flushes every 1000 rows and once more at the end.
                    IFeatureCursor ipInsertCursor = m_ipAirspaceAreaFeatureClass.Insert(true);
                    IFeatureBuffer ipFeatureBuffer = m_ipAirspaceAreaFeatureClass.CreateFeatureBuffer();
                    // Every scratch feature is copied with no filter, so the scratch class must
                    // hold only this run's output.
                    IFeatureCursor ipScratchAirspaceAreaFeatureCursor = ipScratchAirspaceAreaFeatureClass.Search(null, true);
                    IFeature ipScratchAirspaceAreaFeature = ipScratchAirspaceAreaFeatureCursor.NextFeature();

                    while (ipScratchAirspaceAreaFeature != null)
                    {
                        // Each copied row gets a fresh GUID as its GFID; scratch rows carry none.
                        string sGFID = SystemUtilities.System_CreateGUID(true);
                        // ShapeCopy gives the buffer its own geometry, which matters because the
                        // search cursor recycles the feature object on each NextFeature.
                        ipFeatureBuffer.Shape = ipScratchAirspaceAreaFeature.ShapeCopy;
                        ipFeatureBuffer.set_Value(ipAirspaceAreaFieldIndices[AeroFieldNames.PREFERENCE_TXT], ipScratchAirspaceAreaFeature.get_Value(ipScratchAirspaceAreaFieldIndices[AeroFieldNames.PREFERENCE_TXT]));
                        ipFeatureBuffer.set_Value(ipAirspaceAreaFieldIndices[AeroFieldNames.DISTVERTLOWER_UOM], ipScratchAirspaceAreaFeature.get_Value(ipScratchAirspaceAreaFieldIndices[AeroFieldNames.DISTVERTLOWER_UOM]));
                        ipFeatureBuffer.set_Value(ipAirspaceAreaFieldIndices[AeroFieldNames.DISTVERTLOWER_VAL], ipScratchAirspaceAreaFeature.get_Value(ipScratchAirspaceAreaFieldIndices[AeroFieldNames.DISTVERTLOWER_VAL]));
                        ipFeatureBuffer.set_Value(ipAirspaceAreaFieldIndices[AeroFieldNames.IDENT_TXT], ipScratchAirspaceAreaFeature.get_Value(ipScratchAirspaceAreaFieldIndices[AeroFieldNames.IDENT_TXT]));
                        ipFeatureBuffer.set_Value(ipAirspaceAreaFieldIndices[AeroFieldNames.REMARKS_TXT], ipScratchAirspaceAreaFeature.get_Value(ipScratchAirspaceAreaFieldIndices[AeroFieldNames.REMARKS_TXT]));
                        ipFeatureBuffer.set_Value(ipAirspaceAreaFieldIndices[AeroFieldNames.GFID], sGFID);
                        ipInsertCursor.InsertFeature(ipFeatureBuffer);

                        // Example: 2,350 copied rows flush at 1,000 and 2,000, and the final block
                        // below flushes the last 350.
                        m_iInsertCount += 1;
                        if (m_iInsertCount >= 1000)
                        {
                            ipInsertCursor.Flush();
                            m_iInsertCount = 0;
                        }
                        ipScratchAirspaceAreaFeature = ipScratchAirspaceAreaFeatureCursor.NextFeature();
                    }
                    if (m_iInsertCount > 0)
                    {
                        ipInsertCursor.Flush();
                        m_iInsertCount = 0;
                    }
                }

                // Saves the deletes and inserts together.
                ipEditSessionHelper.StopEditing(true);
            }
            catch (Exception oException)
            {
                ExceptionHandler.HandleException(GetType().Namespace, oException);
                // Discards both the deletes and the inserts, so a failed copy leaves the old
                // generated airspace in place.
                ipEditSessionHelper.StopEditing(false);
                throw;
            }
        }

        /// <summary>
        /// Deletes every row matching the clause directly, without fetching features first.
        /// </summary>
        private void DeleteSelectedFeatures(IFeatureClass ipAirspaceAreaFeatureClass, string sDeleteWhereClause)
        {
            IQueryFilter ipQueryFilter = new QueryFilterClass();
            ipQueryFilter.WhereClause = sDeleteWhereClause;
            (ipAirspaceAreaFeatureClass as ITable).DeleteSearchedRows(ipQueryFilter);
        }

        /// <summary>
        /// Returns each distinct ident of the selection wrapped in single quotes with inner quotes
        /// doubled. Example: AB'C becomes 'AB''C', and a null ident becomes ''. On an exception it
        /// logs and returns whatever it has collected so far.
        /// </summary>
        private List<string> GetIdentListFromSelection(ISelectionSet ipSelectionSet)
        {
            List<string> InputIdents = new List<string>();

            try
            {
                ICursor ipSelRowsCursor;
                IQueryFilter ipQueryFilter = new QueryFilterClass();
                // Only the ident column is fetched from the selected rows.
                ipQueryFilter.SubFields = AeroFieldNames.IDENT_TXT;
                ipSelectionSet.Search(ipQueryFilter, true, out ipSelRowsCursor);

                int iIdentIndex = ipSelRowsCursor.FindField(AeroFieldNames.IDENT_TXT);

                IRow ipSelRow = ipSelRowsCursor.NextRow();
                while (ipSelRow != null)
                {
                    string sIdent = WorkspaceUtilities.GetValue<string>(ipSelRow, iIdentIndex);
                    string sQuotedIdent = string.Format("'{0}'", (sIdent ?? "").Replace("'", "''"));
                    // Several selected segments usually share an ident; each ident is kept once.
                    if (!InputIdents.Contains(sQuotedIdent))
                    {
                        InputIdents.Add(sQuotedIdent);
                    }

                    // Each row is released before the next is fetched so COM references don't pile
                    // up during long selections.
                    Marshal.ReleaseComObject(ipSelRow);
                    ipSelRow = null;
                    ipSelRow = ipSelRowsCursor.NextRow();
                }

                Marshal.ReleaseComObject(ipSelRowsCursor);
                ipSelRowsCursor = null;
            }
            catch (Exception oEx)
            {
                ExceptionHandler.HandleException(GetType().Namespace, oEx);
            }

            return InputIdents;
        }

        /// <summary>
        /// Reads matching routes sorted by ident, collects each run of same-ident segments, and
        /// builds that group through ProcessRouteList into the scratch class. All of this happens
        /// inside a scratch edit session that is saved at the end or discarded on error. Each
        /// finished ident is added to ipProcessedIdentList. The incoming sErrorMessage is replaced
        /// by the comma-joined failed idents.
        /// </summary>
        private string ProcessForWhereClause(string sWhereClause, string sErrorMessage, Dictionary<string, int> ipATSRouteFieldIndices, IWorkspace ipScratchWorkspace, IFeatureClass ipScratchAirspaceAreaFeatureClass, Dictionary<string, int> ipScratchAirspaceAreaFieldIndices, List<string> ipProcessedIdentList, ITrackCancel ipTrackCancel)
        {
            IQueryFilter ipQueryFilter = new QueryFilterClass();
            // Only routes whose data source is ADDE or whose route type is CONV or RNAV are
            // considered, whatever the caller passes.
            ipQueryFilter.WhereClause = string.Format("{0} = 'ADDE' OR {1} IN ('CONV', 'RNAV')", AeroFieldNames.DATASOURCE_TXT, AeroFieldNames.ROUTETYPE_CODE);
            if (!string.IsNullOrEmpty(sWhereClause))
            {
                // Parentheses keep an OR inside the caller's clause from escaping the built-in
                // filter. Example: "(base) AND (IDENT IN ('A1'))".
                ipQueryFilter.WhereClause = string.Format("({0}) AND ({1})", ipQueryFilter.WhereClause, sWhereClause);
            }
            (ipQueryFilter as IQueryFilterDefinition).PostfixClause = "ORDER BY Ident_Txt";
            // The ORDER BY postfix puts equal idents next to each other. The grouping loop relies
            // on that order, so the same ident split across non-adjacent rows would be built
            // twice.
            IFeatureCursor ipFeatureCursor = m_ipATSRouteFeatureClass.Search(ipQueryFilter, true);
            IFeature ipFeature = ipFeatureCursor.NextFeature();
            string feature_ident = "";
            List<ACFC_ATSRouteInfo> ATSRoutesToProcess = new List<ACFC_ATSRouteInfo>();
            List<string> ErrorIDs = new List<string>();
            // One scratch edit session, insert cursor and buffer serve every group in this call.
            EditSessionHelper ipEditSessionHelper = new EditSessionHelper(ipScratchWorkspace as IWorkspaceEdit);
            ipEditSessionHelper.StartEditing(false);
            IFeatureCursor ipInsertCursor = ipScratchAirspaceAreaFeatureClass.Insert(true);
            IFeatureBuffer ipFeatureBuffer = ipScratchAirspaceAreaFeatureClass.CreateFeatureBuffer();
            try
            {

                while (ipFeature != null)
                {
                    ACFC_ATSRouteInfo oATSRouteInfo = new ACFC_ATSRouteInfo(ipFeature, ipATSRouteFieldIndices);
                    VFRUtilities.CheckContinue(ipTrackCancel, string.Format(AeronauticalEngine.Processing, oATSRouteInfo.Ident));

                    // A group ends when the ident changes. Example: rows A1, A1, B2 build A1 when
                    // B2 arrives, and B2 after the loop. On the first row feature_ident is "" and
                    // the list is empty, so nothing is built or recorded.
                    if (oATSRouteInfo.Ident != feature_ident)
                    {
                        // The ident recorded on failure is the one just finished, not the new
                        // row's ident.
                        if (!string.IsNullOrEmpty(ProcessRouteList(ATSRoutesToProcess, ipInsertCursor, ipFeatureBuffer, ipScratchAirspaceAreaFieldIndices))) ErrorIDs.Add(feature_ident);
                        if (!string.IsNullOrEmpty(feature_ident)) ipProcessedIdentList.Add(feature_ident);
                        feature_ident = oATSRouteInfo.Ident;
                        ATSRoutesToProcess.Clear();
                    }

                    ATSRoutesToProcess.Add(oATSRouteInfo);
                    ipFeature = ipFeatureCursor.NextFeature();
                }

                // The final group is built after the loop, and its ident is recorded even though
                // the return value is not checked.
                ProcessRouteList(ATSRoutesToProcess, ipInsertCursor, ipFeatureBuffer, ipScratchAirspaceAreaFieldIndices);
                if (!string.IsNullOrEmpty(feature_ident)) ipProcessedIdentList.Add(feature_ident);

                // Saves the scratch inserts. TransferFeatures later reads them back through a
                // separate search.
                ipEditSessionHelper.StopEditing(true);
                sErrorMessage = string.Join(",", ErrorIDs.ToArray());
            }
            catch
            {
                // Discards partial scratch inserts before the exception reaches GenerateCorridors.
                ipEditSessionHelper.StopEditing(false);
                throw;
            }
            return sErrorMessage;
        }

        /// <summary>
        /// Finds the path of the collection nearest to the query point. It outputs that path's
        /// index and the distance along it from the path's start, in map units because asRatio is
        /// false. With no paths the outputs stay -1 and -999.
        /// </summary>
        private void GetDistanceAndGeometryIndex(IGeometryCollection ipGeometryCollection, IPoint ipQueryPoint, out int iGeometryIndex, out double dblDistance)
        {
            iGeometryIndex = -1;
            dblDistance = -999;
            // Starting value for the nearest distance: a point 99,999,999 units or more from every
            // path leaves the index at -1.
            double dblTempDistance = 99999999.0;
            for (int iPathIndex = 0; iPathIndex < ipGeometryCollection.GeometryCount; iPathIndex++)
            {
                IPath ipPath = ipGeometryCollection.get_Geometry(iPathIndex) as IPath;
                IProximityOperator ipProximityOperator = ipPath as IProximityOperator;
                double dblDistAlong = -999.0;
                IPoint ipPointAlong = new PointClass();
                double dblDistanceFromCurve = -999.0;
                Boolean blnRightSide = false;
                // No extension, so the point is measured against the path as drawn. A point beyond
                // an end gets that end's distance along the path.
                ipPath.QueryPointAndDistance(esriSegmentExtension.esriNoExtension, ipQueryPoint, false, ipPointAlong, ref dblDistAlong, ref dblDistanceFromCurve, ref blnRightSide);
                // A strict comparison means that on a tie the earlier path wins. Example: a point
                // 200 m from path 0 and 50 m from path 1 gives index 1.
                if (dblDistanceFromCurve < dblTempDistance)
                {
                    dblTempDistance = dblDistanceFromCurve;
                    dblDistance = dblDistAlong;
                    iGeometryIndex = iPathIndex;
                }
                if (ipPointAlong != null)
                {
                    Marshal.FinalReleaseComObject(ipPointAlong);
                    ipPointAlong = null;
                }
                if (ipPath != null)
                {
                    Marshal.ReleaseComObject(ipPath);
                    ipPath = null;
                }
            }
        }

        /// <summary>
        /// Builds every corridor, flare and floor slice for one ident and inserts them into the
        /// scratch class. Every path that completes returns an empty string; failures reach the
        /// caller as exceptions.
        /// </summary>
        private string ProcessRouteList(List<ACFC_ATSRouteInfo> ipATSRouteList, IFeatureCursor ipInsertCursor, IFeatureBuffer ipFeatureBuffer, Dictionary<string, int> ipScratchAirspaceAreaFieldIndices)
        {
            if (ipATSRouteList.Count == 0) return "";

            // Segments flagged UseRoutePortion are grouped by route portion and get corridors
            // only. The rest are grouped by enroute information and also get flares. Distinct
            // makes each group build once.
            List<string> RoutePortionIDList = ipATSRouteList.Where(o => o.UseRoutePortion).Select(o => o.RoutePortionID).Distinct().ToList();
            List<string> EnrouteInformationIDList = ipATSRouteList.Where(o => !o.UseRoutePortion).Select(o => o.EnrouteInformationID).Distinct().ToList();

            // Two collections: centerlines, later used to locate floor start and end points, and
            // area polygons that are unioned into one shape.
            IFBGeometryCollection ipRouteGeometryCollection = new FBGeometryCollectionClass();
            IFBGeometryCollection ipAreaGeometryCollection = new FBGeometryCollectionClass();

            ProcessRoutePortions(ipATSRouteList, RoutePortionIDList, ipRouteGeometryCollection, ipAreaGeometryCollection);
            ProcessEnroutes(ipATSRouteList, EnrouteInformationIDList, ipRouteGeometryCollection, ipAreaGeometryCollection);

            IFBTopologyOperator ipTopologyOperator = new FBTopologyOperatorClass();
            IGeometry ipCorridorFlareUnionGeometry = null;
            // Two or more areas are unioned, and a single area is copied as is. With none, for
            // example when every group had a non-positive width, the method stores nothing and
            // returns.
            if (ipAreaGeometryCollection.Count > 1)
            {
                IFBGeometry ipUnionGeometry = ipTopologyOperator.Union(ipAreaGeometryCollection, false);
                ipCorridorFlareUnionGeometry = ipUnionGeometry.ShapeCopy;
            }
            else if (ipAreaGeometryCollection.Count == 1)
            {
                ipCorridorFlareUnionGeometry = ipAreaGeometryCollection.GetFBGeometry(0).ShapeCopy;
            }

            if (ipCorridorFlareUnionGeometry == null) return "";

            // The union is broken into one polygon per part so pieces can be cut and stored
            // separately.
            IGeometryCollection ipCorridorFlareGeometryAsPolygonCollection = GetPolygonGeomeryCollection(ipCorridorFlareUnionGeometry);

            // At least one centerline exists here, because an area is only added after
            // CreateCorridorAndFlares has recorded its route.
            IGeometry ipRouteCombinedGeometry = null;
            if (ipRouteGeometryCollection.Count > 1)
            {
                IFBGeometry ipUnionGeometry = ipTopologyOperator.Union(ipRouteGeometryCollection, false);
                ipRouteCombinedGeometry = ipUnionGeometry.ShapeCopy;
            }
            else if (ipRouteGeometryCollection.Count == 1)
            {
                ipRouteCombinedGeometry = ipRouteGeometryCollection.GetFBGeometry(0).ShapeCopy;
            }

            object missing = Type.Missing;
            // Bag of output pieces. Geometry_FloorInfo maps each piece's index in this bag to the
            // floor description stored with it.
            IGeometry geometryBag = new GeometryBagClass();
            IGeometryCollection ipSplitGeometryCollection = geometryBag as IGeometryCollection;
            Dictionary<int, ACFC_FloorDescription> Geometry_FloorInfo = new Dictionary<int, ACFC_FloorDescription>();
            // Every segment in the list shares one ident, so the first one decides whether floors
            // rows apply.
            if (m_ipAirwayFloorsInfoDictionary.ContainsKey(ipATSRouteList[0].Ident))
            {
                // The returned collection holds the pieces that no floor description claimed.
                // Claimed pieces are already in the bag.
                ipCorridorFlareGeometryAsPolygonCollection = SplitAirwayFlares(ipATSRouteList, ipCorridorFlareUnionGeometry, ipCorridorFlareGeometryAsPolygonCollection, ipRouteCombinedGeometry, geometryBag, ipSplitGeometryCollection, Geometry_FloorInfo);
            }

            if (ipCorridorFlareGeometryAsPolygonCollection != null)
            {
                for (int i = 0; i < ipCorridorFlareGeometryAsPolygonCollection.GeometryCount; i++)
                {
                    // The key is taken from the bag's count before the add, so it equals the new
                    // piece's index. Example: three claimed pieces use 0–2, and two leftovers get
                    // 3 and 4.
                    Geometry_FloorInfo[ipSplitGeometryCollection.GeometryCount] = m_oFloorDefaultDescription;
                    ipSplitGeometryCollection.AddGeometry(ipCorridorFlareGeometryAsPolygonCollection.get_Geometry(i), ref missing, ref missing);
                }
            }

            if ((ipSplitGeometryCollection != null) && (ipSplitGeometryCollection.GeometryCount > 0))
            {
                for (int i = 0; i < ipSplitGeometryCollection.GeometryCount; i++)
                {
                    IGeometry ipCorridorGeometry = ipSplitGeometryCollection.get_Geometry(i);
                    // Pieces may still be in SplitAirwayFlares' local projection, so each is
                    // projected to the target class's spatial reference before it is stored.
                    ipCorridorGeometry.Project((m_ipAirspaceAreaFeatureClass as IGeoDataset).SpatialReference);
                    // The loop index becomes the suffix of the remarks text, so within one ident
                    // every stored piece gets a different remarks value.
                    StoreGeometry(ipCorridorGeometry, ipATSRouteList[0].Ident, true, true, ipInsertCursor, ipFeatureBuffer, ipScratchAirspaceAreaFieldIndices, Geometry_FloorInfo[i], i);
                }

                // Flushes the last partial block and resets the shared counter for the next group
                // or for TransferFeatures.
                if (m_iInsertCount > 0)
                {
                    ipInsertCursor.Flush();
                    m_iInsertCount = 0;
                }
                Marshal.FinalReleaseComObject(ipSplitGeometryCollection);
                ipSplitGeometryCollection = null;
            }

            Marshal.FinalReleaseComObject(ipAreaGeometryCollection);
            ipAreaGeometryCollection = null;
            Marshal.FinalReleaseComObject(ipRouteGeometryCollection);
            ipRouteGeometryCollection = null;
            Marshal.FinalReleaseComObject(ipTopologyOperator);
            ipTopologyOperator = null;

            return "";
        }

        /// <summary>
        /// For each distinct route portion ID, builds a corridor without flares from that portion's
        /// segments and adds it to the area collection. Groups with non-positive widths or failed
        /// builds add nothing.
        /// </summary>
        private void ProcessRoutePortions(List<ACFC_ATSRouteInfo> ipATSRouteList, List<string> ipRoutePortionIDList, IFBGeometryCollection ipRouteGeometryCollection, IFBGeometryCollection ipAreaGeometryCollection)
        {
            foreach (string sRoutePortion in ipRoutePortionIDList)
            {
                // Selects all segments of this portion, whatever their order in the list.
                List<ACFC_ATSRouteInfo> oATSRouteList = ipATSRouteList.Where(o => o.RoutePortionID == sRoutePortion).ToList();
                IGeometry ipCorridorAndFlareGeometry = CreateCorridorAndFlares(oATSRouteList, false, ipRouteGeometryCollection);
                if (ipCorridorAndFlareGeometry != null)
                {
                    IFBGeometry ipFBGeometry = new FBGeometryClass();
                    ipFBGeometry.Shape = ipCorridorAndFlareGeometry;
                    ipAreaGeometryCollection.Add(ipFBGeometry);

                    Marshal.ReleaseComObject(ipCorridorAndFlareGeometry);
                    Marshal.ReleaseComObject(ipFBGeometry);
                    ipCorridorAndFlareGeometry = null;
                    ipFBGeometry = null;
                }
            }
        }

        /// <summary>
        /// Same as ProcessRoutePortions, but groups segments by EnrouteInformationID and asks for
        /// flares as well as the corridor.
        /// </summary>
        private void ProcessEnroutes(List<ACFC_ATSRouteInfo> ipATSRouteList, List<string> ipEnrouteInformationIDList, IFBGeometryCollection ipRouteGeometryCollection, IFBGeometryCollection ipAreaGeometryCollection)
        {
            foreach (string sEnrouteInformation in ipEnrouteInformationIDList)
            {
                List<ACFC_ATSRouteInfo> oATSRouteList = ipATSRouteList.Where(o => o.EnrouteInformationID == sEnrouteInformation).ToList();
                // Passing true makes CreateFlares run for this group.
                IGeometry ipCorridorAndFlareGeometry = CreateCorridorAndFlares(oATSRouteList, true, ipRouteGeometryCollection);
                if (ipCorridorAndFlareGeometry != null)
                {
                    IFBGeometry ipFBGeometry = new FBGeometryClass();
                    ipFBGeometry.Shape = ipCorridorAndFlareGeometry;
                    ipAreaGeometryCollection.Add(ipFBGeometry);

                    Marshal.ReleaseComObject(ipCorridorAndFlareGeometry);
                    Marshal.ReleaseComObject(ipFBGeometry);
                    ipCorridorAndFlareGeometry = null;
                    ipFBGeometry = null;
                }
            }
        }

        /// <summary>
        /// Projects the route and the union into a local projected system and locates each floors
        /// row's start and end on the route. It then cuts the union at those distances and moves
        /// claimed pieces, with their descriptions, into the output bag. It returns the remaining
        /// pieces. If any floors row cannot be located or is invalid, it logs and returns the
        /// pieces unsplit.
        /// </summary>
        private IGeometryCollection SplitAirwayFlares(List<ACFC_ATSRouteInfo> ipATSRouteList, IGeometry ipCorridorFlareUnionGeometry, IGeometryCollection ipCorridorFlareGeometryAsPolygonCollection, IGeometry ipRouteCombinedGeometry, IGeometry geometryBag, IGeometryCollection ipSplitGeometryCollection, Dictionary<int, ACFC_FloorDescription> ipGeometry_FloorInfo)
        {
            // The union's label point chooses the local projection, so every distance below is
            // measured in that projection's linear unit.
            IPoint ipPoint = (ipCorridorFlareUnionGeometry as IArea).LabelPoint;
            IProjectedCoordinateSystem3 ipPCS = AIXM.GeodesyUtilities.GetProjection(ipPoint);
            ipRouteCombinedGeometry.Project(ipPCS);
            ipCorridorFlareUnionGeometry.Project(ipPCS);

            // The polygon list is rebuilt from the projected union. The collection passed in is
            // replaced, and the output bag takes the same projection.
            ipCorridorFlareGeometryAsPolygonCollection = GetPolygonGeomeryCollection(ipCorridorFlareUnionGeometry);
            geometryBag.SpatialReference = ipPCS;

            string sAirwayID = ipATSRouteList[0].Ident;

            // No centerline means no place to measure along, so the pieces come back uncut.
            if (ipRouteCombinedGeometry == null) return ipCorridorFlareGeometryAsPolygonCollection;

            List<ACFC_AirwayFloorsInfo> FloorsInfo = m_ipAirwayFloorsInfoDictionary[sAirwayID];
            foreach (ACFC_AirwayFloorsInfo oFloorInfo in FloorsInfo)
            {
                // A start point that cannot be resolved leaves StartDistance and
                // StartGeometryIndex as they were, and the index check below then decides.
                IPoint ipStartPoint = GetStartLocation(oFloorInfo);
                if (ipStartPoint != null)
                {
                    double dblStartDistance = -999;
                    int iStartGeometryIndex = -1;
                    ipStartPoint.Project(ipPCS);
                    // Distance along the nearest route path, with the index of that path.
                    GetDistanceAndGeometryIndex(ipRouteCombinedGeometry as IGeometryCollection, ipStartPoint, out iStartGeometryIndex, out dblStartDistance);
                    oFloorInfo.StartDistance = dblStartDistance;
                    // break ends the loop for every later floors row too. The index check after
                    // the loop then returns the pieces unsplit.
                    if (iStartGeometryIndex < 0)
                    {
                        break;
                    }
                    oFloorInfo.StartGeometryIndex = iStartGeometryIndex;
                }

                IPoint ipEndPoint = GetEndLocation(oFloorInfo);
                if (ipEndPoint != null)
                {
                    double dblEndDistance = -999;
                    int iEndGeometryIndex = -1;
                    ipEndPoint.Project(ipPCS);
                    GetDistanceAndGeometryIndex(ipRouteCombinedGeometry as IGeometryCollection, ipEndPoint, out iEndGeometryIndex, out dblEndDistance);
                    oFloorInfo.EndDistance = dblEndDistance;
                    if (iEndGeometryIndex < 0)
                    {
                        break;
                    }
                    oFloorInfo.EndGeometryIndex = iEndGeometryIndex;
                }

                // Start and end were found on the same path, with the start farther along than the
                // end, so the floor runs against the path's direction. The path is reversed so
                // distances grow toward the end.
                if ((oFloorInfo.StartDistance > oFloorInfo.EndDistance) && (oFloorInfo.StartDistance >= 0) && (oFloorInfo.EndDistance >= 0) && (oFloorInfo.StartGeometryIndex == oFloorInfo.EndGeometryIndex))
                {
                    IPath ipGeometryPath = (ipRouteCombinedGeometry as IGeometryCollection).get_Geometry(oFloorInfo.StartGeometryIndex) as IPath;
                    ipGeometryPath.ReverseOrientation();
                    // Floors before this one on the same path are mirrored to match the reversal.
                    // Example: path length 100,000, earlier start 30,000 becomes 70,000. Floors
                    // after it are measured later and need no change.
                    foreach (ACFC_AirwayFloorsInfo oPriorFloorInfo in FloorsInfo.TakeWhile(o => o != oFloorInfo))
                    {
                        if ((oPriorFloorInfo.StartGeometryIndex == oFloorInfo.StartGeometryIndex) && (oPriorFloorInfo.StartDistance >= 0))
                            oPriorFloorInfo.StartDistance = ipGeometryPath.Length - oPriorFloorInfo.StartDistance;
                        if ((oPriorFloorInfo.EndGeometryIndex == oFloorInfo.StartGeometryIndex) && (oPriorFloorInfo.EndDistance >= 0))
                            oPriorFloorInfo.EndDistance = ipGeometryPath.Length - oPriorFloorInfo.EndDistance;
                    }
                    int tempIndex = -1;
                    double tempStartDistance = -999;
                    double tempEndDistance = -999;
                    // This floor is measured again against the route so its start distance is now
                    // below its end distance.
                    GetDistanceAndGeometryIndex(ipRouteCombinedGeometry as IGeometryCollection, ipStartPoint, out tempIndex, out tempStartDistance);
                    oFloorInfo.StartDistance = tempStartDistance;
                    GetDistanceAndGeometryIndex(ipRouteCombinedGeometry as IGeometryCollection, ipEndPoint, out tempIndex, out tempEndDistance);
                    oFloorInfo.EndDistance = tempEndDistance;
                }
            }
            // Any floor without a start or end path index stops the whole split; the route is
            // stored with the default description.
            if (FloorsInfo.Count(o => (o.StartGeometryIndex < 0) || (o.EndGeometryIndex < 0)) > 0)
            {
                m_ipDebugTraceDebugger.PrintDebug(string.Format(AeronauticalEngine.AirwayFlares_InvalidFloorsStartEnd, sAirwayID));
                return ipCorridorFlareGeometryAsPolygonCollection;
            }
            // A floor whose description does not pass IsValid also stops the whole split.
            if (FloorsInfo.Count(o => !o.IsValid) > 0)
            {
                m_ipDebugTraceDebugger.PrintDebug(string.Format(AeronauticalEngine.AirwayFlares_InvalidFloorsDescription, sAirwayID));
                return ipCorridorFlareGeometryAsPolygonCollection;
            }
            // 25 NM ≈ 46,300 m is half the length of each cutting line, so every cut reaches about
            // 46 km to each side of the route.
            double dblOffsetInFCUnits = SystemUtilities.Units_ConvertUnits(25, esriUnits.esriNauticalMiles, esriUnits.esriMeters);

            // Floors are processed in order of start distance, so slices are carved from the route
            // start onward.
            FloorsInfo = FloorsInfo.OrderBy(o => o.StartDistance).ToList();
            foreach (ACFC_AirwayFloorsInfo oFloorInfo in FloorsInfo)
            {
                IPath ipStartGeometryPath = (ipRouteCombinedGeometry as IGeometryCollection).get_Geometry(oFloorInfo.StartGeometryIndex) as IPath;
                IPath ipEndGeometryPath = (ipRouteCombinedGeometry as IGeometryCollection).get_Geometry(oFloorInfo.EndGeometryIndex) as IPath;
                // Running cursor along the start path. Each description that has a distance moves
                // it forward by that amount.
                double dblCurrentDistance = oFloorInfo.StartDistance;
                foreach (ACFC_FloorDescription oFloorDescription in oFloorInfo.FloorDescriptionList)
                {
                    // A description with a distance claims the next slice of exactly that length
                    // after the cursor.
                    if (oFloorDescription.HasDistance)
                    {
                        dblCurrentDistance = SplitGeometryBasedOnDistance(ipCorridorFlareGeometryAsPolygonCollection, ipSplitGeometryCollection, ipGeometry_FloorInfo, ipPCS, dblOffsetInFCUnits, ipStartGeometryPath, dblCurrentDistance, oFloorDescription);
                    }
                    else
                    {
                        // A description without a distance claims whatever remains from the cursor
                        // up to this floor's end distance.
                        double dblNextDist = oFloorInfo.EndDistance;
                        if (dblNextDist >= 0)
                        {
                            // Probe points just inside the range. Example: cursor 20,000 and end
                            // 60,000 give probes at 20,200 on the start path and 59,400 on the end
                            // path.
                            IPoint ipPoint1 = ConstructPointOffset(dblCurrentDistance * 1.01, 0, ipStartGeometryPath, esriSegmentExtension.esriNoExtension, false);
                            IPoint ipPoint2 = ConstructPointOffset(dblNextDist * .99, 0, ipEndGeometryPath, esriSegmentExtension.esriNoExtension, false);

                            // The pieces are cut at both ends of the range.
                            // SplitGeometryAtDistance skips a cut at exactly 0 or at the path's
                            // full length.
                            SplitGeometryAtDistance(ipCorridorFlareGeometryAsPolygonCollection, ipPCS, dblOffsetInFCUnits, ipStartGeometryPath, dblCurrentDistance);
                            SplitGeometryAtDistance(ipCorridorFlareGeometryAsPolygonCollection, ipPCS, dblOffsetInFCUnits, ipEndGeometryPath, dblNextDist);

                            for (int i = 0; i < ipCorridorFlareGeometryAsPolygonCollection.GeometryCount; i++)
                            {
                                IGeometry ipTempGeometry = ipCorridorFlareGeometryAsPolygonCollection.get_Geometry(i);
                                ipTempGeometry.SpatialReference = ipPCS;
                                IRelationalOperator ipRelationalOperator = ipTempGeometry as IRelationalOperator;
                                // Any piece touching either probe is given this description and
                                // moved to the output. Pieces that don't touch stay for later
                                // floors or for the default description.
                                if ((ipRelationalOperator.Disjoint(ipPoint1) == false) || (ipRelationalOperator.Disjoint(ipPoint2) == false))
                                {
                                    ipCorridorFlareGeometryAsPolygonCollection.RemoveGeometries(i, 1);
                                    ipGeometry_FloorInfo[ipSplitGeometryCollection.GeometryCount] = oFloorDescription;
                                    object obj1 = Type.Missing;
                                    object obj2 = Type.Missing;
                                    ipSplitGeometryCollection.AddGeometry(ipTempGeometry, ref obj1, ref obj2);
                                    // The removal shifts later pieces down by one, so the same
                                    // index is checked again.
                                    i--;
                                }
                            }
                        }
                    }
                }
            }
            return ipCorridorFlareGeometryAsPolygonCollection;
        }

        /// <summary>
        /// Cuts the first polygon that a cross line at dblCurrentDistance divides into two or more
        /// parts, and puts those parts back into the same collection. It assigns no description; it
        /// only creates a boundary for later probes.
        /// </summary>
        private void SplitGeometryAtDistance(IGeometryCollection ipCorridorFlareGeometryAsPolygonCollection, IProjectedCoordinateSystem3 ipPCS, double dblOffsetInFCUnits, IPath ipCurrentPath, double dblCurrentDistance)
        {
            // A cut at exactly the start or the full length would not divide anything, so none is
            // attempted. The test uses exact floating-point equality.
            if (dblCurrentDistance == 0 || dblCurrentDistance == ipCurrentPath.Length) return;

            // Cross line through the route at this distance, about 2 × 46,300 ≈ 92,600 m long with
            // the offset SplitAirwayFlares passes.
            IPolyline ipBisect = ConstructPolylineBisect(dblCurrentDistance, dblOffsetInFCUnits, ipCurrentPath, esriSegmentExtension.esriNoExtension, false);
            if (ipBisect != null)
            {
                for (int i = 0; i < ipCorridorFlareGeometryAsPolygonCollection.GeometryCount; i++)
                {
                    IGeometry ipTempGeometry = ipCorridorFlareGeometryAsPolygonCollection.get_Geometry(i);
                    IGeometryCollection ipCutGeometryCollection = CutPolygon(ipTempGeometry as IPolygon, ipBisect);
                    if ((ipCutGeometryCollection != null) && (ipCutGeometryCollection.GeometryCount > 1))
                    {
                        ipCorridorFlareGeometryAsPolygonCollection.RemoveGeometries(i, 1);
                        for (int j = 0; j < ipCutGeometryCollection.GeometryCount; j++)
                        {
                            IGeometry ipNewGeometry = ipCutGeometryCollection.get_Geometry(j);
                            ipNewGeometry.SpatialReference = ipPCS;
                            object obj1 = Type.Missing;
                            object obj2 = Type.Missing;
                            ipCorridorFlareGeometryAsPolygonCollection.AddGeometry(ipNewGeometry, ref obj1, ref obj2);
                        }
                        if (ipCutGeometryCollection != null)
                        {
                            Marshal.ReleaseComObject(ipCutGeometryCollection);
                            ipCutGeometryCollection = null;
                        }
                        // Only one polygon is cut per call, even if the line crosses several.
                        break;
                    }
                }
            }
            if (ipBisect != null)
            {
                Marshal.ReleaseComObject(ipBisect);
                ipBisect = null;
            }
        }

        /// <summary>
        /// Moves the cursor forward by the description's distance and cuts there. The part behind
        /// the cut goes to the output bag with the description, and the other parts go back to the
        /// remaining list. It returns the new cursor even when no cut happened, so the next
        /// description starts from there.
        /// </summary>
        private double SplitGeometryBasedOnDistance(IGeometryCollection ipPolygonGeometryCollection, IGeometryCollection ipGeometryCollection, Dictionary<int, ACFC_FloorDescription> ipGeometry_FloorInfo, IProjectedCoordinateSystem3 ipPCS, double dblOffsetInFCUnits, IPath ipCurrentPath, double dblCurrentDistance, ACFC_FloorDescription oFloorDescription)
        {
            // Example: cursor 10,000 m and a 5 NM description give 9,260 m, so the new cursor is
            // 19,260 m.
            double dblDistanceMeters = SystemUtilities.Units_ConvertUnits(oFloorDescription.Distance, oFloorDescription.DistanceUOM, esriUnits.esriMeters);
            dblCurrentDistance += dblDistanceMeters;

            // The probe sits at 99% of the new cursor (19,067.4 m in the example), just behind the
            // cut, so it lands in the slice being claimed.
            IPoint ipStartPoint = ConstructPointOffset(dblCurrentDistance * .99, 0, ipCurrentPath, esriSegmentExtension.esriNoExtension, false);
            IPolyline ipBisect = ConstructPolylineBisect(dblCurrentDistance, dblOffsetInFCUnits, ipCurrentPath, esriSegmentExtension.esriNoExtension, false);
            if (ipBisect != null)
            {
                for (int i = 0; i < ipPolygonGeometryCollection.GeometryCount; i++)
                {
                    IGeometry ipTempGeometry = ipPolygonGeometryCollection.get_Geometry(i);
                    IGeometryCollection ipCutGeometryCollection = CutPolygon(ipTempGeometry as IPolygon, ipBisect);
                    // A result with one part or none means the line missed this polygon, and the
                    // next polygon is tried.
                    if ((ipCutGeometryCollection != null) && (ipCutGeometryCollection.GeometryCount > 1))
                    {
                        ipPolygonGeometryCollection.RemoveGeometries(i, 1);
                        for (int j = 0; j < ipCutGeometryCollection.GeometryCount; j++)
                        {
                            IGeometry ipNewGeometry = ipCutGeometryCollection.get_Geometry(j);
                            ipNewGeometry.SpatialReference = ipPCS;
                            IRelationalOperator ipRelationalOperator = ipNewGeometry as IRelationalOperator;
                            Object obj1 = Type.Missing, obj2 = Type.Missing;
                            // Parts touching the probe are claimed. The dictionary key equals the
                            // part's index in the output bag, because it is taken from the count
                            // before the add.
                            if (ipRelationalOperator.Disjoint(ipStartPoint) == false)
                            {
                                ipGeometry_FloorInfo[ipGeometryCollection.GeometryCount] = oFloorDescription;
                                ipGeometryCollection.AddGeometry(ipNewGeometry, ref obj1, ref obj2);
                            }
                            else
                            {
                                // Unclaimed parts go back to the end of the remaining list for
                                // later descriptions.
                                ipPolygonGeometryCollection.AddGeometry(ipNewGeometry, ref obj2, ref obj1);
                            }
                        }
                        if (ipCutGeometryCollection != null)
                        {
                            Marshal.ReleaseComObject(ipCutGeometryCollection);
                            ipCutGeometryCollection = null;
                        }
                        // At most one polygon is cut per call.
                        break;
                    }
                }
            }
            if (ipBisect != null)
            {
                Marshal.ReleaseComObject(ipBisect);
                ipBisect = null;
            }
            if (ipStartPoint != null)
            {
                Marshal.ReleaseComObject(ipStartPoint);
                ipStartPoint = null;
            }
            // The cursor moves forward even if no polygon was cut.
            return dblCurrentDistance;
        }

        /// <summary>
        /// Returns a bag with one standalone polygon for each part of the input, in the input's
        /// spatial reference. For a polygon input the parts are rings, so every ring, inner or
        /// outer, becomes its own closed polygon.
        /// </summary>
        private IGeometryCollection GetPolygonGeomeryCollection(IGeometry ipCombinedGeometry)
        {
            IGeometryBag ipTempGeoBag = new GeometryBagClass();
            IGeometryCollection ipPolygonGeometryCollection = ipTempGeoBag as IGeometryCollection;
            ipTempGeoBag.SpatialReference = ipCombinedGeometry.SpatialReference;

            IGeometryCollection ipCombinedGeometryCollection = ipCombinedGeometry as IGeometryCollection;
            object missing = Type.Missing;
            // Parts are handled in collection order, so the bag's order follows the input's part
            // order.
            for (int i = 0; i < ipCombinedGeometryCollection.GeometryCount; i++)
            {
                IGeometry ipGeometry = ipCombinedGeometryCollection.get_Geometry(i);
                // Parts that are already polygons, which happens when the input is itself a bag,
                // are added unchanged.
                if (ipGeometry is IPolygon)
                {
                    ipPolygonGeometryCollection.AddGeometry(ipGeometry, ref missing, ref missing);
                }
                else
                {
                    // A ring or path is turned into a polygon by copying its vertices and closing
                    // it.
                    IPolygon ipPolygon = new PolygonClass();
                    IPointCollection ipPointCollection = ipPolygon as IPointCollection;
                    IPointCollection ipTempPointCollection = ipGeometry as IPointCollection;
                    ipPointCollection.AddPointCollection(ipTempPointCollection);
                    ipPolygon.Close();
                    ipPolygon.SpatialReference = ipCombinedGeometry.SpatialReference;
                    // A copied ring may have an orientation or self-intersections that make it
                    // non-simple. SimplifyEx repairs it before it is cut or stored.
                    if ((ipPolygon as ITopologicalOperator3).IsSimple == false)
                    {
                        (ipPolygon as IPolygon4).SimplifyEx(true, true, true);
                    }
                    IGeometry ipNewPolygonGeometry = ipPolygon;
                    // Z-awareness is matched to the target class here because these polygons go
                    // straight to StoreGeometry.
                    SetZForGeometry(ref ipNewPolygonGeometry);
                    ipPolygonGeometryCollection.AddGeometry(ipNewPolygonGeometry, ref missing, ref missing);
                }
            }
            return ipPolygonGeometryCollection;
        }

        /// <summary>
        /// Returns the pieces Cut2 produces from the polygon. It returns null when either input is
        /// null or when the cut throws. Callers treat null, or fewer than two pieces, as no cut.
        /// </summary>
        public IGeometryCollection CutPolygon(IPolygon polygon, IPolyline polyline)
        {
            try
            {
                if ((polygon == null) || (polyline == null))
                {
                    return null;
                }

                ITopologicalOperator4 topoOp;
                topoOp = (ITopologicalOperator4)polygon;
                IGeometryCollection strucOut = topoOp.Cut2(polyline);

                return strucOut;
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Returns the point at a distance along the curve, moved sideways by dblOffset. With
        /// asRatio true the distance is a fraction of the curve length. It returns null instead of
        /// throwing.
        /// </summary>
        public IPoint ConstructPointOffset(double distance, double dblOffset, ICurve curve, esriSegmentExtension extension, bool asRatio)
        {
            try
            {
                IConstructPoint constructPoint = new PointClass();
                constructPoint.ConstructOffset(curve, extension, distance, asRatio, dblOffset);
                return (IPoint)constructPoint;
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Point at a distance along the curve. Unlike ConstructPointOffset it does not catch
        /// exceptions; in ConstructPolylineBisect a failure is caught by that method's own handler.
        /// </summary>
        public IPoint ConstructPointAlong(double distance, ICurve curve, esriSegmentExtension extension, bool asRatio)
        {
            IConstructPoint constructPoint = new PointClass();
            constructPoint.ConstructAlong(curve, extension, distance, asRatio);
            return (IPoint)constructPoint;
        }

        /// <summary>
        /// Builds a straight line across the curve at the given distance. The line runs from a
        /// point on the angle bisector, through the on-curve point, and dblOffset beyond it, for a
        /// total length of about 2 × dblOffset. It returns null on any failure.
        /// </summary>
        public IPolyline ConstructPolylineBisect(double distance, double dblOffset, ICurve curve, esriSegmentExtension extension, bool asRatio)
        {
            try
            {
                IConstructPoint constructPoint = new PointClass();
                // constructPoint first receives the on-curve point, then ConstructAngleBisector
                // overwrites it with the bisector point.
                constructPoint.ConstructOffset(curve, extension, distance, asRatio, 0);

                IPoint ipMiddlePoint = ConstructPointOffset(distance, 0, curve, esriSegmentExtension.esriNoExtension, asRatio);
                // Neighbours at 95% and 105% of the distance give the local direction of the
                // curve. Example: distance 20,000 puts them at 19,000 and 21,000, so the window
                // widens farther along the route.
                IPoint ipPoint1 = ConstructPointOffset(distance * .95, 0, curve, esriSegmentExtension.esriNoExtension, asRatio);
                IPoint ipPoint2 = ConstructPointOffset(distance * 1.05, 0, curve, esriSegmentExtension.esriNoExtension, asRatio);

                // The point dblOffset away from the middle point along the bisector of the angle
                // at the middle point. On a straight stretch this is perpendicular to the route.
                constructPoint.ConstructAngleBisector(ipPoint1, ipMiddlePoint, ipPoint2, dblOffset, true);

                IPoint ipBisector = (IPoint)constructPoint;
                // If no bisector point results, a perpendicular offset from the curve is used
                // instead.
                if ((ipBisector == null) || ipBisector.IsEmpty)
                {
                    ipBisector = ConstructPointOffset(distance, dblOffset, curve, extension, asRatio);
                }

                IPolyline ipTempPolyline = new PolylineClass();
                ipTempPolyline.FromPoint = ipBisector;
                ipTempPolyline.ToPoint = ipMiddlePoint;
                ipTempPolyline.SpatialReference = curve.SpatialReference;

                // esriExtendEmbedded lets the point fall past the temporary line's end. Example:
                // with offset 46,300 the line ends about 46,300 beyond the route, about 92,600
                // from its start.
                IPoint ipBisectTo = ConstructPointAlong(ipTempPolyline.Length + dblOffset, ipTempPolyline, esriSegmentExtension.esriExtendEmbedded, false);

                IPolyline ipBisectPolyline = new PolylineClass();
                ipBisectPolyline.FromPoint = ipBisector;
                ipBisectPolyline.ToPoint = ipBisectTo;
                ipBisectPolyline.SpatialReference = curve.SpatialReference;

                return ipBisectPolyline;
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Resolves a floors row's start to a designated point's geometry. For the DesignatedPoint
        /// type, StartPointID is looked up in the association dictionary and that entry's
        /// DesignatedPointGFID is used. For any other type, StartPointID itself is used as the
        /// designated point GFID. It returns null when either lookup misses.
        /// </summary>
        private IPoint GetStartLocation(ACFC_AirwayFloorsInfo oFloorInfo)
        {
            string strStartGFID = "";
            if (oFloorInfo.StartPointType == VFRUtilities.CODE_DESIGNATEDPOINT_TYPE.DesignatedPoint)
            {
                if (m_ipDesigPoint_NavaidAssocInfoDictionary.ContainsKey(oFloorInfo.StartPointID))
                {
                    strStartGFID = m_ipDesigPoint_NavaidAssocInfoDictionary[oFloorInfo.StartPointID].DesignatedPointGFID;
                }
            }
            else
            {
                strStartGFID = oFloorInfo.StartPointID;
            }
            if (!string.IsNullOrEmpty(strStartGFID))
            {
                // Only designated points are searched; navaid geometry is not looked up here.
                if (m_ipDesignatedPointInfoDictionary.ContainsKey(strStartGFID))
                {
                    return m_ipDesignatedPointInfoDictionary[strStartGFID].Geometry as IPoint;
                }
            }
            return null;
        }

        /// <summary>
        /// Same resolution as GetStartLocation, using the floors row's end type and end ID.
        /// </summary>
        private IPoint GetEndLocation(ACFC_AirwayFloorsInfo oFloorInfo)
        {
            string strEndGFID = "";
            if (oFloorInfo.EndPointType == VFRUtilities.CODE_DESIGNATEDPOINT_TYPE.DesignatedPoint)
            {
                if (m_ipDesigPoint_NavaidAssocInfoDictionary.ContainsKey(oFloorInfo.EndPointID))
                {
                    strEndGFID = m_ipDesigPoint_NavaidAssocInfoDictionary[oFloorInfo.EndPointID].DesignatedPointGFID;
                }
            }
            else
            {
                strEndGFID = oFloorInfo.EndPointID;
            }
            if (!string.IsNullOrEmpty(strEndGFID))
            {
                if (m_ipDesignatedPointInfoDictionary.ContainsKey(strEndGFID))
                {
                    return m_ipDesignatedPointInfoDictionary[strEndGFID].Geometry as IPoint;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills the shared buffer with one generated polygon and inserts it into the scratch
        /// class. An exception is logged and swallowed, so a bad piece is skipped and the rest of
        /// the route is still stored.
        /// </summary>
        private void StoreGeometry(IGeometry ipCorridorGeometry, string strAirwayID, bool blnUseRoutePortion, bool blnIsCorridor, IFeatureCursor ipInsertCursor, IFeatureBuffer ipFeatureBuffer, Dictionary<string, int> ipScratchAirspaceAreaFieldIndices, ACFC_FloorDescription oFloorDescription, int iAirwayCount)
        {
            try
            {
                ipFeatureBuffer.Shape = ipCorridorGeometry;
                // The preference value is what TransferFeatures later matches when it deletes
                // earlier output.
                ipFeatureBuffer.set_Value(ipScratchAirspaceAreaFieldIndices[AeroFieldNames.PREFERENCE_TXT], m_c_strPreferenceName);
                ipFeatureBuffer.set_Value(ipScratchAirspaceAreaFieldIndices[AeroFieldNames.DISTVERTLOWER_UOM], oFloorDescription.FloorUOM);
                // The floor value is stored multiplied by 100. Example: floor 45 is written as
                // 4500, in the description's unit.
                ipFeatureBuffer.set_Value(ipScratchAirspaceAreaFieldIndices[AeroFieldNames.DISTVERTLOWER_VAL], oFloorDescription.Floor * 100);
                ipFeatureBuffer.set_Value(ipScratchAirspaceAreaFieldIndices[AeroFieldNames.IDENT_TXT], strAirwayID);
                // Remarks hold "<ident>_<index>", for example A1_3 for the fourth stored piece of
                // A1.
                ipFeatureBuffer.set_Value(ipScratchAirspaceAreaFieldIndices[AeroFieldNames.REMARKS_TXT], string.Format("{0}_{1}", strAirwayID, iAirwayCount));

                // The buffer and cursor are reused for every piece, so nothing is saved until a
                // flush.
                ipInsertCursor.InsertFeature(ipFeatureBuffer);

                m_iInsertCount += 1;
                if (m_iInsertCount >= 1000)
                {
                    ipInsertCursor.Flush();
                    m_iInsertCount = 0;
                }
            }
            catch (Exception oException)
            {
                ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
        }

        /// <summary>
        /// For one group: takes the widest widths, unions its segments into one centerline, records
        /// a copy of that centerline for floor splitting, and builds the corridor. Optionally it
        /// adds flares and merges them with the corridor. An exception is logged and the geometry
        /// built so far, possibly null, is returned.
        /// </summary>
        private IGeometry CreateCorridorAndFlares(List<ACFC_ATSRouteInfo> ipRoutesToProcess, Boolean blnCreateFlares, IFBGeometryCollection ipRouteGeometryCollection)
        {
            IGeometry ipCorridorAndFlareGeometry = null;
            try
            {
                // The widest value across the group is used for the whole corridor. Example: left
                // widths 4 and 5 give 5 for every segment.
                double dblLeftWidth = ipRoutesToProcess.Max(o => o.LeftWidth);
                double dblRightWidth = ipRoutesToProcess.Max(o => o.RightWidth);
                // If either side is non-positive, the method returns before the centerline is
                // recorded, so the group adds neither a route nor an area.
                if ((dblLeftWidth <= 0.0) || (dblRightWidth <= 0.0))
                {
                    return null;
                }

                IGeometry ipGeometryBag = null;
                object missing = Type.Missing;
                IGeometryCollection ipGeometryCollection = null;
                // The bag takes the spatial reference of the first segment's geometry.
                foreach (ACFC_ATSRouteInfo oATSRouteInfo in ipRoutesToProcess)
                {
                    if (ipGeometryBag == null)
                    {
                        ipGeometryBag = new GeometryBagClass();
                        ipGeometryCollection = ipGeometryBag as IGeometryCollection;
                        ipGeometryBag.SpatialReference = oATSRouteInfo.Geometry.SpatialReference;
                    }
                    ipGeometryCollection.AddGeometry(oATSRouteInfo.Geometry, ref missing, ref missing);
                }

                // ConstructUnion merges the segments into one polyline. Segments that don't
                // connect stay as separate paths.
                ITopologicalOperator ipTopologicalOperator = new PolylineClass();
                ipTopologicalOperator.ConstructUnion(ipGeometryBag as IEnumGeometry);
                IGeometry ipRoute = ipTopologicalOperator as IGeometry;

                // The centerline collection gets a clone, because the original is reprojected in
                // CreateFlares and released below.
                IFBGeometry ipTempGeometry = new FBGeometryClass();
                ipTempGeometry.Shape = (((ipRoute as IClone).Clone()) as IGeometry);
                ipRouteGeometryCollection.Add(ipTempGeometry);
                Marshal.ReleaseComObject(ipTempGeometry);
                ipTempGeometry = null;

                // CreateCorridor reports the local projected system it built in, and CreateFlares
                // works in that same system.
                IProjectedCoordinateSystem3 ipCS = null;
                ipCorridorAndFlareGeometry = CreateCorridor(ipRoute, dblLeftWidth, dblRightWidth, out ipCS);
                if (blnCreateFlares)
                {
                    IGeometry ipFlareGeometry = CreateFlares(ipRoute, ipRoutesToProcess, ipCS);
                    if (ipFlareGeometry != null)
                    {
                        if (ipCorridorAndFlareGeometry == null)
                        {
                            ipCorridorAndFlareGeometry = (ipFlareGeometry as IClone).Clone() as IGeometry;
                        }
                        else
                        {
                            // The flare is unioned with the corridor into a single area.
                            ipCorridorAndFlareGeometry = MergeGeometry(ipCorridorAndFlareGeometry, ipFlareGeometry);
                        }
                        Marshal.FinalReleaseComObject(ipFlareGeometry);
                        ipFlareGeometry = null;
                    }
                }
                Marshal.FinalReleaseComObject(ipRoute);
                ipRoute = null;
            }
            catch (Exception oException)
            {
                ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return ipCorridorAndFlareGeometry;
        }

        /// <summary>
        /// Builds the corridor polygon from the route's vertices and the two widths in the geometry
        /// creator's local projection, then projects it back to the route spatial reference. It
        /// returns null when no segments are produced. The input is cloned first so the caller's
        /// geometry is not changed.
        /// </summary>
        private IGeometry CreateCorridor(IGeometry ipGeometry, double dblLeftWidth, double dblRightWidth, out IProjectedCoordinateSystem3 ipCS)
        {
            IGeometry ipRouteGeometry = (ipGeometry as IClone).Clone() as IGeometry;
            List<AIXM.AIXM_51_Geometry> oGeometryList = GetGeometryListAsAIXM(dblLeftWidth, dblRightWidth, ipRouteGeometry);

            IPolygon ipPolygon = new PolygonClass();
            // The creator fills the polygon's points and returns the projected system those points
            // are in.
            ipCS = m_oGeometryCreator.GetSegmentCollection(oGeometryList, ipPolygon as IPointCollection, true);
            IGeometry ipCorridorGeometry = null;
            if ((ipPolygon as ISegmentCollection).SegmentCount > 0)
            {
                ipPolygon.Close();
                // Closing the ring can leave self-intersections where the corridor bends.
                // Simplifying repairs the polygon before it is unioned.
                if ((ipPolygon as ITopologicalOperator3).IsSimple == false)
                {
                    (ipPolygon as IPolygon4).SimplifyEx(true, true, true);
                }
                ipPolygon.SpatialReference = ipCS;
                // The corridor is brought back to the route spatial reference so it can be unioned
                // with the other groups' areas.
                ipPolygon.Project((m_ipATSRouteFeatureClass as IGeoDataset).SpatialReference);
                ipCorridorGeometry = ipPolygon;
                SetZForGeometry(ref ipCorridorGeometry);
            }
            return ipCorridorGeometry;
        }

        /// <summary>
        /// Decides where the flare's widest point lies along the route and how far it reaches
        /// sideways, then builds it through ConstructFlares. There are three cases: a dogleg point
        /// from enroute information, the largest changeover distance, or the route midpoint. It
        /// returns null when the midpoint case is shorter than the minimum length or when
        /// construction fails.
        /// </summary>
        private IGeometry CreateFlares(IGeometry ipGeometry, List<ACFC_ATSRouteInfo> ipRoutesToProcess, IProjectedCoordinateSystem3 ipCS)
        {
            IGeometry ipFlareGeometry = null;
            // The largest changeover distance among the group's segments decides whether the
            // changeover case applies.
            double dblChangeoverDistance = ipRoutesToProcess.Max(o => o.ChangeOverDistance);
            ACFC_ATSRouteInfo oRoute = ipRoutesToProcess.FirstOrDefault();
            // The IsLFMF flag of the first segment picks the angle, the tangent and the minimum
            // length for the whole group.
            double dblAngle = oRoute.IsLFMF ? 5.0 : 4.5;
            double dblTan = oRoute.IsLFMF ? m_dblTan5 : m_dblTan45;
            double dblMinLegth = oRoute.IsLFMF ? 99.32 : 101.6;
            double dblOffset = 0;
            IPoint ipDogLegPoint = null;
            double dblEnrouteDistance = 0.0;
            // The enroute information record supplies the total distance used for the ratio below,
            // and an optional dogleg point.
            if (m_ipEnrouteInformationInfoDictionary.ContainsKey(oRoute.EnrouteInformationID))
            {
                ACFC_EnrouteInformationInfo oEnrouteInformationInfo = m_ipEnrouteInformationInfoDictionary[oRoute.EnrouteInformationID];
                dblEnrouteDistance = oEnrouteInformationInfo.Distance;

                string sDoglegPointGFID = oEnrouteInformationInfo.DogLegPoint_ID;
                if (!string.IsNullOrEmpty(sDoglegPointGFID) && (m_ipDesignatedPointInfoDictionary.ContainsKey(sDoglegPointGFID)))
                {
                    ipDogLegPoint = (m_ipDesignatedPointInfoDictionary[sDoglegPointGFID].Geometry as IPoint);
                }
            }
            // Changeover case. The route is turned so its from-point is nearest the start point of
            // the segment holding the largest changeover, then offset = changeover × tan. Example:
            // 40 × 0.0787 ≈ 3.15 before unit conversion.
            if ((ipDogLegPoint == null) && (dblChangeoverDistance > 0))
            {
                ACFC_ATSRouteInfo oATSRouteInfo = ipRoutesToProcess.FirstOrDefault(o => o.ChangeOverDistance == dblChangeoverDistance);
                if (oATSRouteInfo != null && (m_ipDesignatedPointInfoDictionary.ContainsKey(oATSRouteInfo.StartPointID)))
                {
                    IPoint ipStartPoint = (m_ipDesignatedPointInfoDictionary[oATSRouteInfo.StartPointID].Geometry as IPoint);
                    if (ipStartPoint != null)
                    {
                        // Plain planar distances in the route's own coordinates are enough to
                        // choose the nearer end.
                        double dblFromDistance = GetDistance((ipGeometry as IPolyline).FromPoint, ipStartPoint);
                        double dblToDistance = GetDistance((ipGeometry as IPolyline).ToPoint, ipStartPoint);
                        if (dblFromDistance > dblToDistance)
                        {
                            (ipGeometry as ICurve).ReverseOrientation();
                        }
                    }
                }
                dblOffset = dblChangeoverDistance * dblTan;
            }
            else if (ipDogLegPoint == null)
            {
                // Midpoint case. An enroute distance below the minimum length gets no flare.
                // Example: 90 with the 101.6 minimum returns null.
                if (dblMinLegth > dblEnrouteDistance)
                {
                    return ipFlareGeometry;
                }
                // Example: enroute distance 150 puts the changeover at 75, and the offset is 75 ×
                // 0.0787 ≈ 5.90.
                dblOffset = (dblEnrouteDistance / 2) * dblTan;
                dblChangeoverDistance = dblEnrouteDistance / 2;
            }

            // Half the minimum length in meters, for example 101.6 / 2 = 50.8 NM ≈ 94,081.6 m.
            // ConstructFlares compares it with the dogleg's long line.
            double flareDistanceAlongMeters = GetoffsetValueInFeatureClassUnits(dblMinLegth / 2);
            // The distance becomes a fraction of the enroute distance for ConstructOffset with
            // asRatio true. Example: 75 / 150 = 0.5, the midpoint.
            dblChangeoverDistance = dblChangeoverDistance / dblEnrouteDistance;
            // Example: 5.90 NM becomes about 10,932 m. In the dogleg case the offset is still 0
            // here.
            dblOffset = GetoffsetValueInFeatureClassUnits(dblOffset);
            // The route is projected into the corridor's local system in place. That is why
            // CreateCorridorAndFlares recorded a clone beforehand.
            ipGeometry.Project(ipCS);
            // The result is built in the local system, tagged with it, and then projected back to
            // the route spatial reference.
            ipFlareGeometry = ConstructFlares(ipGeometry, dblChangeoverDistance, dblOffset, dblAngle, flareDistanceAlongMeters, ipDogLegPoint, oRoute);
            if (ipFlareGeometry != null)
            {
                ipFlareGeometry.SpatialReference = ipCS;
                ipFlareGeometry.Project((m_ipATSRouteFeatureClass as IGeoDataset).SpatialReference);
                SetZForGeometry(ref ipFlareGeometry);
            }
            return ipFlareGeometry;
        }

        /// <summary>
        /// Builds a four-cornered flare polygon: route start, one side point, route end, the other
        /// side point, joined by geodesic edges. With a dogleg, the side points come from
        /// deflection angles off the longer dogleg leg. Otherwise they are offsets at the given
        /// fraction along the route. It returns null when a dogleg check fails or an exception
        /// occurs.
        /// </summary>
        private IGeometry ConstructFlares(IGeometry ipGeometry, double dblDistance, double dblOffset, double dblAngle, double dblDogLegMinimumLength, IPoint ipDogLegPoint, ACFC_ATSRouteInfo oRoute)
        {
            IGeometry ipFlareGeometry = null;
            try
            {
                IPolyline ipCenterlinePoints = ipGeometry as IPolyline;
                IConstructPoint ipCPLeft = new PointClass();
                IConstructPoint ipCPRight = new PointClass();

                if (ipDogLegPoint != null)
                {
                    // The dogleg is cloned before projecting, so the geometry held in the
                    // designated point dictionary is not moved.
                    IPoint ipDoglegAtCorrectSpatialReference = (IPoint)((ipDogLegPoint as IClone).Clone());
                    ipDoglegAtCorrectSpatialReference.Project(ipGeometry.SpatialReference);
                    ILine ipRouteLineAbove = new LineClass();
                    // The two legs run from each route end to the dogleg point.
                    ipRouteLineAbove.PutCoords(ipCenterlinePoints.FromPoint, ipDoglegAtCorrectSpatialReference);
                    ipRouteLineAbove.SpatialReference = ipGeometry.SpatialReference;
                    ILine ipRouteLineBelow = new LineClass();
                    ipRouteLineBelow.PutCoords(ipCenterlinePoints.ToPoint, ipDoglegAtCorrectSpatialReference);
                    ipRouteLineBelow.SpatialReference = ipGeometry.SpatialReference;

                    // The longer leg is the base line for the deflection construction and for the
                    // minimum-length test.
                    bool FromLineisLonger = ipRouteLineAbove.Length > ipRouteLineBelow.Length;
                    ILine ipLongLine = (ipRouteLineAbove.Length > ipRouteLineBelow.Length) ? ((ipRouteLineAbove as IClone).Clone()) as ILine : ((ipRouteLineBelow as IClone).Clone()) as ILine;
                    // The angle is turned into radians only in this branch; the offset branch does
                    // not use it.
                    dblAngle = MathUtilities.DegreesToRadians(dblAngle);
                    // A long leg shorter than the minimum length gets no flare.
                    if (dblDogLegMinimumLength > ipLongLine.Length)
                    {
                        return ipFlareGeometry;
                    }

                    IGeometryEnvironment ipGeometryEnvironment = new GeometryEnvironmentClass();
                    IConstructAngle ipConstructAngleBetweenTwoPoints = ipGeometryEnvironment as IConstructAngle;
                    // Angles at the dogleg between the two route ends. The order of the three
                    // points is swapped according to which leg is longer, which changes the sign
                    // of the result.
                    double dblFromLineCentralAngle = FromLineisLonger ? ipConstructAngleBetweenTwoPoints.ConstructThreePoint(ipCenterlinePoints.FromPoint, ipDoglegAtCorrectSpatialReference, ipCenterlinePoints.ToPoint)
                                                                            : ipConstructAngleBetweenTwoPoints.ConstructThreePoint(ipCenterlinePoints.ToPoint, ipDoglegAtCorrectSpatialReference, ipCenterlinePoints.FromPoint);
                    double dblToLineCentralAngle = !FromLineisLonger ? ipConstructAngleBetweenTwoPoints.ConstructThreePoint(ipCenterlinePoints.FromPoint, ipDoglegAtCorrectSpatialReference, ipCenterlinePoints.ToPoint)
                                                                            : ipConstructAngleBetweenTwoPoints.ConstructThreePoint(ipCenterlinePoints.ToPoint, ipDoglegAtCorrectSpatialReference, ipCenterlinePoints.FromPoint);

                    // Negative angles are shifted up by a full turn. Example: −90° becomes 270°.
                    dblFromLineCentralAngle = FixAngle(dblFromLineCentralAngle);
                    dblToLineCentralAngle = FixAngle(dblToLineCentralAngle);

                    // If both angles are zero, no flare is built.
                    if ((dblToLineCentralAngle == 0) && (dblFromLineCentralAngle == 0))
                    {
                        return ipFlareGeometry;
                    }

                    // Deflection is used only while angle + half the central angle stays below π
                    // on both sides. Example: 0.0785 rad with a central angle of 3.0 gives 1.5785
                    // < π.
                    if (((dblAngle + (dblToLineCentralAngle / 2)) < Math.PI) && (dblAngle + (dblFromLineCentralAngle / 2)) < (Math.PI))
                    {
                        // Intersections built off the long leg, on opposite sides (false and
                        // true). One uses half of the to-line angle, the other half of the
                        // from-line angle.
                        ipCPLeft.ConstructDeflectionIntersection(ipLongLine, dblAngle, (dblToLineCentralAngle / 2), false);
                        ipCPRight.ConstructDeflectionIntersection(ipLongLine, dblAngle, (dblFromLineCentralAngle / 2), true);
                    }
                    else
                    {
                        // Fallback offsets on either side at the given fraction along the route.
                        // In the dogleg case dblOffset arrives as 0, so both points fall on the
                        // route.
                        ipCPLeft.ConstructOffset(ipCenterlinePoints, esriSegmentExtension.esriNoExtension, dblDistance, true, dblOffset * -1);
                        ipCPRight.ConstructOffset(ipCenterlinePoints, esriSegmentExtension.esriNoExtension, dblDistance, true, dblOffset);
                    }
                    if ((ipDoglegAtCorrectSpatialReference != null) && Marshal.IsComObject(ipDoglegAtCorrectSpatialReference))
                    {
                        Marshal.ReleaseComObject(ipDoglegAtCorrectSpatialReference);
                        ipDoglegAtCorrectSpatialReference = null;
                    }
                }
                else
                {
                    // Without a dogleg, both side points are offsets at the changeover or midpoint
                    // fraction, one negative and one positive.
                    ipCPLeft.ConstructOffset(ipCenterlinePoints, esriSegmentExtension.esriNoExtension, dblDistance, true, dblOffset * -1);
                    ipCPRight.ConstructOffset(ipCenterlinePoints, esriSegmentExtension.esriNoExtension, dblDistance, true, dblOffset);
                }

                IPointCollection ipRouteFlareGeoColl = new PolygonClass();
                // ipCPRight is used as ipCPLeftPoint and ipCPLeft as ipCPRightPoint, so the ring
                // runs from the route start, to ipCPRight's point, to the route end, to ipCPLeft's
                // point.
                IPoint ipCPLeftPoint = ipCPRight as IPoint;
                IPoint ipCPRightPoint = ipCPLeft as IPoint;
                ipCPLeftPoint.SpatialReference = ipCenterlinePoints.SpatialReference;
                ipCPRightPoint.SpatialReference = ipCenterlinePoints.SpatialReference;

                // Each edge is a geodesic line in meters, so long edges follow the Earth's surface
                // rather than a straight projected line.
                IPolyline4 FromPointToCPLeft = AIXM.GeodesyUtilities.BuildLine(ipCenterlinePoints.FromPoint, ipCPLeftPoint, esriGeodeticType.esriGeodeticTypeGeodesic, _linearUnit);
                IPolyline4 CPLeftToTopPnt = AIXM.GeodesyUtilities.BuildLine(ipCPLeftPoint, ipCenterlinePoints.ToPoint, esriGeodeticType.esriGeodeticTypeGeodesic, _linearUnit);
                IPolyline4 TopPntToCPRight = AIXM.GeodesyUtilities.BuildLine(ipCenterlinePoints.ToPoint, ipCPRightPoint, esriGeodeticType.esriGeodeticTypeGeodesic, _linearUnit);
                IPolyline4 TopCPRightTo = AIXM.GeodesyUtilities.BuildLine(ipCPRightPoint, ipCenterlinePoints.FromPoint, esriGeodeticType.esriGeodeticTypeGeodesic, _linearUnit);

                // The four edges are added in ring order, so the point collection closes back at
                // the route start.
                ipRouteFlareGeoColl.AddPointCollection(FromPointToCPLeft as IPointCollection);
                ipRouteFlareGeoColl.AddPointCollection(CPLeftToTopPnt as IPointCollection);
                ipRouteFlareGeoColl.AddPointCollection(TopPntToCPRight as IPointCollection);
                ipRouteFlareGeoColl.AddPointCollection(TopCPRightTo as IPointCollection);

                IPolygon ipPolygon = ipRouteFlareGeoColl as IPolygon;
                ipPolygon.Close();

                Marshal.FinalReleaseComObject(ipCenterlinePoints);
                Marshal.FinalReleaseComObject(ipCPRight);
                Marshal.FinalReleaseComObject(ipCPLeft);
                ipCenterlinePoints = null;
                ipCPRight = null;
                ipCPLeft = null;

                ipFlareGeometry = ipPolygon;
                SetZForGeometry(ref ipFlareGeometry);
            }
            catch (Exception)
            {
                // The failure is logged with the ident and enroute ID. The flare has not been
                // assigned at this point, so null is returned and the corridor is kept without it.
                m_ipDebugTraceDebugger.PrintDebug(string.Format(AeronauticalEngine.AirwayFlares_FlareError, oRoute.Ident, oRoute.EnrouteInformationID));
            }
            return ipFlareGeometry;
        }

        /// <summary>
        /// Unions the corridor and the flare with the topology operator and returns a copy of the
        /// result.
        /// </summary>
        private IGeometry MergeGeometry(IGeometry ipCorridorGeometry, IGeometry ipFlareGeometry)
        {
            IFBTopologyOperator ipTopologicalOperator = new FBTopologyOperatorClass();
            IFBGeometryCollection ipFBGeometryCollection = new FBGeometryCollectionClass();

            IFBGeometry ipTempGeometry = new FBGeometryClass();
            ipTempGeometry.Shape = ipCorridorGeometry;
            ipFBGeometryCollection.Add(ipTempGeometry);
            IFBGeometry ipTempFlareGeometry = new FBGeometryClass();
            ipTempFlareGeometry.Shape = ipFlareGeometry;
            ipFBGeometryCollection.Add(ipTempFlareGeometry);

            IFBGeometry ipCompoundGeometry = ipTopologicalOperator.Union(ipFBGeometryCollection, false);
            Marshal.FinalReleaseComObject(ipTempFlareGeometry);
            ipTempFlareGeometry = null;
            Marshal.FinalReleaseComObject(ipTempGeometry);
            ipTempGeometry = null;

            return ipCompoundGeometry.ShapeCopy;
        }

        /// <summary>
        /// Converts nautical miles to meters, whatever the feature class's units are. Example: 50.8
        /// becomes 94,081.6. On failure it logs and returns 0, which gives a zero offset or length.
        /// </summary>
        private double GetoffsetValueInFeatureClassUnits(double dblValue)
        {
            double dblOffsetValue = 0.0;
            try
            {
                dblOffsetValue = m_ipUnitConverter.ConvertUnits(dblValue, esriUnits.esriNauticalMiles, esriUnits.esriMeters);
            }
            catch (Exception oException)
            {
                ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return dblOffsetValue;
        }

        /// <summary>
        /// Returns non-negative angles unchanged and adds a full turn to negative ones. Example:
        /// −π/2 becomes 3π/2. On an exception it logs and returns the input.
        /// </summary>
        private double FixAngle(double dblCentralAngle)
        {
            double dblFixedAngle = dblCentralAngle;
            try
            {
                double dblDeg = MathUtilities.RadiansToDegrees(dblCentralAngle);
                if (dblDeg < 0)
                {
                    dblFixedAngle = MathUtilities.DegreesToRadians(dblDeg + 360);
                }
            }
            catch (Exception oException)
            {
                ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return dblFixedAngle;
        }

        /// <summary>
        /// Planar distance in the points' own coordinates. Example: (0,0) to (3,4) gives 5. It
        /// returns 0 if the calculation throws.
        /// </summary>
        private double GetDistance(IPoint iPoint, IPoint ipStartPoint)
        {
            double dblDist = 0.0;
            try
            {
                dblDist = Math.Sqrt(Math.Pow(iPoint.X - ipStartPoint.X, 2) + Math.Pow(iPoint.Y - ipStartPoint.Y, 2));
            }
            catch (Exception oException)
            {
                ExceptionHandler.HandleException(GetType().Namespace, oException);
            }
            return dblDist;
        }

        /// <summary>
        /// Makes a geometry's Z-awareness match the AirspaceArea class. A geometry that gains
        /// Z-awareness gets a constant Z of 0, while one that was already Z-aware keeps its Zs. For
        /// a class without Z, any Zs are dropped.
        /// </summary>
        private void SetZForGeometry(ref IGeometry ipGeometry)
        {
            // A mismatch between geometry and class Z-awareness would make the later insert into
            // that class fail, so every stored polygon passes through here.
            if (m_blnIsZAware)
            {
                if (!((IZAware)ipGeometry).ZAware)
                {
                    ((IZAware)ipGeometry).ZAware = true;
                    ((IZ)ipGeometry).SetConstantZ(0.0);
                }
            }
            else
            {
                if (((IZAware)ipGeometry).ZAware)
                {
                    ((IZAware)ipGeometry).DropZs();
                    ((IZAware)ipGeometry).ZAware = false;
                }
            }
        }

        /// <summary>
        /// Wraps the route's vertices and both widths into a single AIXM corridor geometry, the
        /// form the geometry creator takes.
        /// </summary>
        private static List<AIXM.AIXM_51_Geometry> GetGeometryListAsAIXM(double dblLeftWidth, double dblRightWidth, IGeometry ipRouteGeometry)
        {
            var points = GetRoutePointsAsAIXMPointList(ipRouteGeometry);
            AIXM.AIXM_51_Geometry oGeometry = new AIXM.AIXM_51_Geometry(points, AIXM.AIXM51_GeometryType.AIXM51Corridor, dblLeftWidth, dblRightWidth, true);
            List<AIXM.AIXM_51_Geometry> oGeometryList = new List<AIXM.AIXM_51_Geometry>();
            oGeometryList.Add(oGeometry);
            return oGeometryList;
        }

        /// <summary>
        /// Copies the X and Y of every vertex in collection order, dropping Z and M. For a
        /// multipart centerline the vertices of all paths follow one another in part order.
        /// </summary>
        private static List<AIXM.AIXM_51_Point> GetRoutePointsAsAIXMPointList(IGeometry ipRouteGeometry)
        {
            var points = new List<AIXM.AIXM_51_Point>();

            IPointCollection ipRoutePointCollection = ipRouteGeometry as IPointCollection;
            for (int i = 0; i < ipRoutePointCollection.PointCount; i++)
            {
                IPoint ipPoint = ipRoutePointCollection.get_Point(i);
                points.Add(new AIXM.AIXM_51_Point(ipPoint.X, ipPoint.Y));
                // Each vertex fetched by get_Point is released before the next one is read.
                Marshal.FinalReleaseComObject(ipPoint);
                ipPoint = null;
            }
            return points;
        }

        /// <summary>
        /// Reads the rows of a table, optionally filtered, and builds one object per row through
        /// fConstruct. An empty where clause leaves the filter null, so every row is read. The
        /// cursor recycles its row object, so fConstruct must copy what it needs before returning.
        /// </summary>
        public List<T> GetList<T>(ITable ipTable, Dictionary<string, int> ipFieldIndexDictionary, string sWhereClause, Func<IRow, Dictionary<string, int>, T> fConstruct)
        {
            List<T> List = new List<T>();
            IQueryFilter ipQueryFilter = null;
            if (!string.IsNullOrEmpty(sWhereClause))
            {
                ipQueryFilter = new QueryFilterClass();
                ipQueryFilter.WhereClause = sWhereClause;
            }

            // Passing true makes a recycling cursor: NextRow reuses the same row object for each
            // record.
            ICursor ipCursor = ipTable.Search(ipQueryFilter, true);
            IRow ipRow = ipCursor.NextRow();
            while (ipRow != null)
            {
                List.Add(fConstruct(ipRow, ipFieldIndexDictionary));
                ipRow = ipCursor.NextRow();
            }

            return List;
        }
    }
}
