/*
 * Declares the COM interface for writing an S-57 exchange file of one product from a geodatabase
 * workspace, using product and instance metadata.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Writes an S-57 exchange file of a product from its production database.
    /// </summary>
    [Guid("635E5D87-275D-46E7-9C9C-7CEF7845BF44")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INewExporter
    {
        /// <summary>
        /// Besides the output folder, an implementation receives coverage and no-coverage
        /// geometries, an extraction query, and status, cancel and debugger objects.
        /// </summary>
        void Export(string sBaseDataSetName, IWorkspace ipWorkspace, IProductS57Metadata ipProductMetadata, IInstanceS57Metadata ipInstanceMetadata,
            int iCreationType, string sOutputFolder, IGeometry ipCoverage, IGeometry ipNoCoverage, string sExtractionQuery,
            IStatusDialog ipStatusDialog, ITrackCancel ipTrackCancel, ITraceDebugger ipDebugger);
    }
}
