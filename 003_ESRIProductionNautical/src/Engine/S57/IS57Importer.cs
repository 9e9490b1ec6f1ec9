using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Reads an S-57 cell (with its update files when asked) and writes its features into the
    /// feature classes of a feature dataset.
    /// </summary>
    [Guid("B81B76B4-E064-4CD8-A742-51C4D280C81E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IS57Importer
    {
        int hWnd { get; set; }
        IS57File S57File { get; set; }
        bool LoggedErrorsOrWarnings { get; }
        void LoadS57File(string sFilePath, bool bIncludeERs, object vTraceDebugger, ITrackCancel ipTrackCancel);
        void AddERsToS57File(string sFilePath, IS57File ipS57File, object vTraceDebugger, ITrackCancel ipTrackCancel);
        void WriteS57ToDatabase(IFeatureDataset ipFeatureDataset, IFieldToConversionMappingCollection ipFieldToConversionMappingCollection, object vTraceDebugger, ITrackCancel ipTrackCancel);
    }
}
