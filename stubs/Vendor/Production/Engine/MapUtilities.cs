// Stand-in for the vendor framework's MapUtilities: the bounds of a text element on a display, and the feature layer
// of a map that shows a feature class, with its definition query.
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public static class MapUtilities
    {
        /// <summary>The box the text element takes on the display.</summary>
        public static IEnvelope GetTextBounds(ITextElement ipTextElement, IDisplay ipDisplay)
        {
            IEnvelope ipEnvelope = new EnvelopeClass();
            ipTextElement.QueryBounds(ipDisplay, ipEnvelope);
            return ipEnvelope;
        }

        /// <summary>The feature layer of the map (groups searched) that shows the feature class, preferring one not yet in
        /// oUsedLayers; bDuplicate tells that every such layer was already used. The layer's definition query is its
        /// where clause and description, and bQuery tells whether it has one.</summary>
        public static void GetFeatureLayerAndDefinition(IMap ipMap, IFeatureClass ipFeatureClass, IList<IFeatureLayer> oUsedLayers,
            out IFeatureLayer ipFeatureLayer, out bool bDuplicate, out string sWhereClause, out string sWhereClauseDescription, out bool bQuery)
        {
            ipFeatureLayer = null;
            bDuplicate = false;
            foreach (ILayer ipLayer in CartoUtilities.Map_GetLayers(ipMap, true))
            {
                IFeatureLayer ipCandidate = ipLayer as IFeatureLayer;
                if (ipCandidate == null || ipCandidate.FeatureClass == null || !IsSameClass(ipCandidate.FeatureClass, ipFeatureClass))
                    continue;
                if (!oUsedLayers.Contains(ipCandidate))
                {
                    ipFeatureLayer = ipCandidate;
                    bDuplicate = false;
                    break;
                }
                if (ipFeatureLayer == null)
                {
                    ipFeatureLayer = ipCandidate;
                    bDuplicate = true;
                }
            }
            IFeatureLayerDefinition ipDefinition = ipFeatureLayer as IFeatureLayerDefinition;
            sWhereClause = ipDefinition == null || ipDefinition.DefinitionExpression == null ? "" : ipDefinition.DefinitionExpression;
            sWhereClauseDescription = sWhereClause;
            bQuery = sWhereClause.Length > 0;
        }

        private static bool IsSameClass(IFeatureClass ipClass1, IFeatureClass ipClass2)
        {
            if (ipClass1 == ipClass2)
                return true;
            IDataset ipDataset1 = (IDataset)ipClass1;
            IDataset ipDataset2 = (IDataset)ipClass2;
            return string.Equals(ipDataset1.Name, ipDataset2.Name, System.StringComparison.OrdinalIgnoreCase)
                && ipDataset1.Workspace == ipDataset2.Workspace;
        }
    }
}
