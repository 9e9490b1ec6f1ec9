/*
 * Collects the tables PBBData needs from every map named PLANVIEW, in any case. It matches
 * standalone tables by unqualified dataset name and then the map's feature layers by unqualified
 * feature-class name, and wraps each match in a TableWrapper. Layers whose wrapper is built with a
 * definition expression must have one, or the wrapper throws. If no ADHPSURFACEPOINT layer was
 * found, that table is opened directly from the production database workspace. The nine wrappers
 * are then passed to the PBBData constructor, which does all the reading.
 */
using System;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aviation.WelreTo.DTPE;


namespace PBB.Engine
{
	public class PBBDataFactory
	{
		/// <summary>
		/// Assigned to a UID and passed to get_Layers, so only layers matching that identifier are
		/// enumerated.
		/// </summary>
		private const string m_c_geoFeatureLayerGuid = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";

		public static PBBData GetData(IMaps maps)
		{
			IPLTSUtils pltsUtils = new PLTSUtilsClass();

			TableWrapper terminalProcedureTable = null;
			TableWrapper minimaApproachTable = null;
			TableWrapper adhpThresholdCartoTable = null;
			TableWrapper notesCartoTable = null;
			TableWrapper adhpThresholdTable = null;
			TableWrapper adhpSurfaceAreaTable = null;
			TableWrapper adhpSurfacePointTable = null;
			TableWrapper notesTable = null;
			TableWrapper adhp = null;



			// When several maps match, a table found in a later map replaces the one from an
			// earlier map.
			for (int i = 0; i < maps.Count; i++)
			{
				IMap map = maps[i];

				if (map.Name.ToUpper() != "PLANVIEW")
					continue;

				IStandaloneTableCollection stc = map as IStandaloneTableCollection;
				for (int t = 0; t < stc.StandaloneTableCount; t++)
				{
					IStandaloneTable standaloneTable = stc.get_StandaloneTable(t);
					if (standaloneTable.Table == null)
						continue;
					IDataset dataset = standaloneTable.Table as IDataset;
					IDatasetName datasetName = dataset.FullName as IDatasetName;
					string sName = pltsUtils.DatasetName_GetUnqualifiedName(datasetName);
					// The definition expression is read for every table but is used only for
					// TERMINALPROCEDURE.
					string sDefQuery = ((ITableDefinition)standaloneTable).DefinitionExpression;

					switch (sName.ToUpper())
					{
						case "MINIMAAPPROACH":
							minimaApproachTable = new TableWrapper(sName, standaloneTable.Table);
							break;
						case "TERMINALPROCEDURE":
							// TERMINALPROCEDURE is wrapped with its definition expression, so an
							// empty one throws InvalidPBBMapDocumentException; MINIMAAPPROACH is
							// wrapped without one.
							terminalProcedureTable = new TableWrapper(sName, standaloneTable.Table, sDefQuery);
							break;
						default:
							break;
					}
				}

				UID uid = new UIDClass();
				uid.Value = m_c_geoFeatureLayerGuid;
				// The second argument asks for a recursive search, so layers nested in group
				// layers are included.
				IEnumLayer layers = map.get_Layers(uid, true);
				ILayer layer = layers.Next();
				while (layer != null)
				{
					IFeatureLayer fLayer = layer as IFeatureLayer;
					if (fLayer != null && fLayer.FeatureClass != null)
					{
						IDataset dataset = fLayer.FeatureClass as IDataset;
						IDatasetName datasetName = dataset.FullName as IDatasetName;
						string name = pltsUtils.DatasetName_GetUnqualifiedName(datasetName);
						string defQuery = ((ITableDefinition)fLayer).DefinitionExpression;

						// NOTES_C, ADHPTHRESHOLD_C and ADHP keep their layer definition
						// expressions, and their later QueryFirst and Query calls rely on them.
						// The other layers are wrapped without one and are queried only by
						// explicit GFID clauses.
						switch (name.ToUpper())
						{
							case "NOTES":
								notesTable = new TableWrapper(name, fLayer.FeatureClass as ITable);
								break;
							case "NOTES_C":
								notesCartoTable = new TableWrapper(name, fLayer.FeatureClass as ITable, defQuery);
								break;
							case "ADHPTHRESHOLD_C":
								adhpThresholdCartoTable = new TableWrapper(name, fLayer.FeatureClass as ITable, defQuery);
								break;
							case "ADHPTHRESHOLD":
								adhpThresholdTable = new TableWrapper(name, fLayer.FeatureClass as ITable);
								break;
							case "ADHPSURFACEAREA":
								adhpSurfaceAreaTable = new TableWrapper(name, fLayer.FeatureClass as ITable);
								break;
							case "ADHPSURFACEPOINT":
								adhpSurfacePointTable = new TableWrapper(name, fLayer.FeatureClass as ITable);
								break;
							case "ADHP":
								adhp = new TableWrapper(name, fLayer.FeatureClass as ITable, defQuery);
								break;
							default:
								break;
						}
					}
					layer = layers.Next();
				}
			}
			// The fallback table has no definition expression, which suffices because PBBData
			// queries it only by GFID.
			if (adhpSurfacePointTable == null)
			{
				if (AeroReferenceUtilities.ProductionDatabase == null)
				{
					throw new NullReferenceException(DTPEResources.NoPDSet);
				}
				IFeatureWorkspace featureWorkspace = AeroReferenceUtilities.ProductionDatabase.Workspace as IFeatureWorkspace;
				if (featureWorkspace == null)
				{
					throw new NullReferenceException(DTPEResources.NullPDWorkspace);
				}

				ITable adhpSurfacePointAdminTable = (featureWorkspace.OpenFeatureClass("ADHPSURFACEPOINT")) as ITable;

				if (adhpSurfacePointAdminTable == null)
				{
					throw new NullReferenceException(string.Format(DTPEResources.DataFactoryMissingPDTable, "ADHPSURFACEPOINT"));
				}

				adhpSurfacePointTable = new TableWrapper("ADHPSURFACEPOINT", adhpSurfacePointAdminTable);
			}

			// A table that was not found stays null here.
			return new PBBData(terminalProcedureTable,
				minimaApproachTable, notesCartoTable, notesTable, adhpThresholdCartoTable, adhpThresholdTable,
				adhpSurfaceAreaTable, adhpSurfacePointTable,adhp);
		}
	}
}
