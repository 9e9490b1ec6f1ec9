/*
 * Declares the COM-visible view of one multi-feature as a position-indexed list of the source
 * features it groups. The view is linked back to its class adapter and to its field-name mapping.
 */
using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Adapts one multi-feature: the source features it groups, by position.
    /// </summary>
    [ComVisible(true)]
    [Guid("1FE7F93E-97A2-4B0E-BC83-B0B7C6DC63DB")]
    public interface IMultiFeatureAdapter
    {
        int Count { get; }
        IFeature MultiFeature { get; set; }
        IMultiFeatureClassAdapter MultiFeatureClassAdapter { get; set; }
        IMultiFields MultiFields { get; }
        bool Add(IFeature pFeature);
        void Clear();
        void Delete();
        IFeature GetFeature(int lFeaturePos);
        int GetFeaturePosition(IFeature pFeature);
        void Remove(int lFeaturePosition);
        void Update();
        /// <summary>
        /// Reads a value by source-feature position and field name, the same pair that
        /// IMultiFields.GetFieldName takes.
        /// </summary>
        object get_Value(int lFeaturePos, string sFieldName);
    }
}
