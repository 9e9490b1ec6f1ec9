using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine;

namespace ESRI.Production.Nautical.Commands.SourceDiagramCommads
{
    /// <summary>
    /// Builds the source diagram of a restrictive feature.
    /// </summary>
    [Guid("A5954426-EB77-43EB-895F-0E3E4A100561")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISourceDiagramWorker
    {
        FeatureLayerWrapper RestrictiveFeatureLayerWrapper { get; }
        FeatureLayerWrapper SourceFeatureLayerWrapper { get; }
        IField UnionField { get; }
        IPageLayout PageLayout { get; }
        string SourceDiagramLayerName { get; }
        string SourceDiagramMapName { get; }
        bool TOCItemsWereChanged { get; }
        /// <summary>
        /// Builds the diagram from the layers and union field above. TOCItemsWereChanged is
        /// meaningful only after this call.
        /// </summary>
        void Execute();
    }
}
