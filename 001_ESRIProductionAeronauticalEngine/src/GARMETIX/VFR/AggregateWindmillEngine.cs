using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.AnalysisTools;
using ESRI.ArcGIS.CartographyTools;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.DataManagementTools;

using System.IO;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.AIXM;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Engine.VFR;



namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
	#region class definition
	[ComVisible(true)]
	[Guid("0ECCA632-4602-4029-97BF-66A1B0D04477")]
    public class AggregateWindmillEngine : IAggregateObstacles
	{
		#region Private constants

        private const string c_strOutFeatureClassBuffer = "Obstacle_Buffer";
        private const string c_strOutFeatureClassAggregatePoints = "Obstacle_AggregatePoints";
        private const string c_strOutFeatureClassAggregatePolygon = "Obstacle_AggregatePolygon";
        private const string c_strOutFeatureClassAggregatePointsTable = "Obstacle_AggregatePoints_Tbl";
        private const string c_strOutFeatureClassAggregatePolygonTable = "Obstacle_AggregatePolygon_Tbl";
        private const string c_strOutFeatureClassSmoothPolygon = "Obstacle_SmoothPolygon";
        
        private const string c_strBufferValue = "0.25 NauticalMiles";

        private const string c_strBufferMethod = "GEODESIC";
			
        private const string c_strSmoothAlgorithm = "PAEK";
        private const string c_strSmoothTolerance = "1 NauticalMiles";

		#endregion



        private bool m_blnIsZAware = false;

        private string m_sAggregationTolerance = "{0} NauticalMiles";
        private IFeatureClass m_ipObstacleFeatureClass = null;
        private IFeatureClass m_ipObstacleGroupFeatureClass = null;
        private IFeatureClass m_ipObstacleGroupPolyFeatureClass = null;
        private ITable m_ipObstacleAssociationTable = null;
        private ITable m_ipObstaclePolyAssociationTable = null;
        private Dictionary<string, int> m_ipObstacleFieldIndexDictionary = null;
        private Dictionary<string, int> m_ipObstacleGroupFieldIndexDictionary = null;
        private Dictionary<string, int> m_ipObstacleGroupPolyFieldIndexDictionary = null;
        private double m_dblMinimumAreaInSqMiles = 1; //Default 1 square miles

        /// <summary>
        /// Constructor
        /// </summary>
        public AggregateWindmillEngine()
        {
        }

        #region IAggregateObstacles Members

        /// <summary>
        /// Initialize method to initialize the engine and required variables
        /// </summary>
        /// <param name="ipWorkspace">IWorkspace type</param>
        /// <returns>string type</returns>
        public string Initialize(IWorkspace ipWorkspace)
        {
            string sErrorMsg = "";
            try
            {
                var ipTableNameList = new List<string>() { "Obstacle", "ObstacleGroup", "ObstacleAssociation", "ObstacleGroupArea", "ObstacleGroupAreaAssoc" };
                IAeroQualifiedName ipAeroQFN = new AeroQualifiedName(ipWorkspace, false);

                //Check for the required tables in the workspace
                sErrorMsg = ESRI.Production.Aeronautical.Engine.Utilities.WorkspaceUtilities.CheckTables(ipAeroQFN, ipTableNameList);

                if (!string.IsNullOrEmpty(sErrorMsg))
                {
                    return sErrorMsg;
                }

                //Open the tables and feature classes
                m_ipObstacleFeatureClass = ipAeroQFN.GetFeatureClass("Obstacle");
                m_ipObstacleGroupFeatureClass = ipAeroQFN.GetFeatureClass("ObstacleGroup");
                m_ipObstacleGroupPolyFeatureClass = ipAeroQFN.GetFeatureClass("ObstacleGroupArea");
                m_ipObstacleAssociationTable = ipAeroQFN.GetTable("ObstacleAssociation");
                m_ipObstaclePolyAssociationTable = ipAeroQFN.GetTable("ObstacleGroupAreaAssoc");

                //Get obstacle feature class fields
                m_ipObstacleFieldIndexDictionary = AggregateObstacleUtilities.GetObstacleFieldIndices(m_ipObstacleFeatureClass);
                m_ipObstacleGroupFieldIndexDictionary = AggregateObstacleUtilities.GetObstacleGroupFieldIndices(m_ipObstacleGroupFeatureClass);
                m_ipObstacleGroupPolyFieldIndexDictionary = AggregateObstacleUtilities.GetObstacleGroupFieldIndices(m_ipObstacleGroupPolyFeatureClass);

                // Z awareness is taken from the group area class only, because it is the target of
                // the polygon geometries.
                m_blnIsZAware = GeodatabaseUtilities.FeatureClass_IsZAware(m_ipObstacleGroupPolyFeatureClass);
            }
            catch (Exception ex)
            {
                //Catch unhandled exceptions and log to file
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                sErrorMsg = ex.Message;
            }
            return sErrorMsg;
        }

        /// <summary>
        /// Aggregate Wind Mill  obstacle engine method to generate obsgroups
        /// </summary>
        /// <param name="ipAOIGeometry">IGeometry type</param>
        /// <param name="ipBuiltUpLayerOrFeatureClass"></param>
        /// <param name="dSearchRadius">double type</param>
        /// <param name="eSearchUnits">esriUnits type</param>
        /// <param name="dblMinimumArea">double type</param>
        /// <param name="eAreaUnits">esriUnits type</param>
        /// <param name="sMapID_Txt">string type</param>
        /// <param name="ipToolResultStatisticCollection">IToolResultStatisticCollection type</param>
        /// <param name="ipTrackCancel">ITrackCancel type</param>
        /// <returns>string type</returns>
        public string AggregateObstacles(IGeometry ipAOIGeometry, object ipBuiltUpLayerOrFeatureClass, double dSearchRadius, esriUnits eSearchUnits, double dblMinimumArea, esriUnits eAreaUnits, string sMapID_Txt, IToolResultStatisticCollection ipToolResultStatisticCollection, ITrackCancel ipTrackCancel)
        {
            string sErrorMsg = "";

            try
            {
                //Check for operation cancel
                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_GetttingObstacleFeatures);

                double dblSd = Convert.ToDouble(dSearchRadius);
                // The radius is normalized to nautical miles, since every tool tolerance string is
                // built in that unit.
                double dblSearchRadius = SystemUtilities.Units_ConvertUnits(dblSd, eSearchUnits, esriUnits.esriNauticalMiles);
                IProjectedCoordinateSystem3 ipPCS = null;
                // Squares the linear meter-to-mile factor to get a square-meter to square-mile
                // factor. A projected area in square meters multiplied by this gives square miles.
                double dblSqMetersToSqMiles = Math.Pow(SystemUtilities.Units_ConvertUnits(1, esriUnits.esriMeters, esriUnits.esriMiles), 2);
                //Get the mill obstacles only
                IQueryFilter ipObstacleQFilter = new QueryFilterClass();
                ipObstacleQFilter.WhereClause = string.Format("{0} >= 201 AND {1} AND {2}",
                "HEIGHT_VAL", "DESCRTYPE_TXT IN( 'WINDMILL' )", " ACTION_CODE <> 'D'");

                IScratchWorkspaceFactory2 ipScratchWspFac = new FileGDBScratchWorkspaceFactoryClass(); 
                IWorkspace ipScratchWorkspace = ipScratchWspFac.CreateNewScratchWorkspace();

                //Create a feature layer of the obs   
                string sObstacleLayerNameGDB = "Obstacle_All";
                ESRI.ArcGIS.DataManagementTools.MakeFeatureLayer ipTempMFLayer = new ESRI.ArcGIS.DataManagementTools.MakeFeatureLayer(m_ipObstacleFeatureClass, sObstacleLayerNameGDB);
                // This filter must stay identical to ipObstacleQFilter so that the aggregation
                // input and the obstacle dictionary cover the same windmills.
                ipTempMFLayer.where_clause = string.Format("{0} >= 201 AND {1} AND {2}", "HEIGHT_VAL", "DESCRTYPE_TXT IN( 'WINDMILL' )", " ACTION_CODE <> 'D'"); ;
                VFRUtilities.RunGP(ipTempMFLayer);

                object ipObstacleLayerOrFC = sObstacleLayerNameGDB;

                string sOutputFC_Buffer = System.IO.Path.Combine(ipScratchWorkspace.PathName, c_strOutFeatureClassBuffer);
                string sOutputFC_AggrPointsFC = System.IO.Path.Combine(ipScratchWorkspace.PathName, c_strOutFeatureClassAggregatePoints);
                string sOutputFC_AggrPolygon = System.IO.Path.Combine(ipScratchWorkspace.PathName, c_strOutFeatureClassAggregatePolygon);
                string sOutputFC_AggrPointsTable = System.IO.Path.Combine(ipScratchWorkspace.PathName, c_strOutFeatureClassAggregatePointsTable);
                string sOutputFC_AggrPolygonTable = System.IO.Path.Combine(ipScratchWorkspace.PathName, c_strOutFeatureClassAggregatePolygonTable);

                //Buffer value converted from nautical miles to decimal degrees
                double dblBufferValue = SystemUtilities.Units_ConvertUnits(0.25, esriUnits.esriNauticalMiles, esriUnits.esriDecimalDegrees);

                //Check for operation cancel
                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_Aggregatingfeatures);
                //Aggregate the features
                ESRI.ArcGIS.CartographyTools.AggregatePoints ipAggregatePointsGP = new ESRI.ArcGIS.CartographyTools.AggregatePoints(ipObstacleLayerOrFC, sOutputFC_AggrPointsFC, string.Format(m_sAggregationTolerance, dblSearchRadius));
				ipAggregatePointsGP.out_table = sOutputFC_AggrPointsTable; //should be TABLE and not just a Text
				VFRUtilities.RunGP(ipAggregatePointsGP);

                //Check for operation cancel
                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_BufferingFeatures);
                // Buffer the aggregated points
                ESRI.ArcGIS.AnalysisTools.Buffer ipBuffer = new ESRI.ArcGIS.AnalysisTools.Buffer(sOutputFC_AggrPointsFC, sOutputFC_Buffer, c_strBufferValue); //Using 0.25NM as the buffer distance
                ipBuffer.method = c_strBufferMethod;
                VFRUtilities.RunGP(ipBuffer);

                //Read the output of aggregate points -dictionary containes buffered fid as a key and list of obstacle FIDs as the value
                ITable ipAggregatePoints = ((IFeatureWorkspace)ipScratchWorkspace).OpenTable(c_strOutFeatureClassAggregatePointsTable);
                Dictionary<int, List<int>> ipBufferToObstacleDictionary = new Dictionary<int, List<int>>(); //To map the buffer ID to a potential list of obstacle FIDs
                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_IdentifyingFeaturesNotInGroup);
                // The returned dictionary holds every obstacle OID that Aggregate Points put into
                // a cluster. The out dictionary maps each aggregate point OID to its member
                // obstacle OIDs, and it is later extended with single-obstacle buffers.
                Dictionary<int, bool> ipObsInGroupDictionary = GetAggregateDictionary(ipAggregatePoints, ipBufferToObstacleDictionary);
                //Go thru the list of obstacles that are not inGroup and buffer them and add it to a new feature class
                Dictionary<int, int> ipScratch_BufferToBufferorigDictionary = new Dictionary<int, int>();
                IAeroUtilities ipAU = new AeroUtilitiesClass();
                IFeatureClass ipScratchObsBufferFC = ((IFeatureWorkspace)ipScratchWorkspace).OpenFeatureClass(c_strOutFeatureClassBuffer);
                IFeatureClass ipScratchObstacleFC = ipAU.Geodatabase_CloneFeatureClass(m_ipObstacleFeatureClass, ipScratchWorkspace, "Obstacle");
                int iScratchOrigIndex = ipScratchObstacleFC.FindField("ORIG_FID");
                EditSessionHelper ipEditHelper = new EditSessionHelper(ipScratchObstacleFC);
                ipEditHelper.StartEditing(false);
                IFeatureClassLoad ipLoad = ipScratchObstacleFC as IFeatureClassLoad;
                ipLoad.LoadOnlyMode = true;


                List<DOF> ipAllObstaclesList = new List<DOF>();
                Dictionary<int, DOF> ipAllObstaclesDictionary = new Dictionary<int, DOF>();

                bool blnFeaturesAdded = false;
                try
                {
                    IFeatureCursor ipObstacleCursor = m_ipObstacleFeatureClass.Search(ipObstacleQFilter, true);
                    IFeature ipObstacle = ipObstacleCursor.NextFeature();
                    while (ipObstacle != null)
                    {
                        VFRUtilities.CheckContinue(ipTrackCancel);
                        DOF ipDOF = new DOF(ipObstacle, m_ipObstacleFieldIndexDictionary, false);

                        // Obstacles that Aggregate Points left out of every cluster get no buffer
                        // from the first pass. They are copied into the scratch class here so they
                        // can be buffered on their own and still reach the group polygons.
                        if (!ipObsInGroupDictionary.ContainsKey(ipDOF.OID))
                        {
                            //If obstacle is not in any group create new features and buffer them
                            blnFeaturesAdded = true;

                            IFeature ipNewScratchFeature = ipScratchObstacleFC.CreateFeature();
                            //Store the FID origintation
                            IGeometry ipShape = ipObstacle.ShapeCopy;
                            if (iScratchOrigIndex >= 0)
                            {
                                ipNewScratchFeature.set_Value(iScratchOrigIndex, ipDOF.OID);
                            }
                            ipNewScratchFeature.Shape = ipObstacle.ShapeCopy;
                            ipNewScratchFeature.Store();

                            // Maps the new scratch OID back to the source obstacle OID.
                            // CopyFeaturesToBufferFeatureClass relies on this when it looks up
                            // ORIG_FID values.
                            ipScratch_BufferToBufferorigDictionary[ipNewScratchFeature.OID] = ipDOF.OID;

                            if (ipNewScratchFeature != null)
                            {
                                Marshal.ReleaseComObject(ipNewScratchFeature);
                                ipNewScratchFeature = null;
                            }

                            if (ipShape != null)
                            {
                                Marshal.ReleaseComObject(ipShape);
                                ipShape = null;
                            }
                        }
                        //Add all obstacles to the list
                        ipAllObstaclesDictionary.Add(ipDOF.OID, ipDOF);
                        ipObstacle = ipObstacleCursor.NextFeature();
                    }
                }
                catch (Exception ex)
                {
                    ipEditHelper.StopEditing(false);
                    sErrorMsg = ex.Message;
                    throw;
                }
                ipLoad.LoadOnlyMode = false;
                // Scratch inserts are committed only when the read loop finishes. On failure, the
                // edit is stopped without saving and the exception is rethrown.
                ipEditHelper.StopEditing(true);

                if (blnFeaturesAdded)
                {
                    //Check for operation cancel
                    VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_BufferingFeatures);
                    string sOutputBuffer = Path.Combine(ipScratchWorkspace.PathName, "Obstacle_Buffer2");
                    ESRI.ArcGIS.AnalysisTools.Buffer ipBuffer2 = new ESRI.ArcGIS.AnalysisTools.Buffer(ipScratchObstacleFC, sOutputBuffer, c_strBufferValue); //Using 0.25NM as the buffer distance
                    ipBuffer2.method = c_strBufferMethod;
                    VFRUtilities.RunGP(ipBuffer2);

                    //Since this just the buffered features of non aggregated ones, add it to the aggregate point to buffer dictionary with the 1:1 ratio so that all the features are copied to the final dissovle GROUP feature class
                    IFeatureClass ipScratchObsBufferFC2 = ((IFeatureWorkspace)ipScratchWorkspace).OpenFeatureClass("Obstacle_Buffer2");
                    // The single-obstacle buffers are appended to the first buffer class, each
                    // with a one-element obstacle list. This must happen before Aggregate Polygons
                    // reads sOutputFC_Buffer, or lone windmills would never become groups.
                    CopyFeaturesToBufferFeatureClass(ipScratchObsBufferFC, ipScratchObsBufferFC2, ipScratch_BufferToBufferorigDictionary, ipBufferToObstacleDictionary);
                }

                //We need to now dissolve and then smooth to remove sharp edges
                //Dissovle the buffer based on aggregation distance
                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_Aggregatingfeatures);
                // The buffers already reach 0.25 NM out from each point, so aggregating them at
                // the search radius less 0.25 NM keeps the original spacing. For example, a 2 NM
                // search radius gives a 1.75 NM aggregation distance. A search radius under 0.25
                // NM gives a negative distance.
                double dblAggregationDistance = dblSearchRadius - 0.25;
                ESRI.ArcGIS.CartographyTools.AggregatePolygons ipAggregateGP = new ESRI.ArcGIS.CartographyTools.AggregatePolygons(sOutputFC_Buffer, sOutputFC_AggrPolygon, string.Format(m_sAggregationTolerance, dblAggregationDistance));
				ipAggregateGP.out_table = sOutputFC_AggrPolygonTable;//it should be a TABLE NOT A TXT
				VFRUtilities.RunGP(ipAggregateGP);

                //Check for operation cancel
                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_Smoothingpolygons);
                ESRI.ArcGIS.CartographyTools.SmoothPolygon ipSmoothPolygonGP = new ESRI.ArcGIS.CartographyTools.SmoothPolygon(sOutputFC_AggrPolygon, System.IO.Path.Combine(ipScratchWorkspace.PathName, c_strOutFeatureClassSmoothPolygon), c_strSmoothAlgorithm, c_strSmoothTolerance);
                VFRUtilities.RunGP(ipSmoothPolygonGP);

                //Read the output of aggregate Polygon -dictionary containes smooooth polygon fid as a key and list of buffer FIDs as the value
                ITable ipAggregatePolys = ((IFeatureWorkspace)ipScratchWorkspace).OpenTable(c_strOutFeatureClassAggregatePolygonTable);
                Dictionary<int, List<int>> ipSmoothPolyToBufferDictionary = new Dictionary<int, List<int>>(); //To map the buffer ID to a potential list of obstacle FIDs
                Dictionary<int, bool> ipBufferInSmoothPolyDictionary = GetAggregateDictionary(ipAggregatePolys, ipSmoothPolyToBufferDictionary);

                //Group features
                List<ObstacleGroupFeature> ipPolyList = new List<ObstacleGroupFeature>();
                List<ObstacleGroupFeature> ipPointList = new List<ObstacleGroupFeature>();

                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_ExcludingBuiltUpAreaFeatures);

                Dictionary<int, bool> ipWindmillsInBuiltupDictionary = new Dictionary<int, bool>();
                // exclude the obstacle feature class which has the buffer area intersection with in the "built-up" layer
                if (ipBuiltUpLayerOrFeatureClass != null)
                {
                    //Create a flat file
                    string sObstacleBUILT_UPLayerName = "Obstacle_Builtup";
                    ESRI.ArcGIS.DataManagementTools.MakeFeatureLayer ipTempMFObst = new ESRI.ArcGIS.DataManagementTools.MakeFeatureLayer(m_ipObstacleFeatureClass, sObstacleBUILT_UPLayerName);
                    // The upper bound of 300 means only windmills from 201 up to 299 are tested
                    // against built-up areas. Taller ones are never removed from point groups.
                    ipTempMFObst.where_clause = string.Format("{0} >= 201 AND {0} < 300 AND {1} AND {2}", "HEIGHT_VAL", "DESCRTYPE_TXT IN( 'WINDMILL' )", " ACTION_CODE <> 'D'");
                    VFRUtilities.RunGP(ipTempMFObst);
                    object o = sObstacleBUILT_UPLayerName;

                    string sBuiltUpLayerName = "Obstacle_excl";
                    ESRI.ArcGIS.DataManagementTools.MakeFeatureLayer ipTempMakeFL = new ESRI.ArcGIS.DataManagementTools.MakeFeatureLayer(ipBuiltUpLayerOrFeatureClass, sBuiltUpLayerName);
                    VFRUtilities.RunGP(ipTempMakeFL);

                    ESRI.ArcGIS.AnalysisTools.GenerateNearTable ipTempGenerateNearTable = new ESRI.ArcGIS.AnalysisTools.GenerateNearTable(ipTempMFObst.out_layer, ipTempMakeFL.out_layer, System.IO.Path.Combine(ipScratchWorkspace.PathName, "BuiltUppoint_Distance"));
                    // A near table with a 0.001 NM radius and closest set to ALL lists each
                    // windmill that touches or almost touches any built-up feature. Only the
                    // windmill IN_FID is used, so duplicate rows collapse in the dictionary.
                    ipTempGenerateNearTable.search_radius = string.Format(m_sAggregationTolerance, 0.001);
                    ipTempGenerateNearTable.closest = "ALL";
                    ipTempGenerateNearTable.method = c_strBufferMethod;
                    VFRUtilities.RunGP(ipTempGenerateNearTable);

                    ITable ipBuiltUpToWindmillTable = ((IFeatureWorkspace)ipScratchWorkspace).OpenTable("BuiltUppoint_Distance");//ALWAYS TABLE NEVER TEXT
                    int inFIDindex = ipBuiltUpToWindmillTable.FindField("IN_FID");
                    ICursor nearTableCursor = ipBuiltUpToWindmillTable.Search(null, true);
                    IRow row = nearTableCursor.NextRow();
                    while (row != null)
                    {
                        int iWindmillFID = WorkspaceUtilities.GetValue<int>(row, inFIDindex, -1);
                        if (iWindmillFID >= 0)
                        {
                            ipWindmillsInBuiltupDictionary[iWindmillFID] = true;
                        }
                        row = nearTableCursor.NextRow();
                    }
                }

                //Convert the min area value
                m_dblMinimumAreaInSqMiles = dblMinimumArea * Math.Pow(SystemUtilities.Units_ConvertUnits(1, eAreaUnits, esriUnits.esriMiles), 2);
                //Generate the actual group
                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_GeneratingGroups);
                Dictionary<int, int> ipPolygonCountToObsGroupCountDictionary = new Dictionary<int, int>();
                //Read every smooth polygon and create obsgroups
                ISpatialReference ipSR = VFRUtilities.GetSpatialReference(m_ipObstacleFeatureClass);
                IFeatureClass ipSmoothPolyFC = ((IFeatureWorkspace)ipScratchWorkspace).OpenFeatureClass(c_strOutFeatureClassSmoothPolygon);
                IFeatureCursor ipSmoothPolyCursor = ipSmoothPolyFC.Search(null, true);
                IFeature ipSmoothPoly = ipSmoothPolyCursor.NextFeature();
                while (ipSmoothPoly != null)
                {
                    VFRUtilities.CheckContinue(ipTrackCancel);
                    IGeometry ipTempGeometry = ipSmoothPoly.ShapeCopy;

                    // Aggregate Polygons and Smooth Polygon output carries no Z, so the Z
                    // awareness is set again before area and cleanup. It is set once more after
                    // cleanup, because projection and buffering can change it.
                    SetZForGeometry(ref ipTempGeometry);
                    //Use the ID to figure out how many buffers it has & lookup the buffer to the scratch obs ID dictionary and its original FID to flatten the area
                    List<DOF> ipObstaclesList = new List<DOF>();
                    int iSmoothPolyFID = ipSmoothPoly.OID;
                    if (ipSmoothPolyToBufferDictionary.ContainsKey(iSmoothPolyFID))
                    {
                        List<int> ipBufferIDs = ipSmoothPolyToBufferDictionary[iSmoothPolyFID];
                        foreach (int iBufferID in ipBufferIDs)
                        {
                            if (ipBufferToObstacleDictionary.ContainsKey(iBufferID))
                            {
                                List<int> ipScratchIDs = ipBufferToObstacleDictionary[iBufferID];
                                foreach (int iScratchID in ipScratchIDs)
                                {
                                    if (ipAllObstaclesDictionary.ContainsKey(iScratchID))
                                    {
                                        ipObstaclesList.Add(ipAllObstaclesDictionary[iScratchID]);
                                    }
                                }
                            }
                        }
                    }

                    // The projection is chosen once, from the centroid of the first polygon
                    // geometry, and then reused for every later area and cleanup step. It stays
                    // null until an IArea geometry is seen.
                    if (ipPCS == null)
                    {
                        if (ipTempGeometry is IArea)
                        {
                            IArea ipArea = ipTempGeometry as IArea;
                            IPoint ipPoint = ipArea.Centroid;
                            ipPCS = GeodesyUtilities.GetProjection(ipPoint);
                        }
                    }

                    //Calculate the area to determine feature rejections
                    double dblArea = GetAreaInSqMiles(ipPCS, dblSqMetersToSqMiles ,ipTempGeometry);

                    ObstacleGroupFeature obstacleGroupFeature = new ObstacleGroupFeature(ipObstaclesList, dblSd);
                    ISpatialReference ipOriginalSpatialRef = ipTempGeometry.SpatialReference; //For buffering & reprojecting later we can a reset 
                    // The area test is strict, so a group exactly at the minimum area becomes a
                    // point group. Both sides of the comparison are in square miles.
                    if (dblArea > m_dblMinimumAreaInSqMiles)
                    {
                        //Cleanup the geometry
                        ipTempGeometry = CleanUpGeometry(ipTempGeometry, ipPCS, ipOriginalSpatialRef);

                        SetZForGeometry(ref ipTempGeometry);
                        obstacleGroupFeature.ObstacleGeometry = ipTempGeometry;
                        ipPolyList.Add(obstacleGroupFeature);
                    }
                    else
                    {
                        //Small groups become point groups, without the windmills that lie in built-up areas
                        if (ipBuiltUpLayerOrFeatureClass != null)
                        {
                            // Only point groups drop windmills inside built-up areas; area groups
                            // keep all their members. If every member is removed, no point group
                            // is written for this polygon.
                            int iCount = ipObstaclesList.RemoveAll(o => ipWindmillsInBuiltupDictionary.ContainsKey(o.OID));
                            if (iCount > 0)
                            {
                                if (ipObstaclesList.Count > 0)
                                {
                                    obstacleGroupFeature = new ObstacleGroupFeature(ipObstaclesList, dblSd);
                                }
                                else
                                {
                                    obstacleGroupFeature = null;
                                }
                            }
                        }
                        if (obstacleGroupFeature != null)
                        {
                            ipPointList.Add(obstacleGroupFeature);
                        }
                    }
                    ipSmoothPoly = ipSmoothPolyCursor.NextFeature();
                }

                try
                {
                    //Release the projection which is not used later
                    if (ipPCS != null && Marshal.IsComObject(ipPCS))
                    {
                        Marshal.ReleaseComObject(ipPCS);
                        ipPCS = null;
                    }
                    // Point groups are written first. Area groups are written only when the point
                    // step returned no error message.
                    sErrorMsg = AggregateObstacleUtilities.GenerateGroupedObstacles(ipPointList, m_ipObstacleGroupFeatureClass, m_ipObstacleAssociationTable, m_ipObstacleGroupFieldIndexDictionary, sMapID_Txt, dblSd, ipToolResultStatisticCollection, true, ipTrackCancel);
                    if (string.IsNullOrEmpty(sErrorMsg))
                    {
                        sErrorMsg = AggregateObstacleUtilities.GenerateGroupedObstacles(ipPolyList, m_ipObstacleGroupPolyFeatureClass, m_ipObstaclePolyAssociationTable, m_ipObstacleGroupPolyFieldIndexDictionary, sMapID_Txt, dblSd, ipToolResultStatisticCollection, true, ipTrackCancel);
                    }
                }
                catch (Exception ex)
                {
                    //Catch unhandled exceptions
                    sErrorMsg = ex.Message;
                    throw;
                }
            }
            catch (Exception ex)
            {
                //Catch unhandled exceptions and log to file
                if (ex.Message != AeronauticalEngine.ChangeoverPointEngineCanceled)
                {
                    ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
                sErrorMsg = ex.Message;
            }
            return sErrorMsg;
        }

        /// <summary>
        /// Method to clean up the generated geometry
        /// </summary>
        /// <param name="ipPolygonGeometry"></param>
        /// <param name="ipPCS"></param>
        /// <param name="ipOriginalSpatialRef"></param>
        /// <returns></returns>
        private static IGeometry CleanUpGeometry(IGeometry ipPolygonGeometry, IProjectedCoordinateSystem3 ipPCS, ISpatialReference ipOriginalSpatialRef)
        {
            IGeometry ipResultGeometry = ipPolygonGeometry;

            int iGeometryCount = (ipResultGeometry as IGeometryCollection).GeometryCount;

            // A single-part polygon is only simplified and densified in place. Multi-part polygons
            // are instead buffered part by part and unioned.
            if (iGeometryCount == 1)
            {
                (ipPolygonGeometry as ITopologicalOperator2).IsKnownSimple = false;
                (ipPolygonGeometry as ITopologicalOperator2).Simplify();
                (ipPolygonGeometry as IPolygon).Densify(200, 0);

                return ipPolygonGeometry;
            }
            else
            { 
                IGeometry ipGeometry = null;
                IFBTopologyOperator ipFB_TopoOperator = new FBTopologyOperatorClass();
                IFBGeometryCollection ipCleanGeometryCollection = new FBGeometryCollectionClass();
                ISpatialReference ipWGSSpatailreference = GeometryUtilities.SpatialReference_GetWGS1984();
                 
                IGeometryCollection ipGeometries = ipPolygonGeometry as IGeometryCollection;

                //Simplify the polygon - have to loop thru this based on thenumber of geometries
                for (int iJ = 0; iJ < ipGeometries.GeometryCount; iJ++)
                {
                    ipGeometry = ipGeometries.get_Geometry(iJ);
                    // Each part is projected before the 25-unit buffer so that the distance is
                    // measured in the projected linear unit rather than in degrees.
                    ipGeometry.Project(ipPCS); //Has to be PCS since we are buffering later

                    // Wrapping each part in its own polygon gives every part a separate buffer
                    // before the final union.
                    IGeometryCollection ipPartCollection = new PolygonClass() as IGeometryCollection;//Each part is added separately to the buffer to ensure the right buffer is used for the respective parts

                    //Add the geometry and associate as part to generate a TIN per POLYGON not TIN of TINS
                    ipPartCollection.AddGeometry(ipGeometry, Type.Missing, Type.Missing);

                    //Buffer and then union
                    ipGeometry = (ipPartCollection as ITopologicalOperator).Buffer(25.0);
                    ipGeometry.SpatialReference = ipPCS;
                    // Each part is returned to the original spatial reference so that all members
                    // of the union share one coordinate system.
                    ipGeometry.Project(ipOriginalSpatialRef);


                    IFBGeometry ipPolygonFB_Geom = new FBGeometryClass();
                    
                    ipPolygonFB_Geom.Shape = ipGeometry;

                    
                    //Add to collection for further union
                    ipCleanGeometryCollection.Add(ipPolygonFB_Geom);
                }

                //You have to project first since the union is caculated based o projected co-ordinates or you end up with sharp corners since you are unioning in flattened state since Aggregate Polygons removes the Z
                //Union N polygons after the geometry buffering (not the bounding area buffer since it may not always conver the edges)
                IFBGeometry ipDissolvePolygonFB_Geom = ipFB_TopoOperator.Union(ipCleanGeometryCollection, false);
                //get back the unioned geometry
                ipResultGeometry = ipDissolvePolygonFB_Geom.ShapeCopy;

                Marshal.ReleaseComObject(ipCleanGeometryCollection);                
                Marshal.ReleaseComObject(ipFB_TopoOperator);

                ipCleanGeometryCollection = null;                
                ipDissolvePolygonFB_Geom = null;                
                ipFB_TopoOperator = null;

                return ipResultGeometry;
            }
        }

        /// <summary>
        /// Functin to add the buffered features from point aggregation to the buffer feature class which is later used for the final group polygon generation.
        /// </summary>
        /// <param name="ipScratchObstacleBufferFeatureClass">Buffer feature class</param>
        /// <param name="ipScratchObstacleFeatureClass">Scratch obstacle feature class</param>
        /// <param name="ipScratchToObstacleDictionary">REferencing scratch ID to obstale ID dictionary</param>
        /// <param name="ipBufferToObstacleDictionary">Buffer to obstacle ID dictionary</param>
        private void CopyFeaturesToBufferFeatureClass(IFeatureClass ipScratchObstacleBufferFeatureClass, IFeatureClass ipScratchObstacleFeatureClass, Dictionary<int, int> ipScratchToObstacleDictionary, Dictionary<int, List<int>> ipBufferToObstacleDictionary)
        {
            EditSessionHelper ipEditHelper = new EditSessionHelper(ipScratchObstacleBufferFeatureClass);
            ipEditHelper.StartEditing(false);

            try
            {
                IFeatureCursor ipCursor = ipScratchObstacleFeatureClass.Search(null, true);
                IFeature ipObstacleFeature = ipCursor.NextFeature();
                int iOrigFID = ipScratchObstacleFeatureClass.FindField("ORIG_FID");//reference to the original feature
                while (ipObstacleFeature != null)
                {
                    IFeature ipNewFeature = ipScratchObstacleBufferFeatureClass.CreateFeature();
                    // The ORIG_FID stored in the scratch obstacle copy is read here. The lookup
                    // throws if that key is missing from the scratch dictionary, which aborts the
                    // edit.
                    int iScratchObsOrigIndex = (int)ipObstacleFeature.get_Value(iOrigFID);
                    ipNewFeature.Shape = ipObstacleFeature.ShapeCopy;
                    ipNewFeature.Store();
                    
                    //Setup the mapping between the original and the new one
                    ipBufferToObstacleDictionary[ipNewFeature.OID] = new List<int>() { ipScratchToObstacleDictionary[iScratchObsOrigIndex] };

                    if (ipNewFeature != null)
                    {
                        Marshal.ReleaseComObject(ipNewFeature);
                        ipNewFeature = null;
                    }
                    ipObstacleFeature = ipCursor.NextFeature();
                }
            }
            catch (Exception)
            {
                ipEditHelper.StopEditing(false);
                throw;
            }
            ipEditHelper.StopEditing(true);
        }


        /// <summary>
        /// Reads the aggregate points result dictionary and returns 
        /// </summary>
        /// <param name="ipAggregatePointsTable"></param>
        /// <param name="ipBufferToObstacleDictionary"></param>
        /// <returns></returns>
        private static Dictionary<int, bool> GetAggregateDictionary(ITable ipAggregatePointsTable, Dictionary<int, List<int>> ipBufferToObstacleDictionary)
        {
            int iOutputIndex = ipAggregatePointsTable.FindField("OUTPUT_FID");
            int iInputIndex = ipAggregatePointsTable.FindField("INPUT_FID");

            Dictionary<int, bool> ipInFIDDictionary = new Dictionary<int, bool>();
            ICursor ipCursor = ipAggregatePointsTable.Search(null, true);
            IRow ipRow = ipCursor.NextRow();
            while (ipRow != null)
            {
                // Rows with a null FID read as -1, and a -1 can still become a dictionary key
                // here.
                int iOutputFID = WorkspaceUtilities.GetValue<int>(ipRow, iOutputIndex, -1);
                int iInputFID = WorkspaceUtilities.GetValue<int>(ipRow, iInputIndex, -1);

                //If the input id isn not there add it to the buffer to obstacle dictionary
                if (!ipBufferToObstacleDictionary.ContainsKey(iOutputFID))
                {
                    ipBufferToObstacleDictionary[iOutputFID] = new List<int>();
                }
                //Add to building the list of associations
                ipBufferToObstacleDictionary[iOutputFID].Add(iInputFID);

                // An input FID that appears in several rows is recorded once.
                ipInFIDDictionary[iInputFID] = true;
                ipRow = ipCursor.NextRow();;
            }
            return ipInFIDDictionary;
        }
        #endregion

        #region Area
        /// <summary>
        /// Method to calculate the area of the polygons to filter and determine the group features
        /// </summary>
        /// <param name="ipPCS"></param>
        /// <param name="dblSqMetersToSqMiles"></param>
        /// <param name="ipPolygonGeometry"></param>
        /// <returns></returns>
        private static double GetAreaInSqMiles(IProjectedCoordinateSystem3 ipPCS, double dblSqMetersToSqMiles, IGeometry ipPolygonGeometry)
        {
            // The area is computed on a projected clone so that the caller's geometry keeps its
            // spatial reference.
            IGeometry ipSmoothPolyGeometry = ((ESRI.ArcGIS.esriSystem.IClone)ipPolygonGeometry).Clone() as IGeometry;
            ipSmoothPolyGeometry.Project(ipPCS);
            //Calculate the area to determine feature rejections
            if (ipSmoothPolyGeometry is IArea)
            {
                //Determine the resuting area
                double dblArea = (ipSmoothPolyGeometry as IArea).Area;
                if (ipSmoothPolyGeometry != null && Marshal.IsComObject(ipSmoothPolyGeometry))
                {
                    Marshal.ReleaseComObject(ipSmoothPolyGeometry);
                    ipSmoothPolyGeometry = null;
                }
                return dblArea * dblSqMetersToSqMiles;
            }

            // A geometry that is not an area counts as zero square miles and so always becomes a
            // point group.
            return 0;
        }
        #endregion

        #region zfns
        /// <summary>
        /// Set the Z awareness of the generated geometry efficiently based on the awareness of the input feature class
        /// </summary>
        /// <param name="ipGeometry"></param>
        private void SetZForGeometry(ref IGeometry ipGeometry)
        {
            // Group geometries must match the Z awareness of the ObstacleGroupArea class. Newly
            // Z-aware shapes get a constant Z of 0, and the Zs are dropped when that class is not
            // Z-aware.
            if (m_blnIsZAware)
            {
                if (!(ipGeometry as IZAware).ZAware)
                {
                    //Set Z awareness for the geometry
                    (ipGeometry as IZAware).ZAware = true;
                    (ipGeometry as IZ).SetConstantZ(0);
                }
            }
            else
            {
                if ((ipGeometry as IZAware).ZAware)
                {
                    //Set Z awareness for the geometry
                    (ipGeometry as IZAware).DropZs();
                    (ipGeometry as IZAware).ZAware = false;
                }
            }
        }
        #endregion
    }
	#endregion
}
