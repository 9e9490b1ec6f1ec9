using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical
{
    public static partial class RelationManagerUtility
    {
        /// <summary>
        /// The feature class's name without its database and owner, e.g. "BuoyP" for
        /// "nautical.sde.BuoyP".
        /// </summary>
        public static string FeatureClass_GetUnqualifiedDatasetName(IFeatureClass pFeatureClass)
        {
            return Dataset_GetUnqualifiedDatasetName(pFeatureClass as IDataset);
        }
    }
}
