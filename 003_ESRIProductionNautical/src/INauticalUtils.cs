/*
 * Declares a COM interface, reached only through IUnknown, that groups the nautical product's
 * workspace and application helpers: a versioning check on a workspace and feature dataset, an
 * S-57 export table update, posting, a historical marker on a workspace, and building a set of
 * extraction queries from a product library, series and bounds.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Posting, versioning and extraction-query helpers of the nautical product.
    /// </summary>
    [Guid("105D5DA5-CA82-4C8C-965A-638EB77F0F75")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INauticalUtils
    {
        void CheckSetRegisteredAsVersioned(IWorkspace ipWorkspace, IFeatureDataset ipFeatureDataset);
        bool S57UpdateExportTable(IApplication ipApp);
        void PostData(IApplication ipApp);
        bool SetHistoricalMarker(IWorkspace pWorkspace);
        ISet CreateExtractionQueries(IProductLibrary ipProductLibrary, IPCatSeries ipPCatSeries, pltsSolution eProductType, string sInstanceID, int iLowerBound, int iUpperBound, ISet ipMCSCLSet, IBandCollection ipBandCollection);
    }
}
