/*
 * Declares COM-visible queries that return multi-features as selection sets. A query can relate
 * them to one source feature or to a set of them, and can limit the result to one chart through an
 * IPCatInstance.
 */
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Queries the multi-features of a multi-feature class.
    /// </summary>
    [ComVisible(true)]
    [Guid("A4DF5E76-D257-42F1-A7CF-E09D178AB214")]
    public interface IMultiFCQuery
    {
        ISelectionSet GetMultiFeaturesRelatedTo(IFeature pSourceFeature);
        ISelectionSet GetMultiFeaturesInChartRelatedToSet(ISelectionSet pSourceFeatureSet, IPCatInstance pPCatInstance);
        ISelectionSet GetMultiFeaturesInChartRelatedTo(IFeature pSourceFeature, IPCatInstance pPCatInstance);
        ISelectionSet GetEmptyMultiFeatures(IPCatInstance pPCatInstance);
        /// <summary>
        /// Takes an ITrackCancel for progress and cancellation, and returns nothing, so its effect
        /// shows only in the data.
        /// </summary>
        void CombineElegibleMultiFeatures(ISelectionSet pMultiFeatures, IPCatInstance pPCatInstance, ITrackCancel pTrackCancel);
    }
}
