using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// Builds the where clause that picks the source features an annotation class labels: the map id
    /// condition (when a map id value is given and the class has a map id field), the annotation
    /// class's own where clause, and any extra condition, joined with AND.
    /// </summary>
    internal static class GetCartoFeaturesWithinAnnoClassWhereClause
    {
        /// <summary>Map id field names looked for on the source class, in order.</summary>
        internal static readonly string[] MapIdFieldNames = { "MAPID_TXT", "MAPID" };

        public static string GetMapIdAndAnnoClassFilter(IFeatureClass ipFeatureClass, string strMapIdValue, IAnnotationSublayer ipAnnotationSubLayer, string strExtraClause)
        {
            List<string> parts = new List<string>();

            if (!string.IsNullOrEmpty(strMapIdValue) && ipFeatureClass != null)
            {
                foreach (string name in MapIdFieldNames)
                {
                    if (ipFeatureClass.FindField(name) >= 0)
                    {
                        parts.Add(name + " = '" + strMapIdValue.Replace("'", "''") + "'");
                        break;
                    }
                }
            }

            if (ipAnnotationSubLayer != null)
            {
                IAnnotateLayerProperties ipProperties = new ComAnnotationUtilitiesClass().GetAnnotateLayerPropertiesForSublayer(ipAnnotationSubLayer);
                if (ipProperties != null && !string.IsNullOrEmpty(ipProperties.WhereClause))
                {
                    parts.Add(ipProperties.WhereClause);
                }
            }

            if (!string.IsNullOrEmpty(strExtraClause))
            {
                parts.Add(strExtraClause);
            }

            if (parts.Count == 0) return "";
            if (parts.Count == 1) return parts[0];
            return "(" + string.Join(") AND (", parts) + ")";
        }
    }
}
