/*
 * Groups tall obstacle points into obstacle clusters. Initialize resolves the obstacle, group,
 * group-area and association tables from a workspace, caches their field indices and the obstacle
 * unit-to-meter factor, and must run before AggregateObstacles. AggregateObstacles loads
 * qualifying obstacles into a dictionary keyed by OID and drops low obstacles lying on built-up
 * areas. It then builds a geodesic near table of obstacle pairs within the search radius in a
 * scratch file geodatabase. Obstacles inside group-area polygons labelled with the map ID are
 * clustered per polygon first and removed from the shared dictionary, and the rest are clustered
 * afterwards, each cluster headed by the tallest obstacle not yet claimed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using ESRI.ArcGIS.AnalysisTools;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.VFR;

namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
	/// <summary>
	/// COM-visible implementation of IAggregateObstacles; its tables and index dictionaries are set
	/// only by Initialize, so AggregateObstacles depends on that call having succeeded on the same
	/// instance.
	/// </summary>
	[ComVisible(true)]
	[Guid("135CA384-3067-4032-8A95-E13DA340029A")]
	public class AggregateObstacleEngine : IAggregateObstacles
	{
		private IFeatureClass m_ipObstacleFeatureClass = null;
		private IFeatureClass m_ipObstacleGroupFeatureClass = null; 
		/// <summary>
		/// Area polygons whose LABEL_TXT matches the map ID; obstacles inside them are clustered
		/// per polygon. This class is not among the tables passed to CheckTables.
		/// </summary>
		private IFeatureClass m_ipObstacleGroupPolyFeatureClass = null;
		private ITable m_ipObstacleAssociationTable = null;

		/// <summary>
		/// Field name to index maps built once in Initialize and passed to the DOF and
		/// ObstacleGroupFeature constructors, so fields are not looked up by name for every
		/// feature.
		/// </summary>
		private Dictionary<string, int> m_ipObstacleFieldIndexDictionary = null;
		private Dictionary<string, int> m_ipObstacleGroupFieldIndexDictionary = null;
		private Dictionary<string, int> m_ipObstacleGroupPolyFieldIndexDictionary = null;

		/// <summary>
		/// Factor from obstacle feature class units to meters; a radius in meters is divided by it
		/// to get feature class units, so with the 1.0 default a 1 NM radius becomes 1852.
		/// </summary>
		private double m_dblMetersMultiplier = 1.0;
		/// <summary>
		/// Linear unit string for the GenerateNearTable search_radius; formatting 2 into it gives
		/// "2 NauticalMiles".
		/// </summary>
		private string m_sAggregationTolerance = "{0} NauticalMiles";


		#region IAggregateObstacles Members

		/// <summary>
		/// Returns an empty string on success, otherwise the CheckTables message or the caught
		/// exception's message; fields assigned before a failure keep their values.
		/// </summary>
		public string Initialize(IWorkspace ipWorkspace)
		{
			string sReturnMessage = String.Empty;
			try
			{
				IAeroQualifiedName ipAeroQualifiedName = new AeroQualifiedName(ipWorkspace, false);
				sReturnMessage = WorkspaceUtilities.CheckTables(ipAeroQualifiedName, 
					new List<string>() {"Obstacle", "ObstacleGroup", "ObstacleAssociation"});
				if (!String.IsNullOrEmpty(sReturnMessage)) return sReturnMessage;

				m_ipObstacleFeatureClass = ipAeroQualifiedName.GetFeatureClass("Obstacle");
				m_ipObstacleGroupFeatureClass = ipAeroQualifiedName.GetFeatureClass("ObstacleGroup");
				m_ipObstacleAssociationTable = ipAeroQualifiedName.GetTable("ObstacleAssociation");
				
				m_ipObstacleGroupPolyFeatureClass = ipAeroQualifiedName.GetFeatureClass("ObstacleGroupArea");

				//Get Field indicies once for faster processing
				m_ipObstacleFieldIndexDictionary = AggregateObstacleUtilities.GetObstacleFieldIndices(m_ipObstacleFeatureClass);
				m_ipObstacleGroupFieldIndexDictionary = AggregateObstacleUtilities.GetObstacleGroupFieldIndices(m_ipObstacleGroupFeatureClass);
				// The area class is indexed with the same group field routine as ObstacleGroup, so
				// the same field names are looked up in both.
				m_ipObstacleGroupPolyFieldIndexDictionary = AggregateObstacleUtilities.GetObstacleGroupFieldIndices(m_ipObstacleGroupPolyFeatureClass);
				ISpatialReference ipSpatialRef = VFRUtilities.GetSpatialReference(m_ipObstacleFeatureClass);
				// Taken from the obstacle class because the proximity distances computed during
				// grouping are in that class's units.
				m_dblMetersMultiplier = GeometryUtilities.SpatialReference_CalculateToMetersMultiplier(ipSpatialRef);
			}
			catch (Exception Ex)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, Ex);
				sReturnMessage = Ex.Message;
			}
			return sReturnMessage;
		}

		/// <summary>
		/// Returns an empty string or an error message instead of throwing. The stages run in a
		/// fixed order: load, built-up exclusion, near table, per-area grouping, remaining
		/// grouping, write. The per-area stage must come first because it removes every obstacle it
		/// touches from ipObstacleDictionary.
		/// </summary>
		public string AggregateObstacles(IGeometry ipAOIGeometry, Object ipBuiltUpLayerOrFeatureClass, 
			Double dSearchRadius, esriUnits eSearchUnits, 
			Double dblMinimumArea, esriUnits eAreaUnits,
			String sMapID_Txt,
			IToolResultStatisticCollection ipToolResultStatisticCollection,
			ITrackCancel ipTrackCancel)
		{
			string sReturnMessage = String.Empty;
			try
			{
				VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_GetttingObstacleFeatures);
				double dblSearchRadius = System.Convert.ToDouble(dSearchRadius);
				double dblSearchRadiusInNauticalMiles = SystemUtilities.Units_ConvertUnits(dblSearchRadius, eSearchUnits, esriUnits.esriNauticalMiles);
				// The radius is kept in two forms: nautical miles for the geoprocessing
				// search_radius and the writer, feature class units for proximity checks. For 1 NM
				// with a meters-based reference this gives 1 and 1852.
				double dblSearchRadiusInFeatureClassUnits = SystemUtilities.Units_ConvertUnits(dblSearchRadius, eSearchUnits, esriUnits.esriMeters) / m_dblMetersMultiplier;

				IQueryFilter ipQueryFilter = new QueryFilterClass();
				// Height 201 or more, the listed types excluded, and rows not marked D. The same
				// filter is repeated in the layer definitions and the area query, since near-table
				// IDs and spatial hits are matched against the dictionary built here.
				ipQueryFilter.WhereClause = String.Format("{0} >= {1} AND {2} AND {3}", 
					"HEIGHT_VAL", 201, 
					"DESCRTYPE_TXT NOT IN( 'CATENARY' , 'WINDMILL', 'TRAMWAY', 'PIPELINE PIPE' )",
					" ACTION_CODE <> 'D'");

				//Get all obstacles
				Dictionary<int, DOF> ipObstacleDictionary = new Dictionary<int, DOF>();

				IFeatureCursor ipObstacleFeatureCursor = m_ipObstacleFeatureClass.Search(ipQueryFilter, true);
				IFeature ipObstacleFeature = ipObstacleFeatureCursor.NextFeature();
				while (ipObstacleFeature != null)
				{
					VFRUtilities.CheckContinue(ipTrackCancel);

					DOF oObstacle = new DOF(ipObstacleFeature, m_ipObstacleFieldIndexDictionary, false);
					// Keyed by OID so near-table IN_FID and NEAR_FID values and spatial query hits
					// can be matched directly.
					ipObstacleDictionary.Add(oObstacle.OID, oObstacle);

					ipObstacleFeature = ipObstacleFeatureCursor.NextFeature();
				}
				VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_ExcludingBuiltUpAreaFeatures);

				List<ObstacleGroupFeature> ipGroupedObstaclesToStore = new List<ObstacleGroupFeature>();

				IScratchWorkspaceFactory2 ipScratchWorkspaceFactory = new FileGDBScratchWorkspaceFactoryClass();
				// A new scratch file geodatabase receives the near tables, which are then opened
				// from it by name.
				IWorkspace ipScratchWorkspace = ipScratchWorkspaceFactory.CreateNewScratchWorkspace();

				//Remove the builtup
				if (ipBuiltUpLayerOrFeatureClass != null)
				{
					string sObstacleLayer = ("Obstacle_Builtup");
					MakeFeatureLayer ipObstaclesLayerMakerBuiltUp = new MakeFeatureLayer(m_ipObstacleFeatureClass, sObstacleLayer);
					// Only obstacles from 201 up to below 300 are tested against built-up areas,
					// so taller obstacles are never removed by this step.
					ipObstaclesLayerMakerBuiltUp.where_clause = String.Format("{0} >= {1} AND {0} < {2} AND {3} AND {4}",
						"HEIGHT_VAL", 201, 300,
						"DESCRTYPE_TXT NOT IN( 'CATENARY' , 'WINDMILL', 'TRAMWAY', 'PIPELINE PIPE' )",
						" ACTION_CODE <> 'D'");
					VFRUtilities.RunGP(ipObstaclesLayerMakerBuiltUp, null, false);

					object oBuiltUp = ipBuiltUpLayerOrFeatureClass;
					string sBuiltupExcludeLayer = "Obstacle_excl";
					MakeFeatureLayer ipBuiltupsLayerMaker = new MakeFeatureLayer(oBuiltUp, sBuiltupExcludeLayer);
					VFRUtilities.RunGP(ipBuiltupsLayerMaker, null, false);
					GenerateNearTable ipBuiltUpPointsProximity = new GenerateNearTable(ipObstaclesLayerMakerBuiltUp.out_layer, ipBuiltupsLayerMaker.out_layer,
						System.IO.Path.Combine(ipScratchWorkspace.PathName, "BuiltUppoint_Distance"));
					// A 0.001 NM radius with closest set to ALL lists each low obstacle touching
					// or nearly touching any built-up feature, possibly in several rows.
					ipBuiltUpPointsProximity.search_radius = String.Format(m_sAggregationTolerance, 0.001);
					ipBuiltUpPointsProximity.closest = "ALL";
					ipBuiltUpPointsProximity.method = "GEODESIC";
					VFRUtilities.RunGP(ipBuiltUpPointsProximity, null, false);
					ITable ipTable = ((IFeatureWorkspace)ipScratchWorkspace).OpenTable("BuiltUppoint_Distance");
					int idxBuiltUpIN_FID = ipTable.FindField("IN_FID");
					ICursor ipCursor = ipTable.Search(null, true);
					IRow ipRow = ipCursor.NextRow();
					while (ipRow != null)
					{
						// IN_FID is the obstacle OID; a null reads as -1 and is skipped, and
						// repeated IDs are harmless because Remove on an absent key only returns
						// false.
						int nObstacleID = WorkspaceUtilities.GetValue<int>(ipRow, idxBuiltUpIN_FID, -1);
						if (nObstacleID >= 0)
						{
							ipObstacleDictionary.Remove(nObstacleID);
						}
						ipRow = ipCursor.NextRow();
					}
				}

				VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_Aggregatingfeatures);
				string sObstacleLayerAll = "Obstacle_All";
				MakeFeatureLayer ipObstaclesLayerMaker = new MakeFeatureLayer(m_ipObstacleFeatureClass, sObstacleLayerAll);
				// This self near table covers all qualifying obstacles, including those just
				// removed as built-up; their rows drop out later because grouping only follows
				// NearIDs present in the dictionary being grouped.
				ipObstaclesLayerMaker.where_clause = String.Format("{0} >= {1} AND {2} AND {3}",
				"HEIGHT_VAL", 201, 
						"DESCRTYPE_TXT NOT IN( 'CATENARY' , 'WINDMILL', 'TRAMWAY', 'PIPELINE PIPE' )",
						" ACTION_CODE <> 'D'");
				VFRUtilities.RunGP(ipObstaclesLayerMaker, null, false);
				object oObstacleLayer = sObstacleLayerAll;
				GenerateNearTable ipPointsProximity = new GenerateNearTable(oObstacleLayer, oObstacleLayer,
					System.IO.Path.Combine(ipScratchWorkspace.PathName, "point_Distance"));
				ipPointsProximity.search_radius = String.Format(m_sAggregationTolerance, dblSearchRadiusInNauticalMiles);
				ipPointsProximity.closest = "ALL";
				ipPointsProximity.method = "GEODESIC";
				VFRUtilities.RunGP(ipPointsProximity, null, false);

				ITable ipPointToPointTable = ((IFeatureWorkspace)ipScratchWorkspace).OpenTable("point_Distance");

				int idxIN_NEAR_DIST = ipPointToPointTable.FindField("NEAR_DIST");
				int idxIN_FID = ipPointToPointTable.FindField("IN_FID");
				int idxNEAR_FID = ipPointToPointTable.FindField("NEAR_FID");

				Dictionary<int, List<ObstacleDistance>> ipObstacleDistanceDictionary = new Dictionary<int, List<ObstacleDistance>>();

				ICursor ipPointToPointCuror = ipPointToPointTable.Search(null, true);
				IRow ipPointToPointRow = ipPointToPointCuror.NextRow();
				while (ipPointToPointRow != null)
				{
					// Rows are bucketed by IN_FID, so each list holds every obstacle within the
					// radius of that obstacle together with its distance.
					ObstacleDistance ipObstacleDistance = new ObstacleDistance(ipPointToPointRow, idxIN_FID, idxNEAR_FID, idxIN_NEAR_DIST, -1);
					if (!ipObstacleDistanceDictionary.ContainsKey(ipObstacleDistance.FromID))
					{
						ipObstacleDistanceDictionary[ipObstacleDistance.FromID] = new List<ObstacleDistance>();
					}
					ipObstacleDistanceDictionary[ipObstacleDistance.FromID].Add(ipObstacleDistance);

					ipPointToPointRow = ipPointToPointCuror.NextRow();
				}

				VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_AggregatingInWindfarm);
				// Returns the number of labelled area polygons, which is passed to the writer
				// along with the groups.
				int nCount = ProcessWindmillFarmObstacles(ipTrackCancel, dblSearchRadius, dblSearchRadiusInNauticalMiles, dblSearchRadiusInFeatureClassUnits, sMapID_Txt, ipObstacleDistanceDictionary, ipObstacleDictionary,
					ipGroupedObstaclesToStore);

				VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.VFRObstacleGroup_GeneratingGroups);
				// Groups the obstacles the area stage did not remove, appending to the same output
				// list.
				GenerateObstaclesForList(ipTrackCancel, dblSearchRadius, dblSearchRadiusInNauticalMiles, dblSearchRadiusInFeatureClassUnits,ipObstacleDistanceDictionary, ipObstacleDictionary, ipGroupedObstaclesToStore);
				sReturnMessage = AggregateObstacleUtilities.GenerateGroupedObstacles(ipGroupedObstaclesToStore, m_ipObstacleGroupFeatureClass, m_ipObstacleAssociationTable,
					m_ipObstacleGroupFieldIndexDictionary, sMapID_Txt, dblSearchRadiusInNauticalMiles, ipToolResultStatisticCollection, false, ipTrackCancel, nCount);
			}
			catch (Exception Ex)
			{
				// An exception carrying the cancel text is returned as the message without being
				// sent to the handler.
				if(Ex.Message != AeronauticalEngine.ChangeoverPointEngineCanceled)
					ExceptionHandler.HandleException(this.GetType().Namespace, Ex);
				sReturnMessage = Ex.Message;
			}
			return sReturnMessage;
		}

		/// <summary>
		/// For each area polygon labelled with the map ID, takes the qualifying obstacles that
		/// intersect it, removes them from the shared dictionary, and groups the ones higher than
		/// the polygon's Elev1 value among themselves. Returns the polygon count.
		/// </summary>
		private int ProcessWindmillFarmObstacles(ITrackCancel ipTrackCancel, Double dblSearchRadius, Double dblSearchRadiusInNauticalMiles, Double dblSearchRadiusInFeatureClassUnits, String sMapID_Txt,
			Dictionary<int, List<ObstacleDistance>> ipObstacleDistanceDictionary, Dictionary<int, DOF> ipObstacleDictionary,
			List<ObstacleGroupFeature> ipGroupedObstaclesToStore)
		{
			int nCount = 0;
			IQueryFilter ipQueryFilter = new QueryFilterClass();
			// Quotes in the map ID are doubled for the SQL literal; a null ID formats as an empty
			// literal.
			ipQueryFilter.WhereClause = String.Format("{0} = '{1}'",
				"LABEL_TXT", sMapID_Txt == null ? null : sMapID_Txt.Replace("'", "''"));

			IFeatureCursor ipFeatureCursor = m_ipObstacleGroupPolyFeatureClass.Search(ipQueryFilter, true);
			IFeature ipFeature = ipFeatureCursor.NextFeature();
			while (ipFeature != null)
			{
				// Counted before any obstacle is examined, so polygons with no qualifying
				// obstacles still count.
				nCount++;
				VFRUtilities.CheckContinue(ipTrackCancel);

				ISpatialFilter ipSpatialFilter = new SpatialFilterClass();
				ipSpatialFilter.Geometry = ipFeature.ShapeCopy;
				ipSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
				ipSpatialFilter.WhereClause = String.Format("{0} >= {1} AND {2} AND {3}",
					"HEIGHT_VAL", 201,
					"DESCRTYPE_TXT NOT IN( 'CATENARY' , 'WINDMILL', 'TRAMWAY', 'PIPELINE PIPE' )",
					" ACTION_CODE <> 'D'");

				IFeatureCursor ipObstacleFeatureCursor = m_ipObstacleFeatureClass.Search(ipSpatialFilter, true);
				IFeature ipObstacleFeature = ipObstacleFeatureCursor.NextFeature();

				ObstacleGroupFeature ipPolyObstacleGroupFeature = new ObstacleGroupFeature(ipFeature, m_ipObstacleGroupPolyFieldIndexDictionary);

				Dictionary<int, DOF> ipObstacleListDictionary = new Dictionary<int, DOF>();
				while (ipObstacleFeature != null)
				{
					// Only obstacles still in the shared dictionary are used, so an obstacle under
					// overlapping polygons goes to whichever polygon is returned first, and
					// built-up removals stay out.
					if (ipObstacleDictionary.ContainsKey(ipObstacleFeature.OID))
					{
						DOF ipObstacle = ipObstacleDictionary[ipObstacleFeature.OID];
						// Obstacles at or below Elev1 are dropped outright by the Remove below,
						// while higher ones are grouped: with Elev1 800, an obstacle at 850 is
						// kept and one at 800 is discarded.
						if (ipObstacle.Elev_Val > ipPolyObstacleGroupFeature.Elev1_Val)
						{
							ipObstacleListDictionary[ipObstacle.OID] = ipObstacle;
						}
						ipObstacleDictionary.Remove(ipObstacleFeature.OID);
					}
					ipObstacleFeature = ipObstacleFeatureCursor.NextFeature();
				}

				// Each polygon's obstacles are grouped only among themselves, never with obstacles
				// outside it.
				if (ipObstacleListDictionary != null && ipObstacleListDictionary.Count > 0)
				{
					GenerateObstaclesForList(ipTrackCancel, dblSearchRadius, dblSearchRadiusInNauticalMiles, dblSearchRadiusInFeatureClassUnits,
						ipObstacleDistanceDictionary, ipObstacleListDictionary, ipGroupedObstaclesToStore);
				}

				ipFeature = ipFeatureCursor.NextFeature();
			}
			return nCount;
		}


		/// <summary>
		/// Greedy clustering on raw geometry: the tallest obstacle not yet claimed becomes a head
		/// and claims every unclaimed obstacle within the radius; then each claimed obstacle is
		/// attached to its nearest head. With A taller than B taller than C, B near both A and C
		/// but A not near C, A claims B, C becomes a head, and B joins whichever of A or C is
		/// closer.
		/// </summary>
		private void GenerateObstaclesForList(ITrackCancel ipTrackCancel, Double dblSearchRadius, Double dblSearchRadiusInNauticalMiles, Double dblSearchRadiusInFeatureClassUnits, List<DOF> ipListAllObstacles, List<ObstacleGroupFeature> ipGroupedObstaclesToStore)
		{
				ipListAllObstacles = ipListAllObstacles.OrderByDescending(o => o.Height_Val).ToList();
				List<int> ipListProcessedObstaclesOID = new List<int>();

				List<DOF> ipListAllObstacles2 = new List<DOF>();

				Dictionary<int, List<DOF>> ipNearObstacleMap = new Dictionary<int, List<DOF>>();


				foreach (DOF oObstacle in ipListAllObstacles)
				{//grab distance from other obstacles
					VFRUtilities.CheckContinue(ipTrackCancel);
					if (ipListProcessedObstaclesOID.Contains(oObstacle.OID)) continue;
					IProximityOperator ipProximityOperatorFromCenterPoint = (IProximityOperator)oObstacle.Geometry;
					// Distances come from IProximityOperator in feature class units and are
					// compared with the converted radius.
					List<DOF> ipListNearObstacles = (from o in ipListAllObstacles
													 where (o.OID != oObstacle.OID && !ipListProcessedObstaclesOID.Contains(o.OID)
													 && ipProximityOperatorFromCenterPoint.ReturnDistance(o.Geometry) <= dblSearchRadiusInFeatureClassUnits)
													 select o).ToList();
					ipListNearObstacles.Add(oObstacle);
					ipListAllObstacles2.Add(oObstacle);
					ipNearObstacleMap.Add(oObstacle.OID, new List<DOF>() { oObstacle });
					// The head and everything it claimed are marked together, so a later head is
					// never within the radius of an earlier one.
					ipListProcessedObstaclesOID.AddRange(
						(from o in ipListNearObstacles
						 select o.OID).ToList());
				}


				// Visits heads and claimed obstacles alike and looks only among heads for the
				// closest one within the radius.
				foreach (int oObstacleOID in ipListProcessedObstaclesOID)
				{
					VFRUtilities.CheckContinue(ipTrackCancel);
					DOF oObstacle = ipListAllObstacles.Where(o => o.OID == oObstacleOID).FirstOrDefault();
					if (oObstacle != null)
					{
						IProximityOperator ipProximityOperatorFromCenterPoint = (IProximityOperator)oObstacle.Geometry;

						List<DOF> ipListNextLevelObstacles = (from o in ipListAllObstacles2
															  where (ipProximityOperatorFromCenterPoint.ReturnDistance(o.Geometry) <= dblSearchRadiusInFeatureClassUnits)
															  select o).ToList();
						DOF oParentObstacle = null;
						if (ipListNextLevelObstacles.Count > 1)
						{
							// Heads are sorted by height and the test below uses a strict
							// less-than, so on equal distances the taller head wins.
							ipListNextLevelObstacles = ipListNextLevelObstacles.OrderByDescending(o => o.Height_Val).ToList();
							//Assign the obstacle to the group obstacle closest to it
							Double dblMinimumDistance = 99999;
							foreach (DOF oNextLevelObstacle in ipListNextLevelObstacles)
							{
								Double dblCurrentDistance = ipProximityOperatorFromCenterPoint.ReturnDistance(oNextLevelObstacle.Geometry);

								if (dblCurrentDistance < dblMinimumDistance || oParentObstacle == null)
								{
									//update the distance to check against if this pair gets closer
									oParentObstacle = oNextLevelObstacle;
									dblMinimumDistance = dblCurrentDistance;
								}
							}
						}
						else
						{
							oParentObstacle = ipListNextLevelObstacles[0];
						}

						ipNearObstacleMap[oParentObstacle.OID].Add(oObstacle);
					}
				}

				foreach (int oGroupedObstacle in ipNearObstacleMap.Keys)
				{
					ipGroupedObstaclesToStore.Add(new ObstacleGroupFeature(ipNearObstacleMap[oGroupedObstacle], dblSearchRadius));
				}
		}


		private void GenerateObstaclesForList(ITrackCancel ipTrackCancel, Double dblSearchRadius, Double dblSearchRadiusInNauticalMiles, Double dblSearchRadiusInFeatureClassUnits,
			Dictionary<int, List<ObstacleDistance>> ipObstacleDistanceDictionary, Dictionary<int, DOF> ipAllObstaclesDictionary, 
			List<ObstacleGroupFeature> ipGroupedObstaclesToStore)
		{
			// Rebuilt in descending height order so the first loop meets taller obstacles first
			// and they become heads.
			ipAllObstaclesDictionary = ipAllObstaclesDictionary.OrderByDescending(o => o.Value.Height_Val).ToDictionary(o => o.Key, x => x.Value);
			List<int> ipListProcessedObstaclesOID = new List<int>();

			Dictionary<int, List<ObstacleDistance>> ipNearObstacleDistanceMap = new Dictionary<int,List<ObstacleDistance>>();

			List<ObstacleDistance> ipListHeighestObstaclesDistances = new List<ObstacleDistance>();

			Dictionary<int, List<DOF>> ipNearObstacleMap = new Dictionary<int, List<DOF>>();

			foreach (int oObstacleOID in ipAllObstaclesDictionary.Keys)
			{//grab distance from other obstacles
				VFRUtilities.CheckContinue(ipTrackCancel);
				if (ipListProcessedObstaclesOID.Contains(oObstacleOID)) continue;

				// Near-table rows starting at this obstacle; one with no rows still becomes a
				// single-member group.
				List<ObstacleDistance> ipListAllNearObstacles = ipObstacleDistanceDictionary.ContainsKey(oObstacleOID) ? ipObstacleDistanceDictionary[oObstacleOID] :
					new List<ObstacleDistance>();
				if (ipListAllNearObstacles.Count > 0)
				{
					foreach (ObstacleDistance oNearDOF in ipListAllNearObstacles)
					{
						// NearIDs outside the set being grouped, such as built-up removals,
						// obstacles taken by an area, or ones outside this polygon, are ignored.
						if (ipAllObstaclesDictionary.ContainsKey(oNearDOF.NearID))
						{
							if (!ipNearObstacleDistanceMap.ContainsKey(oNearDOF.NearID))
							{
								ipNearObstacleDistanceMap[oNearDOF.NearID] = new List<ObstacleDistance>();
							}
							// A neighbour collects one distance entry per head that reaches it, so
							// the second loop can choose the closest head.
							ipNearObstacleDistanceMap[oNearDOF.NearID].Add(oNearDOF);
							if (!ipListProcessedObstaclesOID.Contains(oNearDOF.NearID))
								ipListProcessedObstaclesOID.Add(oNearDOF.NearID);

							ipListHeighestObstaclesDistances.Add(oNearDOF);
						}
					}
				}
				ipNearObstacleMap.Add(oObstacleOID, new List<DOF>{ipAllObstaclesDictionary[oObstacleOID]});
			}

			// Every distance entry has a head as FromID, and each head got a map entry in the
			// first loop. For example, if head A reaches B at 40 and head C reaches B at 20, B is
			// added to C's group.
			foreach (int oObstacleOID in ipListProcessedObstaclesOID)
			{
				VFRUtilities.CheckContinue(ipTrackCancel);

				DOF oObstacle = ipAllObstaclesDictionary.ContainsKey(oObstacleOID) ? ipAllObstaclesDictionary[oObstacleOID] : null;
				if (oObstacle != null)
				{
					double dblMinumumDistanceToHighest = 99999;
					ObstacleDistance oMinumumDistanceToHighest = null;
					if (ipNearObstacleDistanceMap.ContainsKey(oObstacleOID))
					{
						List<ObstacleDistance> ipListNearObstaclesDistances = ipNearObstacleDistanceMap[oObstacleOID];
						foreach (ObstacleDistance oObstacleDistance in ipListNearObstaclesDistances)
						{
							// The null check makes the first entry win regardless of the 99999
							// start value; later entries replace it only when strictly closer.
							if(oObstacleDistance.Distance < dblMinumumDistanceToHighest || oMinumumDistanceToHighest == null)
							{
								oMinumumDistanceToHighest = oObstacleDistance;
								dblMinumumDistanceToHighest = oObstacleDistance.Distance;
							}
						}
					}

					if (oMinumumDistanceToHighest != null)
					{
						ipNearObstacleMap[oMinumumDistanceToHighest.FromID].Add(oObstacle);
					}
				}
			}

			// One ObstacleGroupFeature per head, built from the head and its attached obstacles
			// using the radius as given by the caller.
			foreach (int oGroupedObstacle in ipNearObstacleMap.Keys)
			{
				ipGroupedObstaclesToStore.Add(new ObstacleGroupFeature(ipNearObstacleMap[oGroupedObstacle], dblSearchRadius));
			}
		}
		#endregion
	}
}
