/*
 * Declares the COM-visible adapter that pairs a multi-feature class with its source feature class.
 * Create builds a multi-feature adapter from one source feature for a chart instance.
 * GetMultiFeature wraps an existing multi-feature.
 */
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Adapts a feature class whose features group several source features (a multi-feature class).
    /// </summary>
    [ComVisible(true)]
    [Guid("E69B6BC9-92E4-407B-ADF6-A621F239E171")]
    public interface IMultiFeatureClassAdapter
    {
        IFeatureClass MultiFeatureClass { get; set; }
        int MultiFeatureCapacity { get; }
        IMultiFields MultiFields { get; }
        IFeatureClass SourceFeatureClass { get; set; }
        IMultiFeatureAdapter Create(IFeature pSourceFeature, IPCatInstance pPCatInstance);
        IMultiFeatureAdapter GetMultiFeature(IFeature pMultiFeature);
        /// <summary>
        /// IMultiFCQuery declares this same signature.
        /// </summary>
        void CombineElegibleMultiFeatures(ISelectionSet pMultiFeatures, IPCatInstance pPCatInstance, ITrackCancel pTrackCancel);
        /// <summary>
        /// Checks a candidate source feature against one existing multi-feature adapter.
        /// </summary>
        bool CanFeatureBeInMultiFeature(IFeature pFeature, IMultiFeatureAdapter pMultiFeature);
    }
}
