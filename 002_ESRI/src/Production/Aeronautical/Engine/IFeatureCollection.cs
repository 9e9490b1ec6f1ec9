/*
 * Declares a COM-visible, position-indexed list of the source features behind one multi-feature.
 * Integer positions drive get, set, move, swap and remove. The temp-value methods let a caller
 * lift one position's values into a List<TempValue> and write them back at another position.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aviation.WelreTo.MultiFeatures;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// The ordered source features that one multi-feature groups, with the values copied into the
    /// multi-feature's position fields.
    /// </summary>
    [ComVisible(true)]
    [Guid("49AFB735-DC62-460A-A001-0843B90E3D1B")]
    public interface IFeatureCollection
    {
        int Count { get; }
        IFeature MultiFeature { get; set; }
        IMultiFeatureClassAdapter MultiFeatureClassAdapter { get; set; }
        IMultiFields MultiFields { get; }
        /// <summary>
        /// lIndex defaults to -1 when the caller gives no position.
        /// </summary>
        bool Add(IFeature pFeature, int lIndex = -1);
        void Clear();
        void Delete();
        IFeature GetFeature(int lFeaturePos);
        int GetFeaturePosition(IFeature pFeature);
        void Remove(int lFeaturePosition);
        void Move(int lFromIndex, int lToIndex);
        void SetFeature(int lFeaturePos, IFeature pFeature);
        void Swap(int lFeaturePos1, int lFeaturePos2);
        bool CopyFeatureToPosition(int lFeaturePosition, IFeature pFeature);
        List<TempValue> GetTempForFeatureAtPosition(int lFeaturePosition);
        List<TempValue> GetTempForFeature(IFeature pFeature);
        /// <summary>
        /// Takes the same List&lt;TempValue&gt; that GetTempForFeatureAtPosition or
        /// GetTempForFeature returns, so values can be moved between positions through a temporary
        /// copy.
        /// </summary>
        bool CopyToPositionFromTemp(int lFeaturePosition, List<TempValue> pTempFeature);
        bool ClearFeatureAtPosition(int lFeaturePosition);
        object get_Value(int lFeaturePos, string sFieldName);
    }
}
