/*
 * Computes lead texts for ATS route features on charts. For each chart, routes that cross the
 * chart's area get FromText and ToText values that describe the waypoint or navaid at each end
 * lying outside that area. ProcessCharts makes one instance and calls ProcessChart per chart.
 * ProcessChart first resolves the chart class's merged area geometry, then fills three
 * dictionaries in a fixed order: crossing routes, then their outside endpoint waypoints, then
 * navaids linked to those waypoints. CreateChartLeads then edits the routes. The dictionaries and
 * the merged geometry are instance state overwritten per chart, and a route is stored only when
 * its computed text differs from what it holds.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.DataProcessing
{
    /// <summary>
    /// Holds caches that last for the whole run, namely field indexes and merged geometries by
    /// class, plus state for the current chart. The constructor is private, so instances are built
    /// only inside ProcessCharts.
    /// </summary>
    class ChartLeadTextCalculator
    {
        #region Member Variables

        /// <summary>
        /// Routes of the current chart that cross its area, keyed by CLIENT_KEY.
        /// FindIntersectingRoutes rebuilds this for each chart, and the later steps read it. The
        /// features come from a non-recycling cursor, so each stored object stays usable after the
        /// cursor moves on.
        /// </summary>
        Dictionary<string, IFeature> m_oATSRoutes;
        /// <summary>
        /// Endpoint waypoints of the crossing routes that are not inside the chart area, keyed by
        /// CLIENT_KEY. ProcessRoute writes lead text only for route ends whose waypoint key is
        /// found here.
        /// </summary>
        Dictionary<string, IFeature> m_oWaypoints;
        /// <summary>
        /// Navaids reached through the NAVFLAGKEY of waypoints in m_oWaypoints whose NAV_COFLAG is
        /// 1, keyed by the navaid's own CLIENT_KEY.
        /// </summary>
        Dictionary<string, IFeature> m_oNavaids;

        /// <summary>
        /// Edit workspace of the ATS routes class. FindIntersectingRoutes sets it, and
        /// CreateChartLeads uses it to wrap all route updates of one chart in a single edit
        /// session.
        /// </summary>
        IWorkspaceEdit m_ipATSRoutesWS;

        /// <summary>
        /// These route field indexes start at -1. They are filled from the first route processed,
        /// then kept for every later chart once the flag below is set, so all routes are read with
        /// one schema's positions. LastUpdate may stay -1, and ProcessRoute then skips writing it.
        /// </summary>
        int m_iChartLeadShowitIndex = -1;
        int m_iToTextIndex = -1;
        int m_iFromTextIndex = -1;
        int m_iLastUpdateIndex = -1;
        bool m_blnFieldIndexCalculated = false;

        /// <summary>
        /// Navaid, waypoint and route subtype indexes are looked up once in the constructor and
        /// reused for every chart. FindField gives -1 when a field is absent.
        /// </summary>
        int m_iNavaidFCSubtypeFieldIndex;
        int m_iNavaidNameFieldIndex;
        int m_iNavaidNav_IdentFieldIndex;
        int m_iNavaidChannelFieldIndex;
        int m_iNavaidOPR_HoursFieldIndex;
        int m_iNavaidPaired_FreqFieldIndex;
        int m_iNavaidVoiceFieldIndex;
        int m_iNavaidFreqFieldIndex;
        int m_iNavaidTACAN_DME_MODEFieldIndex;
        int m_iNavaidOutOfServiceIndex;
        int m_iNavaidLatFieldIndex;
        int m_iNavaidLongFieldIndex;

        int m_iWaypointIdentFieldIndex;
        int m_iWaypointFrequencyClassFieldIndex;
        int m_iWaypointClientKeyIndex;
        int m_iWaypointLatFieldIndex;
        int m_iWaypointLongFieldIndex;

        int m_iATSRouteFCSubtypeFieldIndex;

        /// <summary>
        /// Markup fragments that the text builders join into lead strings. Each opening color tag
        /// is paired with m_sColorClose or a literal &lt;/CLR&gt;, and each opening font tag with
        /// &lt;/FNT&gt;, so the order of concatenation decides the nesting.
        /// </summary>
        const String m_sColorBlack = "<CLR cyan=\"0\" magenta=\"0\" yellow=\"0\" black=\"100\">";
        const String m_sColorBrown = "<CLR cyan=\"0\" magenta=\"35\" yellow=\"50\" black=\"45\">";
        const String m_sColorBlue = "<CLR cyan=\"100\" magenta=\"79\" yellow=\"0\" black=\"0\">";
        const String m_sColorClose = "</CLR>";
        const String m_sFont6Open = "<FNT name=\"Tw Cen MT\" size=\"6.8\">";
        const String m_sFont4Open = "<FNT name=\"Tw Cen MT\" size=\"4\">";

        /// <summary>
        /// A complete element in its own font. It is put in front of a frequency whenever OPR_HOURS
        /// is 1, outside any underline.
        /// </summary>
        const String m_sPLTS01Star = "<FNT name=\"PLTS Aeronautical 01\" size=\"6.8\">p</FNT>";

        const String m_sFont6Close = "</FNT>";

        /// <summary>
        /// Opening tag for the font that marks frequency or channel in navaid leads. Which part
        /// gets it depends on the navaid type and its OUT_OF_SRVC value.
        /// </summary>
        const string m_sHatchFontOpen = "<FNT name=\"PLTS Hatch Futura Bold BT\" size=\"6.8\">";

        const string m_sUnderlineOpen = "<UND>";
        const string m_sUnderlineClose = "</UND>";

        /// <summary>
        /// Pieces of the product library AOI table name and of the NAME value that marks a merged
        /// area record. For example, class ENR gives table PL_ENR_AOI and, through the "{0}_{1}"
        /// format used for both lookup and store, NAME ENR__Merged.
        /// </summary>
        const string c_str_TABLE_PREFIX_PL = "PL_";
        const string c_str_TABLE_SUFFIX_AOI = "_AOI";
        const string c_str_FIELD_NAME = "NAME";
        const string c_str_Merged = "_Merged";

        /// <summary>
        /// Merged area geometries keyed by upper-cased class name, so the AOI table is read at most
        /// once per class for the life of the instance. The first chart of a class works with the
        /// geometry just built, and later charts of that class use the cached clone.
        /// </summary>
        Dictionary<string, IGeometry> m_ipClassName_MergeGeometryDictionary; 

        /// <summary>
        /// Area of the current chart's class, set by ProcessChart before any text builder runs.
        /// GenerateNavaidText and GenerateWaypointText test features against it to decide whether
        /// to append coordinates.
        /// </summary>
        IGeometry m_ipMergedGeometry;

        /// <summary>
        /// Resolves the logical names Navaids, Waypoints and ATSRoutes to feature classes of the
        /// production database workspace. It is used both here and by the per-chart queries.
        /// </summary>
        IAeroQualifiedName m_ipAeroQualifiedName;

        #endregion

        #region Constructor
        /// <summary>
        /// Opens the three classes once and caches the field indexes that every chart processed by
        /// this instance reuses.
        /// </summary>
        private ChartLeadTextCalculator()
        {
            m_ipAeroQualifiedName = new AeroQualifiedName(AeroReferenceUtilities.ProductionDatabase.Workspace, false);
            IFeatureClass ipNavaidFC = m_ipAeroQualifiedName.GetFeatureClass("Navaids");
            IFeatureClass ipWaypointFC = m_ipAeroQualifiedName.GetFeatureClass("Waypoints");
            IFeatureClass ipATSRouteFC = m_ipAeroQualifiedName.GetFeatureClass("ATSRoutes");

            m_iNavaidFCSubtypeFieldIndex = ipNavaidFC.FindField("FC_SUBTYPE");
            m_iNavaidNameFieldIndex = ipNavaidFC.FindField("NAME");
            m_iNavaidNav_IdentFieldIndex = ipNavaidFC.FindField("NAV_IDENT");
            m_iNavaidChannelFieldIndex = ipNavaidFC.FindField("CHANNEL");
            m_iNavaidOPR_HoursFieldIndex = ipNavaidFC.FindField("OPR_HOURS");
            m_iNavaidPaired_FreqFieldIndex = ipNavaidFC.FindField("PAIRED_FREQ");
            m_iNavaidVoiceFieldIndex = ipNavaidFC.FindField("VOICE");
            m_iNavaidFreqFieldIndex = ipNavaidFC.FindField("FREQ");
            m_iNavaidTACAN_DME_MODEFieldIndex = ipNavaidFC.FindField("TACAN_DME_MODE");
            m_iNavaidOutOfServiceIndex = ipNavaidFC.FindField("OUT_OF_SRVC");
            m_iNavaidLatFieldIndex = ipNavaidFC.FindField("WGS_LAT");
            m_iNavaidLongFieldIndex = ipNavaidFC.FindField("WGS_LONG");

            m_iWaypointIdentFieldIndex = ipWaypointFC.FindField("WPT_IDENT");
            m_iWaypointFrequencyClassFieldIndex = ipWaypointFC.FindField("FREQ_CLASS");
            m_iWaypointClientKeyIndex = ipWaypointFC.FindField("CLIENT_KEY");
            m_iWaypointLatFieldIndex = ipWaypointFC.FindField("WGS_LAT");
            m_iWaypointLongFieldIndex = ipWaypointFC.FindField("WGS_LONG");

            // get IATSRouteFeatureClass::FC_SUBTYPE field
            m_iATSRouteFCSubtypeFieldIndex = ipATSRouteFC.FindField("FC_SUBTYPE");

            // The cache starts empty and fills as ProcessChart meets each new class.
            m_ipClassName_MergeGeometryDictionary = new Dictionary<string, IGeometry>();
        }

        /// <summary>
        /// Runs every chart in order with one shared calculator, so field indexes and merged
        /// geometries carry over from chart to chart. It returns true when the user canceled and
        /// false when all charts ran. Errors inside one chart are handled in ProcessChart and do
        /// not stop the loop.
        /// </summary>
        static public Boolean ProcessCharts(IPCatInstanceList ipCharts, ITrackCancel ipCancelTracker)
        {
            bool blnCanceled = false;
            ChartLeadTextCalculator ipChartLeadTextCalculator = new ChartLeadTextCalculator();

            // show the task dialog initially
            IStepProgressor ipStepProg = null;
            // The progressor is optional, and only a step progressor gets a range. For example,
            // with 3 charts the range is 0 to 3, and after the single Step the bar sits at
            // position 1 when the loop starts.
            if (ipCancelTracker.Progressor != null)
            {
                ipStepProg = ipCancelTracker.Progressor as IStepProgressor;
                if (ipStepProg != null)
                {
                    ipStepProg.MinRange = 0;
                    ipStepProg.MaxRange = ipCharts.Count;
                    ipStepProg.Position = 0;
                    ipStepProg.StepValue = 1;
                    ipStepProg.Show();
                    ipStepProg.Step();
                }
            }

            // we call reset and continue again to make sure we start measuring time for delays on the dialog
            ipCancelTracker.Reset();
            ipCancelTracker.Continue();

            for (int i = 0; i < ipCharts.Count; i++)
            {
                if (ipStepProg != null)
                {
                    // Only the message is updated per chart: the chart leads header, a dash, then
                    // the chart name.
                    ipStepProg.Message = ESRI.Production.Aeronautical.Engine.AeronauticalEngine.ChartLeadsHeader + " - " + ipCharts.Item(i).Name;
                }
                // Cancellation is checked before each chart, so a chart already started always
                // finishes. On cancel, the tracker is told to cancel and the remaining charts are
                // skipped.
                if (!ipCancelTracker.Continue())
                {
                    blnCanceled = true;
                    ipCancelTracker.Cancel();
                    break;
                }

                ipChartLeadTextCalculator.ProcessChart(ipCharts.Item(i));
            }

            // The progressor is hidden both when the loop finishes and when it is canceled.
            if (ipStepProg != null)
            {
                ipStepProg.Hide();
            }
            return blnCanceled;
        }
        #endregion
        #region Member Methods

        ///<summary>Processes the given IPCatInstance for chart lead text</summary>
        ///<param name="ipChart">An IPCatInstance</param>
        public void ProcessChart(IPCatInstance ipChart)
        {
            try
            {
                String sClassName = ipChart.ParentProduct.ParentSeries.ParentClass.Name;
                // The class name is upper-cased for the lookup, so names that differ only in case
                // share one entry. On a miss, the geometry is loaded or built and a clone is
                // cached for later charts.
                if (m_ipClassName_MergeGeometryDictionary.ContainsKey(sClassName.ToUpper()))
                {
                    m_ipMergedGeometry = m_ipClassName_MergeGeometryDictionary[sClassName.ToUpper()];
                }
                else
                {
                    m_ipMergedGeometry = GetMergedGeometry(sClassName);
                    m_ipClassName_MergeGeometryDictionary[sClassName.ToUpper()] = ((m_ipMergedGeometry as IClone).Clone()) as IGeometry;
                }
                // Order matters here. Waypoints are taken from the routes just found, navaids from
                // those waypoints, and CreateChartLeads reads all three dictionaries together with
                // m_ipMergedGeometry. An exception escaping any step is handled below and ends
                // work on this chart only.
                FindIntersectingRoutes(ipChart);
                BuildWaypointsDictionary(ipChart);
                BuildNavaidsDictionary(ipChart);
                CreateChartLeads(ipChart);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Returns one area geometry for a class. It first looks for an existing record whose NAME
        /// marks it as the merged area. Otherwise it unions every AOI feature and writes the result
        /// back so later runs find it. Errors are handled here, and whatever geometry was built so
        /// far is returned, which may be null.
        /// </summary>
        private IGeometry GetMergedGeometry(String sClassName)
        {
            IGeometry ipGeometry = null;
            try
            {
                String sTableName = String.Format("{0}{1}{2}", c_str_TABLE_PREFIX_PL, sClassName, c_str_TABLE_SUFFIX_AOI);
                IFeatureClass ipAOIFeatureClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductLibrary.Workspace, sTableName);
                IQueryFilter ipQueryFilter = new QueryFilterClass();
                // Quotes in the class name are doubled for the SQL literal, so O'X becomes O''X.
                // The value follows the same pattern StoreMergedGeometry writes, so a stored
                // merged record is found on a later call.
                ipQueryFilter.WhereClause = String.Format("{0} = '{1}_{2}'", c_str_FIELD_NAME, (sClassName ?? "").Replace("'", "''"), c_str_Merged);
                IFeatureCursor ipFeatureCursor = ipAOIFeatureClass.Search(ipQueryFilter, true);
                IFeature ipAOIFeature = ipFeatureCursor.NextFeature();
                if (ipAOIFeature != null)
                {
                    // ShapeCopy gives a geometry separate from the feature, so the caller can
                    // cache and clone it freely.
                    return ipAOIFeature.ShapeCopy;
                }
                if (ipFeatureCursor != null)
                {
                    Marshal.ReleaseComObject(ipFeatureCursor);
                    ipFeatureCursor = null;
                }

                // No merged record exists, so every AOI feature is read with a recycling cursor.
                // ShapeCopy keeps each geometry usable after the cursor reuses its row object.
                ipFeatureCursor = ipAOIFeatureClass.Search(null, true);
                IGeometry ipInputGeometry = null;

                IFBTopologyOperator ipTopologyOperator = new FBTopologyOperatorClass();
                IFBGeometryCollection ipInGeometries = new FBGeometryCollectionClass();
                ipAOIFeature = ipFeatureCursor.NextFeature();
                while (ipAOIFeature != null)
                {
                    ipInputGeometry = ipAOIFeature.ShapeCopy;
                    IFBGeometry ipFBGeom = new FBGeometryClass();
                    ipFBGeom.Shape = ipInputGeometry;
                    ipInGeometries.Add(ipFBGeom);

                    if (ipAOIFeature != null)
                    {
                        Marshal.ReleaseComObject(ipAOIFeature);
                        ipAOIFeature = null;
                    }
                    ipAOIFeature = ipFeatureCursor.NextFeature();
                }

                // With two or more areas they are unioned into one geometry. With exactly one,
                // ipInputGeometry still holds it from the loop. With none, the result stays null.
                if (ipInGeometries.Count > 1)
                {
                    IFBGeometry ipOutGeometry = ipTopologyOperator.Union(ipInGeometries, false);
                    ipGeometry = ipOutGeometry.ShapeCopy;
                }
                else
                {
                    ipGeometry = ipInputGeometry;
                }

                // The result is saved as a new AOI record, so the NAME query above succeeds the
                // next time this class is requested and the union is not repeated.
                StoreMergedGeometry(sClassName, ipAOIFeatureClass, ipGeometry);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return ipGeometry;
        }

        /// <summary>
        /// Writes the geometry as a new feature in its own edit session, with a fresh GUID in GFID
        /// and the merged NAME. On failure it stops editing without saving and handles the error
        /// without rethrowing.
        /// </summary>
        private void StoreMergedGeometry(String strClassName, IFeatureClass ipAOIFeatureClass, IGeometry ipGeometry)
        {
            EditSessionHelper pESH = new EditSessionHelper(ipAOIFeatureClass);
            try
            {
                pESH.StartEditing(false);

                IFeature ipAOIFeature = null;
                ipAOIFeature = ipAOIFeatureClass.CreateFeature();
                int fldName = ipAOIFeatureClass.FindField(c_str_FIELD_NAME);
                int fldGFID = ipAOIFeatureClass.FindField("GFID");

                String gfid = ESRI.Production.Engine.SystemUtilities.System_CreateGUID(true);
                ipAOIFeature.set_Value(fldGFID, gfid);
                ipAOIFeature.set_Value(fldName, String.Format("{0}_{1}", strClassName, c_str_Merged));
                ipAOIFeature.Shape = ipGeometry;
                ipAOIFeature.Store();

                // Edits are saved only after Store succeeds. The catch path stops editing without
                // saving.
                pESH.StopEditing(true);
            }
            catch (Exception ex)
            {
                pESH.StopEditing(false);
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
        ///<summary>Finds all routes of the chart that cross the chart's area.</summary>
        ///<param name="ipChart">An IPCatInstance.</param>
        private void FindIntersectingRoutes(IPCatInstance ipChart)
        {
            try
            {
                // Selects routes with this chart's MAPID, excluding the two non-standard subtypes,
                // whose lines cross the chart geometry. A line wholly inside or wholly outside the
                // area does not cross it, so only routes with part inside and part outside are
                // kept.
                string sMapId = ipChart.PCatID.Path;
                ISpatialFilter ipATSRoutesSpatialFilter = new SpatialFilterClass();
                string strWhereClause = "MAPID = '" + (sMapId ?? "").Replace("'", "''") + "' AND FC_SUBTYPE <> " + ((int)ESRI.Production.Aeronautical.Engine.Constants.ATSRouteParentType.NonStandardLowAlt3Nm) + " AND FC_SUBTYPE <> " + ((int)ESRI.Production.Aeronautical.Engine.Constants.ATSRouteParentType.NonStandardHighAlt4Nm);
                ipATSRoutesSpatialFilter.WhereClause = strWhereClause;
                IFeatureClass ipATSRouteFeatureClass = m_ipAeroQualifiedName.GetFeatureClass("ATSRoutes");
                IDataset ipATSRoutesWSDS = ipATSRouteFeatureClass as IDataset;
                // The workspace is kept in a field for CreateChartLeads, which opens its edit
                // session on it after the dictionaries are built.
                m_ipATSRoutesWS = ipATSRoutesWSDS.Workspace as IWorkspaceEdit;

                ipATSRoutesSpatialFilter.SearchOrder = esriSearchOrder.esriSearchOrderSpatial;
                ipATSRoutesSpatialFilter.Geometry = PCatUtilities.GetPCatInstanceGeometry(ipChart);
                ipATSRoutesSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelCrosses;

                // A non-recycling cursor is needed because each feature object stays in
                // m_oATSRoutes after the cursor advances.
                IFeatureCursor ipATSRoutesFeatureCursor = ipATSRouteFeatureClass.Search(ipATSRoutesSpatialFilter, false);
                m_oATSRoutes = new Dictionary<string, IFeature>();
                IFeature ipRouteLineFeature = ipATSRoutesFeatureCursor.NextFeature();
                String sGFID = "";
                while (ipRouteLineFeature != null)
                {
                    // Routes are keyed by CLIENT_KEY, so a later row with the same key replaces an
                    // earlier one. The field index is looked up again for each row.
                    sGFID = (string)ipRouteLineFeature.get_Value(ipRouteLineFeature.Fields.FindField("CLIENT_KEY"));
                    m_oATSRoutes[sGFID] = ipRouteLineFeature;

                    ipRouteLineFeature = ipATSRoutesFeatureCursor.NextFeature();
                }

                Marshal.FinalReleaseComObject(ipATSRoutesFeatureCursor);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        ///<summary>Builds a Dictionary of waypoints</summary>
        ///<param name="ipChart">An IPCatInstance.</param>
        private void BuildWaypointsDictionary(IPCatInstance ipChart)
        {
            // Collects endpoint waypoints of the crossing routes and keeps only those not inside
            // the chart. A first spatial pass lists endpoint keys inside the chart area. A second
            // pass reads every endpoint and skips those keys.
            ISpatialFilter ipWaypointSpatialFilter = new SpatialFilterClass();
            try
            {
                m_oWaypoints = new Dictionary<string, IFeature>();
                // The IN list starts with an empty literal so each key can be appended with a
                // leading comma, and the list stays valid with no routes. For example, keys K1 and
                // K2 give MAPID = 'MASTER' AND CLIENT_KEY IN ('','K1','K2').
                string strClientKeysWhereClause = "MAPID = 'MASTER' AND CLIENT_KEY IN (''";
                // This clause is provisional. It is replaced below once the key list is complete.
                ipWaypointSpatialFilter.WhereClause = strClientKeysWhereClause;
                IFeatureClass ipWaypointFeatureClass = m_ipAeroQualifiedName.GetFeatureClass("Waypoints");
                int iWaypointClientKeyFieldIndex = ipWaypointFeatureClass.Fields.FindField("CLIENT_KEY");
                ipWaypointSpatialFilter.SearchOrder = ESRI.ArcGIS.Geodatabase.esriSearchOrder.esriSearchOrderSpatial;
                ipWaypointSpatialFilter.Geometry = PCatUtilities.GetPCatInstanceGeometry(ipChart);

                // get ATSRoute feature class
                IFeatureClass ipATSRouteFeatureClass = m_ipAeroQualifiedName.GetFeatureClass("ATSRoutes");
                int iATSRoutesWPT1KeyFieldIndex = ipATSRouteFeatureClass.Fields.FindField("WPT1_KEY");
                int iATSRoutesWPT2KeyFieldIndex = ipATSRouteFeatureClass.Fields.FindField("WPT2_KEY");
                // The hashtable serves as a set, so each endpoint key enters the IN list once even
                // when several routes share a waypoint.
                Hashtable oClientKeysHashtable = new Hashtable();
                IFeature ipATSRouteFeature;
                string strWPT1Key;
                string strWPT2Key;
                foreach (string strKey in m_oATSRoutes.Keys)
                {
                    ipATSRouteFeature = m_oATSRoutes[strKey];
                    strWPT1Key = ipATSRouteFeature.get_Value(iATSRoutesWPT1KeyFieldIndex) as string;
                    strWPT2Key = ipATSRouteFeature.get_Value(iATSRoutesWPT2KeyFieldIndex) as string;
                    if (!oClientKeysHashtable.ContainsKey(strWPT1Key))
                    {
                        oClientKeysHashtable.Add(strWPT1Key, null);
                    }
                    if (!oClientKeysHashtable.ContainsKey(strWPT2Key))
                    {
                        oClientKeysHashtable.Add(strWPT2Key, null);
                    }
                }

                foreach (string strKey in oClientKeysHashtable.Keys)
                {
                    // Each key has its quotes doubled before it is placed inside the literal.
                    strClientKeysWhereClause += ",'" + (strKey ?? "").Replace("'", "''") + "'";
                }

                strClientKeysWhereClause += ")";
                ipWaypointSpatialFilter.WhereClause = strClientKeysWhereClause;
                // Contains selects waypoints that lie inside the chart geometry. Only CLIENT_KEY
                // is fetched, because this pass needs the keys alone, which also lets the cursor
                // recycle its rows.
                ipWaypointSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelContains;
                ipWaypointSpatialFilter.SubFields = "CLIENT_KEY";
                List<string> oWaypointsWithinChartArea = new List<string>();
                IFeatureCursor ipWaypointFeatureCursor = ipWaypointFeatureClass.Search(ipWaypointSpatialFilter, true);
                IFeature ipWaypointFeature = ipWaypointFeatureCursor.NextFeature();
                while (ipWaypointFeature != null)
                {

                    oWaypointsWithinChartArea.Add((string)ipWaypointFeature.get_Value(iWaypointClientKeyFieldIndex));
                    ipWaypointFeature = ipWaypointFeatureCursor.NextFeature();
                }

                // The second pass reuses the same key list without any spatial test, so it returns
                // every listed MASTER waypoint wherever it lies.
                IQueryFilter ipQueryFilter = new QueryFilterClass();
                ipQueryFilter.WhereClause = strClientKeysWhereClause;

                Marshal.FinalReleaseComObject(ipWaypointFeatureCursor);
                // Non-recycling here because the waypoint feature objects are kept in
                // m_oWaypoints.
                ipWaypointFeatureCursor = ipWaypointFeatureClass.Search(ipQueryFilter, false);
                ipWaypointFeature = ipWaypointFeatureCursor.NextFeature();
                string strClientKey;
                while (ipWaypointFeature != null)
                {
                    strClientKey = (string)ipWaypointFeature.get_Value(iWaypointClientKeyFieldIndex);
                    // Inside keys are skipped, so for a route running from inside waypoint A to
                    // outside waypoint B, only B is stored. The route then gets lead text only at
                    // B's end.
                    if (oWaypointsWithinChartArea.Contains(strClientKey) == false)
                    {
                        // If two rows share a key, the first row read is kept.
                        if (!m_oWaypoints.ContainsKey(strClientKey))
                        {
                            m_oWaypoints.Add(strClientKey, ipWaypointFeature);
                        }
                    }

                    ipWaypointFeature = ipWaypointFeatureCursor.NextFeature();
                }

                Marshal.FinalReleaseComObject(ipWaypointFeatureCursor);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        ///<summary>Builds a Dictionary of navaids</summary>
        ///<param name="ipChart">An IPCatInstance.</param>
        private void BuildNavaidsDictionary(IPCatInstance ipChart)
        {
            try
            {
                // Builds a CLIENT_KEY IN list from the NAVFLAGKEY of each outside waypoint whose
                // NAV_COFLAG is 1, then loads the matching MASTER navaids. With no such waypoints,
                // the list holds only the empty literal.
                int iCOFLAG;
                int iClientKeyFieldIndex;
                int iNavFlagKeyFieldIndex;
                IFeatureCursor ipNavaidsFeatureCursor;
                IFeature ipNavaidFeature;
                string sNavflagKey;
                string sClientKey;
                IQueryFilter ipQueryFilter = new QueryFilterClass();
                string strClientKeysWhereClause = "MAPID = 'MASTER' AND CLIENT_KEY IN (''";
                m_oNavaids = new Dictionary<string, IFeature>();
                IFeatureClass ipNavaidFeatureClass = m_ipAeroQualifiedName.GetFeatureClass("Navaids");
                IFeatureClass ipWaypointFeatureClass = m_ipAeroQualifiedName.GetFeatureClass("Waypoints");
                iNavFlagKeyFieldIndex = ipWaypointFeatureClass.Fields.FindField("NAVFLAGKEY");
                iCOFLAG = ipWaypointFeatureClass.Fields.FindField("NAV_COFLAG");
                iClientKeyFieldIndex = ipNavaidFeatureClass.Fields.FindField("CLIENT_KEY");
                foreach (string oWaypoint in m_oWaypoints.Keys)
                {
                    // Only waypoints flagged 1 add a key. ProcessRoute applies the same flag test
                    // when it decides between navaid and waypoint text.
                    if ((Int32)m_oWaypoints[oWaypoint].get_Value(iCOFLAG) == 1)
                    {
                        sNavflagKey = (string)m_oWaypoints[oWaypoint].get_Value(iNavFlagKeyFieldIndex);
                        strClientKeysWhereClause += ",'" + (sNavflagKey ?? "").Replace("'", "''") + "'";
                    }
                }

                strClientKeysWhereClause += ")";
                ipQueryFilter.WhereClause = strClientKeysWhereClause;
                // Non-recycling cursor, since the navaid objects are kept in m_oNavaids. Duplicate
                // keys keep the first row read.
                ipNavaidsFeatureCursor = ipNavaidFeatureClass.Search(ipQueryFilter, false);
                ipNavaidFeature = ipNavaidsFeatureCursor.NextFeature();
                while (ipNavaidFeature != null)
                {
                    sClientKey = (string)ipNavaidFeature.get_Value(iClientKeyFieldIndex);
                    if (!m_oNavaids.ContainsKey(sClientKey))
                    {
                        m_oNavaids.Add(sClientKey, ipNavaidFeature);
                    }

                    ipNavaidFeature = ipNavaidsFeatureCursor.NextFeature();
                }

                Marshal.FinalReleaseComObject(ipNavaidsFeatureCursor);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        ///<summary>Creates/Updates Chart Leads.</summary>
        ///<param name="ipChart">An IPCatInstance.</param>
        private void CreateChartLeads(IPCatInstance ipChart)
        {
            try
            {
                // All route updates of one chart form one edit operation inside one edit session
                // and are saved together after the loop. ProcessRoute handles its own errors, so
                // one failing route does not stop the others.
                m_ipATSRoutesWS.StartEditing(false);
                m_ipATSRoutesWS.StartEditOperation();
                foreach (string strKey in m_oATSRoutes.Keys)
                {
                    // The indexes are read from the first route of the first chart that has
                    // crossing routes, and are then reused for every later route.
                    if (m_blnFieldIndexCalculated == false)
                    {
                        m_iChartLeadShowitIndex = m_oATSRoutes[strKey].Fields.FindField("ChartLeadShowIt");
                        m_iToTextIndex = m_oATSRoutes[strKey].Fields.FindField("ToText");
                        m_iFromTextIndex = m_oATSRoutes[strKey].Fields.FindField("FromText");
                        m_iLastUpdateIndex = m_oATSRoutes[strKey].Fields.FindField("LastUpdate");
                        m_blnFieldIndexCalculated = true;
                    }
                    ProcessRoute(m_oATSRoutes[strKey], ipChart);
                }

                m_ipATSRoutesWS.StopEditOperation();
                m_ipATSRoutesWS.StopEditing(true);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        ///<summary>Processes an ATS Route for chart leads</summary>
        ///<param name="ipRoute">An IFeature</param>
        ///<param name="ipChart">An IPCatInstance</param>
        private void ProcessRoute(IFeature ipRoute, IPCatInstance ipChart)
        {
            // WPT1 yields the From text and WPT2 the To text. A route end gets text only when its
            // waypoint is in m_oWaypoints. A waypoint flagged as co-located uses its navaid's
            // text, or stays empty when that navaid was not loaded. Any other waypoint uses its
            // identifier text.
            IFeature ipWaypointFeature, ipNavaidFeature;
            string strToText = "";
            string strFromText = "";
            try
            {
                string strWPT1KEY = (string)ipRoute.get_Value(ipRoute.Fields.FindField("WPT1_KEY"));
                string strWPT2KEY = (string)ipRoute.get_Value(ipRoute.Fields.FindField("WPT2_KEY"));
                string strNavFlagKey;
                if (m_oWaypoints.ContainsKey(strWPT1KEY))
                {
                    ipWaypointFeature = m_oWaypoints[strWPT1KEY];
                    if ((int)ipWaypointFeature.get_Value(ipWaypointFeature.Fields.FindField("NAV_COFLAG")) == 1)
                    {
                        strNavFlagKey = (string)ipWaypointFeature.get_Value(ipWaypointFeature.Fields.FindField("NAVFLAGKEY"));
                        if (m_oNavaids.ContainsKey(strNavFlagKey))
                        {
                            ipNavaidFeature = m_oNavaids[strNavFlagKey];
                            strFromText = GenerateNavaidText(ipNavaidFeature, ipChart.ParentProduct.ParentSeries.ParentClass);
                        }
                    }
                    else
                    {
                        strFromText = GenerateWaypointText(ipWaypointFeature, ipRoute, ipChart);
                    }
                }

                if (m_oWaypoints.ContainsKey(strWPT2KEY))
                {
                    ipWaypointFeature = m_oWaypoints[strWPT2KEY];
                    if ((int)ipWaypointFeature.get_Value(ipWaypointFeature.Fields.FindField("NAV_COFLAG")) == 1)
                    {
                        strNavFlagKey = (string)ipWaypointFeature.get_Value(ipWaypointFeature.Fields.FindField("NAVFLAGKEY"));
                        if (m_oNavaids.ContainsKey(strNavFlagKey))
                        {
                            ipNavaidFeature = m_oNavaids[strNavFlagKey];
                            strToText = GenerateNavaidText(ipNavaidFeature, ipChart.ParentProduct.ParentSeries.ParentClass);
                        }
                    }
                    else
                    {
                        strToText = GenerateWaypointText(ipWaypointFeature, ipRoute, ipChart);
                    }
                }

                //Check the show it values for this Route.
                //0=None, 1=Display From Lead, 2=Display To Lead, 3=Display None
                if (ipRoute.get_Value(m_iChartLeadShowitIndex) != System.DBNull.Value && ipRoute.get_Value(m_iChartLeadShowitIndex) != null)
                {
                    // A ShowIt of 1 keeps only From, 2 keeps only To, and 3 clears both; 0 or any
                    // other value keeps both. For example, a value of 2 with computed From ABC and
                    // To XYZ leaves From empty and To XYZ.
                    if ((int)ipRoute.get_Value(m_iChartLeadShowitIndex) == 1 || (int)ipRoute.get_Value(m_iChartLeadShowitIndex) == 3)
                    {
                        strToText = "";
                    }
                    if ((int)ipRoute.get_Value(m_iChartLeadShowitIndex) == 2 || (int)ipRoute.get_Value(m_iChartLeadShowitIndex) == 3)
                    {
                        strFromText = "";
                    }
                }

                // Stored values are read with empty defaults, so a null field compares equal to an
                // empty computed text. The row is written only when either text differs, which
                // leaves unchanged routes and their LastUpdate untouched.
                String sFromText = GetValue<String>(ipRoute, m_iFromTextIndex, "");
                String sToTExt = GetValue<String>(ipRoute, m_iToTextIndex, "");
                if (sFromText != strFromText || sToTExt != strToText)
                {
                    ipRoute.set_Value(m_iToTextIndex, strToText);
                    ipRoute.set_Value(m_iFromTextIndex, strFromText);
                    // LastUpdate is optional, and its index is -1 when the field is absent.
                    if (m_iLastUpdateIndex >= 0)
                    {
                        ipRoute.set_Value(m_iLastUpdateIndex, DateTime.Now);
                    }
                    ipRoute.Store();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Reads a field with a fallback. Null or DBNull gives oDefault, or default(T) when no
        /// default is passed. A value or default that cannot be cast to T also gives default(T)
        /// instead of throwing. For example, GetValue&lt;int&gt; on a DBNull field returns 0.
        /// </summary>
        public T GetValue<T>(IRow ipRow, Int32 iIndex, Object oDefault = null)
        {
            Object oValue = ipRow.get_Value(iIndex);
            try
            {
                return (oValue == null || oValue == DBNull.Value) ? (oDefault == null ? default(T) : (T)oDefault) : (T)oValue;
            }
            catch { }
            return default(T);
        }

        ///<summary>Generates text for a Navaid</summary>
        ///<param name="ipNavaidFeature">An IFeature</param>
        ///<param name="ipClass">An IPCatClass</param>
        private string GenerateNavaidText(IFeature ipNavaidFeature, IPCatClass ipClass)
        {
            // Chooses the builder by the navaid's FC_SUBTYPE, 0 through 7. Any other value returns
            // an empty string. The coordinate block is built once here and passed to the builder,
            // which appends it near the end.
            int iType = 0;
            string strNavaidText = "";
            string sCoordinates = "";
            try
            {
                iType = (int)ipNavaidFeature.get_Value(m_iNavaidFCSubtypeFieldIndex);

                IRelationalOperator ipRelationalOperator = m_ipMergedGeometry as IRelationalOperator;
                // Coordinates are added only when the navaid's shape and the merged class area are
                // disjoint, that is, when they share no point.
                bool bIsInside = ipRelationalOperator.Disjoint(ipNavaidFeature.ShapeCopy);

                if (bIsInside)
                {
                    string sLatitude = (string)ipNavaidFeature.get_Value(m_iNavaidLatFieldIndex);
                    string sLongitude = (string)ipNavaidFeature.get_Value(m_iNavaidLongFieldIndex);
                    sLatitude = string.IsNullOrEmpty(sLatitude) ? "" : sLatitude.Replace(" ", "");
                    sLongitude = string.IsNullOrEmpty(sLongitude) ? "" : sLongitude.Replace(" ", "");
                    // The block switches to the small font, then puts latitude and longitude on
                    // their own lines with spaces removed. For example, 12 30N and 045 10E give
                    // the size-4 font tag, a newline, 1230N, a newline, 04510E, then </FNT>.
                    sCoordinates = string.Format("{3}{2}{0}{2}{1}{4}", sLatitude, sLongitude, System.Environment.NewLine, m_sFont4Open, m_sFont6Close);
                }

                switch (iType)
                {
                    case 0:
                        strNavaidText = GenerateVORTACText(ipNavaidFeature, ipClass, sCoordinates);
                        break;
                    case 1:
                        strNavaidText = GenerateVORText(ipNavaidFeature, ipClass, sCoordinates);
                        break;
                    case 2:
                        strNavaidText = GenerateVORDMEText(ipNavaidFeature, ipClass, sCoordinates);
                        break;
                    case 3:
                        strNavaidText = GenerateTacanText(ipNavaidFeature, ipClass, sCoordinates);
                        break;
                    case 4:
                        strNavaidText = GenerateLFNDBText(ipNavaidFeature, ipClass, sCoordinates);
                        break;
                    case 5:
                        strNavaidText = GenerateUHFNDBText(ipNavaidFeature, ipClass, sCoordinates);
                        break;
                    case 6:
                        strNavaidText = GenerateNDBDMEText(ipNavaidFeature, ipClass, sCoordinates);
                        break;
                    case 7:
                        strNavaidText = GenerateDMEText(ipNavaidFeature, ipClass, sCoordinates);
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return strNavaidText;
        }

        ///<summary>Generates text for a Waypoint</summary>
        ///<param name="ipWaypointFeature">An IFeature</param>
        ///<param name="ipATSRoute">An IFeature</param>
        ///<param name="ipChart">An IPCatInstance</param>
        private string GenerateWaypointText(IFeature ipWaypointFeature, IFeature ipATSRoute, IPCatInstance ipChart)
        {
            string strWaypointText = "";
            string strIdent = "";
            string strColor = "";
            string sCoordinates = "";
            IPCatProduct pCatProduct = ipChart.ParentProduct;
            try
            {
                // The lead is the waypoint identifier in the 6.8 font and the lead color. The
                // coordinate block is added only for waypoints disjoint from the merged area.
                IRelationalOperator ipRelationalOperator = m_ipMergedGeometry as IRelationalOperator;
                bool bIsInside = ipRelationalOperator.Disjoint(ipWaypointFeature.ShapeCopy);

                strIdent = (string)ipWaypointFeature.get_Value(m_iWaypointIdentFieldIndex);
                strColor = CalculateWaypointLeadColor(ipWaypointFeature, ipATSRoute, ipChart);
                // For the AACDTD class, a black lead is drawn blue; brown and blue pass through
                // unchanged.
                if (pCatProduct.ParentSeries.ParentClass.Name == "AACDTD" && strColor == m_sColorBlack)
                {
                    strColor = m_sColorBlue;
                }
                if (bIsInside)
                {
                    string sLatitude = (string)ipWaypointFeature.get_Value(m_iWaypointLatFieldIndex);
                    string sLongitude = (string)ipWaypointFeature.get_Value(m_iWaypointLongFieldIndex);
                    sLatitude = string.IsNullOrEmpty(sLatitude) ? "" : sLatitude.Replace(" ", "");
                    sLongitude = string.IsNullOrEmpty(sLongitude) ? "" : sLongitude.Replace(" ", "");
                    sCoordinates = string.Format("{3}{2}{0}{2}{1}{4}", sLatitude, sLongitude, System.Environment.NewLine, m_sFont4Open, m_sFont6Close);
                    strWaypointText = m_sFont6Open + strColor + strIdent + sCoordinates + "</CLR></FNT>";
                }
                else
                {
                    strWaypointText = m_sFont6Open + strColor + strIdent + "</CLR></FNT>";
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return strWaypointText;
        }

        ///<summary>Generates text for an LFNDB Navaid.</summary>
        ///<param name="ipNavaidFeature">An IFeature</param>
        ///<param name="ipClass">An IPCatClass</param>
        ///<param name="sCoordinates">A string</param>
        private string GenerateLFNDBText(IFeature ipNavaidFeature, IPCatClass ipClass, string sCoordinates)
        {
            string strLFNDBText = "";
            // LFNDB leads are always brown, with the same values as m_sColorBrown, whatever the
            // class.
            string strColor = "<CLR cyan=\"0\" magenta=\"35\" yellow=\"50\" black=\"45\">";
            string strName = "";
            string strFreq = "";
            string strIdent = "";
            int iOprHours = 0;
            int iVoice = 0;
            int iStatus = 0;
            try
            {
                // The DME suffix is " (Y)" or empty; see GetTacanDMEModeString.
                string strDMEMode = GetTacanDMEModeString(ipNavaidFeature);

                if (ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != System.DBNull.Value)
                {
                    strName = (string)ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != System.DBNull.Value)
                {
                    strIdent = (string)ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex) != System.DBNull.Value)
                {
                    strFreq = (string)ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != System.DBNull.Value)
                {
                    iOprHours = (int)ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != System.DBNull.Value)
                {
                    iVoice = (int)ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != System.DBNull.Value)
                {
                    iStatus = (int)ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex);
                }

                // A voice value of 0, including a null field, underlines the frequency. An
                // OPR_HOURS of 1 then puts the glyph element in front, outside the underline, as
                // in the glyph followed by <UND>350</UND>.
                if (iVoice == 0)
                {
                    strFreq = m_sUnderlineOpen + strFreq + m_sUnderlineClose;
                }

                if (iOprHours == 1)
                {
                    strFreq = m_sPLTS01Star + strFreq;
                }

                // Status 0, 2 or 3 sets the frequency in the hatch font; a null status counts as
                // 0. Any other value leaves the frequency in the normal font.
                if (iStatus == 3 || iStatus == 0 || iStatus == 2)
                {
                    strLFNDBText = m_sFont6Open + strColor + strName + "\r\n" + m_sHatchFontOpen + strFreq + m_sFont6Close + " " + strIdent + strDMEMode + sCoordinates + "</CLR></FNT>";
                }
                else
                {
                    strLFNDBText = m_sFont6Open + strColor + strName + "\r\n" + strFreq + " " + strIdent + strDMEMode + sCoordinates + "</CLR></FNT>";
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return strLFNDBText;
        }

        ///<summary>Generates text for an NDB-DME Navaid.</summary>
        ///<param name="ipNavaidFeature">An IFeature</param>
        ///<param name="ipClass">An IPCatClass</param>
        ///<param name="sCoordinates">A string</param>
        private string GenerateNDBDMEText(IFeature ipNavaidFeature, IPCatClass ipClass, string sCoordinates)
        {
            string strNDBDMEText = "";
            string strColor = "<CLR cyan=\"0\" magenta=\"35\" yellow=\"50\" black=\"45\">";
            string strName = "";
            string strFreq = "";
            string strIdent = "";
            string strChannel = "";
            string strPaired = "";
            int iOprHours = 0;
            int iVoice = 0;
            int iStatus = 0;
            try
            {
                string strDMEMode = GetTacanDMEModeString(ipNavaidFeature);

                if (ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != System.DBNull.Value)
                {
                    strName = (string)ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != System.DBNull.Value)
                {
                    strIdent = (string)ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex) != System.DBNull.Value)
                {
                    strFreq = (string)ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != System.DBNull.Value)
                {
                    iOprHours = (int)ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != System.DBNull.Value)
                {
                    iVoice = (int)ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != System.DBNull.Value)
                {
                    iStatus = (int)ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex) != System.DBNull.Value)
                {
                    strChannel = (string)ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidPaired_FreqFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidPaired_FreqFieldIndex) != System.DBNull.Value)
                {
                    strPaired = (string)ipNavaidFeature.get_Value(m_iNavaidPaired_FreqFieldIndex);
                }

                if (iVoice == 0)
                {
                    strFreq = m_sUnderlineOpen + strFreq + m_sUnderlineClose;
                }

                if (iOprHours == 1)
                {
                    strFreq = m_sPLTS01Star + strFreq;
                }

                // The name and frequency are brown, and the channel part switches to black. Status
                // 0 or 2 hatches frequency and channel and leaves out the identifier. Status 3
                // hatches only the frequency and includes the identifier. Status 4 hatches only
                // the channel without the identifier. Any other value hatches nothing and includes
                // it.
                if (iStatus == 0 || iStatus == 2)
                {
                    strNDBDMEText = m_sFont6Open + strColor + strName + "\r\n" + m_sHatchFontOpen + strFreq + "</FNT> </CLR>" + m_sColorBlack + m_sHatchFontOpen + strChannel + m_sFont6Close + strDMEMode + " " + strPaired + sCoordinates + m_sColorClose + m_sFont6Close;
                }
                else if (iStatus == 3)
                {
                    strNDBDMEText = m_sFont6Open + strColor + strName + "\r\n" + m_sHatchFontOpen + strFreq + "</FNT> " + strIdent + " </CLR>" + m_sColorBlack + strChannel + strDMEMode + " " + strPaired + sCoordinates + m_sColorClose + m_sFont6Close;
                }
                else if (iStatus == 4)
                {
                    strNDBDMEText = m_sFont6Open + strColor + strName + "\r\n" + strFreq + " </CLR>" + m_sColorBlack + m_sHatchFontOpen + strChannel + m_sFont6Close + strDMEMode + " " + strPaired + sCoordinates + m_sColorClose + m_sFont6Close;
                }
                else
                {
                    strNDBDMEText = m_sFont6Open + strColor + strName + "\r\n" + strFreq + " " + strIdent + " </CLR>" + m_sColorBlack + strChannel + strDMEMode + " " + strPaired + sCoordinates + m_sColorClose + m_sFont6Close;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return strNDBDMEText;
        }

        ///<summary>Generates text for a Tacan Navaid.</summary>
        ///<param name="ipNavaidFeature">An IFeature</param>
        ///<param name="ipClass">An IPCatClass</param>
        ///<param name="sCoordinates">A string</param>
        private string GenerateTacanText(IFeature ipNavaidFeature, IPCatClass ipClass, string sCoordinates)
        {
            // Tacan leads show name, identifier, channel and DME suffix, with no frequency. Voice
            // and operating hours are not read.
            string strTacanText = "";
            string strName = "";
            string strIdent = "";
            String sChannel = "";
            string strDMEMode = "";
            int iStatus = 0;
            string sColor = "";
            try
            {
                if (ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != System.DBNull.Value)
                {
                    strName = (string)ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != System.DBNull.Value)
                {
                    strIdent = (string)ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex) != System.DBNull.Value)
                {
                    sChannel = (string)ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex);
                }

                strDMEMode = GetTacanDMEModeString(ipNavaidFeature);

                if (ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != System.DBNull.Value)
                {
                    iStatus = (int)ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex);
                }

                // The AACDTD class uses blue and every other class black. The VOR, VORDME, VORTAC,
                // UHF NDB and DME builders follow the same rule.
                if (ipClass.Name == "AACDTD")
                {
                    sColor = m_sColorBlue;
                }
                else
                {
                    sColor = m_sColorBlack;
                }

                // Status 0, 2 or 4 sets the channel in the hatch font, and a null status counts as
                // 0. Other values leave the channel plain, separated from the identifier by a
                // space.
                if (iStatus == 4 || iStatus == 0 || iStatus == 2)
                {
                    strTacanText = m_sFont6Open + sColor + strName + "\r\n" + strIdent + @" <FNT name=""PLTS Hatch Futura Bold BT"" size=""6.8"">" + sChannel + m_sFont6Close + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
                else
                {
                    strTacanText = m_sFont6Open + sColor + strName + "\r\n" + strIdent + " " + sChannel + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return strTacanText;
        }

        ///<summary>Generates text for an UHF NDB Navaid.</summary>
        ///<param name="ipNavaidFeature">An IFeature</param>
        ///<param name="ipClass">An IPCatClass</param>
        ///<param name="sCoordinates">A string</param>
        private string GenerateUHFNDBText(IFeature ipNavaidFeature, IPCatClass ipClass, string sCoordinates)
        {
            string strUHFNDBText = "";
            string strName = "";
            string strFreq = "";
            string strIdent = "";
            int iOprHours = 0;
            int iVoice = 0;
            int iStatus = 0;
            string sColor = "";
            try
            {
                string strDMEMode = GetTacanDMEModeString(ipNavaidFeature);

                if (ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != System.DBNull.Value)
                {
                    strName = (string)ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != System.DBNull.Value)
                {
                    strIdent = (string)ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex) != System.DBNull.Value)
                {
                    strFreq = (string)ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != System.DBNull.Value)
                {
                    iOprHours = (int)ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != System.DBNull.Value)
                {
                    iVoice = (int)ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != System.DBNull.Value)
                {
                    iStatus = (int)ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex);
                }

                // Same color rule as the Tacan builder.
                if (ipClass.Name == "AACDTD")
                {
                    sColor = m_sColorBlue;
                }
                else
                {
                    sColor = m_sColorBlack;
                }

                if (iVoice == 0)
                {
                    strFreq = m_sUnderlineOpen + strFreq + m_sUnderlineClose;
                }

                if (iOprHours == 1)
                {
                    strFreq = m_sPLTS01Star + strFreq;
                }

                // Same layout as the VOR lead. Status 0, 2 or 3 hatches the frequency, and other
                // values leave it plain.
                if (iStatus == 3 || iStatus == 0 || iStatus == 2)
                {
                    strUHFNDBText = m_sFont6Open + sColor + strName + "\r\n" + m_sHatchFontOpen + strFreq + "</FNT> " + strIdent + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
                else
                {
                    strUHFNDBText = m_sFont6Open + sColor + strName + "\r\n" + strFreq + " " + strIdent + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return strUHFNDBText;
        }

        ///<summary>Generates text for a VOR Navaid.</summary>
        ///<param name="ipNavaidFeature">An IFeature</param>
        ///<param name="ipClass">An IPCatClass</param>
        ///<param name="sCoordinates">A string</param>
        private string GenerateVORText(IFeature ipNavaidFeature, IPCatClass ipClass, string sCoordinates)
        {
            string strVORText = "";
            string strName = "";
            string strFreq = "";
            string strIdent = "";
            int iOprHours = 0;
            int iVoice = 0;
            int iStatus = 0;
            string sColor = "";
            try
            {
                string strDMEMode = GetTacanDMEModeString(ipNavaidFeature);

                if (ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != System.DBNull.Value)
                {
                    strName = (string)ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != System.DBNull.Value)
                {
                    strIdent = (string)ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex) != System.DBNull.Value)
                {
                    strFreq = (string)ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != System.DBNull.Value)
                {
                    iOprHours = (int)ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != System.DBNull.Value)
                {
                    iVoice = (int)ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != System.DBNull.Value)
                {
                    iStatus = (int)ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex);
                }

                if (ipClass.Name == "AACDTD")
                {
                    sColor = m_sColorBlue;
                }
                else
                {
                    sColor = m_sColorBlack;
                }

                if (iVoice == 0)
                {
                    strFreq = m_sUnderlineOpen + strFreq + m_sUnderlineClose;
                }

                if (iOprHours == 1)
                {
                    strFreq = m_sPLTS01Star + strFreq;
                }

                // Status 0, 2 or 3 sets the frequency in the hatch font, and a null status counts
                // as 0. For example, name ALPHA, frequency 112.0, ident ABC, voice 1, hours 0 and
                // status 1 give ALPHA, a line break, then 112.0 ABC and the closing tags.
                if (iStatus == 3 || iStatus == 0 || iStatus == 2)
                {
                    strVORText = m_sFont6Open + sColor + strName + "\r\n" + m_sHatchFontOpen + strFreq + "</FNT> " + strIdent + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
                else
                {
                    strVORText = m_sFont6Open + sColor + strName + "\r\n" + strFreq + " " + strIdent + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return strVORText;
        }

        ///<summary>Generates text for a VORDME Navaid.</summary>
        ///<param name="ipNavaidFeature">An IFeature</param>
        ///<param name="ipClass">An IPCatClass</param>
        ///<param name="sCoordinates">A string</param>
        private string GenerateVORDMEText(IFeature ipNavaidFeature, IPCatClass ipClass, string sCoordinates)
        {
            string strVORDMEText = "";
            string strName = "";
            string strFreq = "";
            string strIdent = "";
            string strChannel = "";
            int iOprHours = 0;
            int iVoice = 0;
            int iStatus = 0;
            string sColor = "";
            try
            {
                string strDMEMode = GetTacanDMEModeString(ipNavaidFeature);

                if (ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != System.DBNull.Value)
                {
                    strName = (string)ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != System.DBNull.Value)
                {
                    strIdent = (string)ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex) != System.DBNull.Value)
                {
                    strFreq = (string)ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != System.DBNull.Value)
                {
                    iOprHours = (int)ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != System.DBNull.Value)
                {
                    iVoice = (int)ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != System.DBNull.Value)
                {
                    iStatus = (int)ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex) != System.DBNull.Value)
                {
                    strChannel = (string)ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex);
                }

                if (ipClass.Name == "AACDTD")
                {
                    sColor = m_sColorBlue;
                }
                else
                {
                    sColor = m_sColorBlack;
                }

                if (iVoice == 0)
                {
                    strFreq = m_sUnderlineOpen + strFreq + m_sUnderlineClose;
                }

                if (iOprHours == 1)
                {
                    strFreq = m_sPLTS01Star + strFreq;
                }

                // Status 0 or 2 hatches frequency and channel, 3 only the frequency, 4 only the
                // channel, and any other value neither. The identifier always sits between
                // frequency and channel.
                if (iStatus == 0 || iStatus == 2)
                {
                    strVORDMEText = m_sFont6Open + sColor + strName + "\r\n" + m_sHatchFontOpen + strFreq + "</FNT> " + strIdent + " " + m_sHatchFontOpen + strChannel + m_sFont6Close + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
                else if (iStatus == 3)
                {
                    strVORDMEText = m_sFont6Open + sColor + strName + "\r\n" + m_sHatchFontOpen + strFreq + "</FNT> " + strIdent + " " + strChannel + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
                else if (iStatus == 4)
                {
                    strVORDMEText = m_sFont6Open + sColor + strName + "\r\n" + strFreq + " " + strIdent + " " + m_sHatchFontOpen + strChannel + m_sFont6Close + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
                else
                {
                    strVORDMEText = m_sFont6Open + sColor + strName + "\r\n" + strFreq + " " + strIdent + " " + strChannel + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return strVORDMEText;
        }

        ///<summary>Determines the tacan's dme mode string.</summary>
        ///<param name="ipNavaidFeature">An IFeature</param>
        private string GetTacanDMEModeString(IFeature ipNavaidFeature)
        {
            // Only the exact value Y gives a suffix, turning Y into " (Y)". The values y or X, or
            // a null field, give an empty string.
            string strDMEModeText = "";
            try
            {
                if (ipNavaidFeature.get_Value(m_iNavaidTACAN_DME_MODEFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidTACAN_DME_MODEFieldIndex) != System.DBNull.Value)
                {
                    strDMEModeText = (string)ipNavaidFeature.get_Value(m_iNavaidTACAN_DME_MODEFieldIndex);
                }

                if (strDMEModeText == "Y")
                {
                    strDMEModeText = " (" + strDMEModeText + ")";
                }
                else
                {
                    strDMEModeText = "";
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return strDMEModeText;
        }

        ///<summary>Generates text for a VORTAC Navaid.</summary>
        ///<param name="ipNavaidFeature">An IFeature</param>
        ///<param name="ipClass">An IPCatClass</param>
        ///<param name="sCoordinates">A string</param>
        private string GenerateVORTACText(IFeature ipNavaidFeature, IPCatClass ipClass, string sCoordinates)
        {
            string strVORTACText = "";
            string strName = "";
            string strFreq = "";
            string strIdent = "";
            string strChannel = "";
            string strDMEMode = "";
            int iOprHours = 0;
            int iVoice = 0;
            int iStatus = 0;
            string sColor = "";
            try
            {
                // A null in any of these four fields gives an empty or zero default, as for the
                // other navaid types.
                strChannel = GetValue<String>(ipNavaidFeature, m_iNavaidChannelFieldIndex, "");
                strDMEMode = GetTacanDMEModeString(ipNavaidFeature);
                iOprHours = GetValue<int>(ipNavaidFeature, m_iNavaidOPR_HoursFieldIndex);
                iVoice = GetValue<int>(ipNavaidFeature, m_iNavaidVoiceFieldIndex);

                if (ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != System.DBNull.Value)
                {
                    strName = (string)ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != System.DBNull.Value)
                {
                    strIdent = (string)ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex) != System.DBNull.Value)
                {
                    strFreq = (string)ipNavaidFeature.get_Value(m_iNavaidFreqFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != System.DBNull.Value)
                {
                    iOprHours = (int)ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != System.DBNull.Value)
                {
                    iVoice = (int)ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != System.DBNull.Value)
                {
                    iStatus = (int)ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex) != System.DBNull.Value)
                {
                    strChannel = (string)ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex);
                }

                if (ipClass.Name == "AACDTD")
                {
                    sColor = m_sColorBlue;
                }
                else
                {
                    sColor = m_sColorBlack;
                }

                if (iVoice == 0)
                {
                    strFreq = m_sUnderlineOpen + strFreq + m_sUnderlineClose;
                }

                if (iOprHours == 1)
                {
                    strFreq = m_sPLTS01Star + strFreq;
                }

                // Status 0, 2 and 3 all hatch only the frequency. Status 4 hatches only the
                // channel, and other values hatch nothing.
                if (iStatus == 0 || iStatus == 2)
                {
                    strVORTACText = m_sFont6Open + sColor + strName + "\r\n" + m_sHatchFontOpen + strFreq + "</FNT> " + strIdent + " " + strChannel + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
                else if (iStatus == 3)
                {
                    strVORTACText = m_sFont6Open + sColor + strName + "\r\n" + m_sHatchFontOpen + strFreq + "</FNT> " + strIdent + " " + strChannel + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
                else if (iStatus == 4)
                {
                    strVORTACText = m_sFont6Open + sColor + strName + "\r\n" + strFreq + " " + strIdent + " " + m_sHatchFontOpen + strChannel + m_sFont6Close + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
                else
                {
                    strVORTACText = m_sFont6Open + sColor + strName + "\r\n" + strFreq + " " + strIdent + " " + strChannel + strDMEMode + sCoordinates + m_sColorClose + m_sFont6Close;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return strVORTACText;
        }

        ///<summary>Generates text for a DME Navaid.</summary>
        ///<param name="ipNavaidFeature">An IFeature</param>
        ///<param name="ipClass">An IPCatClass</param>
        ///<param name="sCoordinates">A string</param>
        private string GenerateDMEText(IFeature ipNavaidFeature, IPCatClass ipClass, string sCoordinates)
        {
            string strDMEText = "";
            string strName = "";
            string strFreq = "";
            string strIdent = "";
            string strChannel = "";
            int iOprHours = 0;
            int iVoice = 0;
            int iStatus = 0;
            string sColor = "";
            try
            {
                string strDMEMode = GetTacanDMEModeString(ipNavaidFeature);

                if (ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex) != System.DBNull.Value)
                {
                    strName = (string)ipNavaidFeature.get_Value(m_iNavaidNameFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex) != System.DBNull.Value)
                {
                    strIdent = (string)ipNavaidFeature.get_Value(m_iNavaidNav_IdentFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex) != System.DBNull.Value)
                {
                    iOprHours = (int)ipNavaidFeature.get_Value(m_iNavaidOPR_HoursFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex) != System.DBNull.Value)
                {
                    iVoice = (int)ipNavaidFeature.get_Value(m_iNavaidVoiceFieldIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != null && ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex) != System.DBNull.Value)
                {
                    iStatus = (int)ipNavaidFeature.get_Value(m_iNavaidOutOfServiceIndex);
                }

                if (ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex) != System.DBNull.Value)
                {
                    strChannel = (string)ipNavaidFeature.get_Value(m_iNavaidChannelFieldIndex);
                }

                // The frequency in a DME lead comes from PAIRED_FREQ; FREQ is not read.
                if (ipNavaidFeature.get_Value(m_iNavaidPaired_FreqFieldIndex) != null && ipNavaidFeature.get_Value(m_iNavaidPaired_FreqFieldIndex) != System.DBNull.Value)
                {
                    strFreq = (string)ipNavaidFeature.get_Value(m_iNavaidPaired_FreqFieldIndex);
                }

                if (ipClass.Name == "AACDTD")
                {
                    sColor = m_sColorBlue;
                }
                else
                {
                    sColor = m_sColorBlack;
                }

                // The underline and glyph rules apply to the paired frequency just as they apply
                // to FREQ in the other builders.
                if (iVoice == 0)
                {
                    strFreq = m_sUnderlineOpen + strFreq + m_sUnderlineClose;
                }

                if (iOprHours == 1)
                {
                    strFreq = m_sPLTS01Star + strFreq;
                }

                // Status 0 or 2 hatches channel and frequency, 3 only the frequency, and 4 only
                // the channel. When the frequency is hatched, its font stays open around the
                // coordinate block and is closed by the extra </FNT> at the end.
                if (iStatus == 0 || iStatus == 2)
                {
                    strDMEText = m_sFont6Open + sColor + strName + "\r\n" + strIdent + " " + m_sHatchFontOpen + strChannel + m_sFont6Close + strDMEMode + " " + m_sHatchFontOpen + strFreq + sCoordinates + "</FNT></CLR></FNT>";
                }
                else if (iStatus == 3)
                {
                    strDMEText = m_sFont6Open + sColor + strName + "\r\n" + strIdent + " " + strChannel + strDMEMode + " " + m_sHatchFontOpen + strFreq + sCoordinates + "</FNT></CLR></FNT>";
                }
                else if (iStatus == 4)
                {
                    strDMEText = m_sFont6Open + sColor + strName + "\r\n" + strIdent + " " + m_sHatchFontOpen + strChannel + m_sFont6Close + strDMEMode + " " + strFreq + sCoordinates + "</CLR></FNT>";
                }
                else
                {
                    strDMEText = m_sFont6Open + sColor + strName + "\r\n" + strIdent + " " + strChannel + strDMEMode + " " + strFreq + sCoordinates + "</CLR></FNT>";
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return strDMEText;
        }


        ///<summary>Calculates the color of the waypoint.</summary>
        ///<param name="ipWaypoint">An IFeature</param>
        ///<param name="ipATSRoute">An IFeature</param>
        ///<param name="ipChart">An IPCatInstance</param>
        private string CalculateWaypointLeadColor(IFeature ipWaypoint, IFeature ipATSRoute, IPCatInstance ipChart)
        {
            // Route subtype 1 returns black without any query. Otherwise the color starts blue and
            // is revised by each route joined to the waypoint on the flight levels allowed for the
            // chart type. The first route that makes it black ends the scan, so the result depends
            // on the order the query returns the routes.
            int iType = 0;
            string strColor = m_sColorBlack;
            try
            {
                iType = (int)(ipATSRoute.get_Value(m_iATSRouteFCSubtypeFieldIndex));
                if (iType == 1)
                {
                    return strColor;
                }

                strColor = m_sColorBlue;
                string strChartType = "";
                string strIdent = "";
                string strWaypointClientKey = "";
                string strFreqClass = "";

                strChartType = PCatUtilities.GetChartType(ipChart);

                strIdent = (string)ipWaypoint.get_Value(m_iWaypointIdentFieldIndex);
                strWaypointClientKey = (string)ipWaypoint.get_Value(m_iWaypointClientKeyIndex);
                strFreqClass = (string)ipWaypoint.get_Value(m_iWaypointFrequencyClassFieldIndex);

                IFeatureCursor ipRoutesFeatureCursor = GetConnectedRoutes(strWaypointClientKey, strFreqClass, strChartType);
                IFeature ipRoute = ipRoutesFeatureCursor.NextFeature();
                int iFCTypeFieldIndex = ipRoutesFeatureCursor.FindField("FC_SUBTYPE");
                int iFCType = 0;
                while (ipRoute != null)
                {
                    iFCType = (int)ipRoute.get_Value(iFCTypeFieldIndex);
                    // The subtype is read before advancing because the cursor recycles its row
                    // object. Advancing first lets break leave the loop at any point.
                    ipRoute = ipRoutesFeatureCursor.NextFeature();

                    // An advisory route turns the lead black. So does an advisory-altitude route
                    // when the frequency class is A. Either case stops the scan.
                    if (iFCType == (int)Constants.ATSRouteParentType.Advisory1Nm || iFCType == (int)Constants.ATSRouteParentType.Advisory2Nm)
                    {
                        strColor = m_sColorBlack;
                        break;
                    }
                    else if (strFreqClass == "A" && (iFCType == (int)Constants.ATSRouteParentType.StandardAdvAlt1Nm || iFCType == (int)Constants.ATSRouteParentType.StandardAdvAlt5Nm || iFCType == (int)Constants.ATSRouteParentType.NonStandardAdvAlt4Nm))
                    {
                        strColor = m_sColorBlack;
                        break;
                    }
                    // Brown latches: once set, the empty branch skips the brown and blue
                    // assignments below, though a later black route still wins. For example,
                    // subtypes MEA low then other give brown, while other then MEA low give blue
                    // and then brown.
                    if (strColor == m_sColorBrown)
                    {
                    }
                    else if (iFCType == (int)Constants.ATSRouteParentType.StandardMclLowAlt1Nm || iFCType == (int)Constants.ATSRouteParentType.StandardMEALowAlt5Nm)
                    {
                        strColor = m_sColorBrown;
                    }

                    else if (strFreqClass == "B" && (iFCType == (int)Constants.ATSRouteParentType.StandardAdvAlt1Nm || iFCType == (int)Constants.ATSRouteParentType.StandardAdvAlt5Nm || iFCType == (int)Constants.ATSRouteParentType.NonStandardAdvAlt4Nm))
                    {
                        strColor = m_sColorBrown;
                    }
                    else
                    {
                        strColor = m_sColorBlue;
                    }

                }

                // The cursor returned by GetConnectedRoutes is released here, as the caller owns
                // it.
                Marshal.FinalReleaseComObject(ipRoutesFeatureCursor);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return strColor;
        }

        ///<summary>Gets the routes connected to the input waypoint.</summary>
        ///<param name="strWaypointClientKey">A string.</param>
        ///<param name="strFrequencyClass">A string.</param>
        ///<param name="strChartType">A string.</param>
        private IFeatureCursor GetConnectedRoutes(string strWaypointClientKey, string strFrequencyClass, string strChartType)
        {
            try
            {
                // Matches MASTER routes that have the waypoint at either end. Chart type B allows
                // levels H, B and L, type L allows B and L, type H allows H and B, and any other
                // type adds no level test. For example, key K1 on an L chart gives (WPT1_KEY='K1'
                // OR WPT2_KEY='K1') AND MAPID = 'MASTER' AND FLT_LEVEL IN ( 'B','L').
                string strEscapedKey = (strWaypointClientKey ?? "").Replace("'", "''");
                string strExpression = "";
                strExpression = strExpression + @"(WPT1_KEY='" + strEscapedKey + @"' OR WPT2_KEY='" + strEscapedKey + @"') ";
                strExpression += @" AND MAPID = 'MASTER'";
                if (strChartType == "B")
                {
                    strExpression += @" AND FLT_LEVEL IN ( 'H','B','L')";
                }
                else if (strChartType == "L")
                {
                    strExpression += @" AND FLT_LEVEL IN ( 'B','L')";
                }
                else if (strChartType == "H")
                {
                    strExpression += @" AND FLT_LEVEL IN ( 'H','B')";
                }
                IQueryFilter ipQueryFilter = new QueryFilterClass();
                ipQueryFilter.WhereClause = strExpression;
                IFeatureClass ipRouteFeatureClass = m_ipAeroQualifiedName.GetFeatureClass("ATSRoutes");
                // A recycling cursor is returned open. The caller reads it one row at a time and
                // then releases it. When an error occurs, null is returned instead.
                IFeatureCursor ipRouteFeatureCursor = ipRouteFeatureClass.Search(ipQueryFilter, true);
                return ipRouteFeatureCursor;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                return null;
            }
        }
        #endregion Member Methods
    }
}
