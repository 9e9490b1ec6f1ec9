/*
 * Declares a COM-visible contract for an S-57 import dialog that takes a dataset name and engine
 * configuration collections, can be shown, and exposes the selected cells, files, field mappings,
 * tracing and log file name.
 */
namespace ESRI.Production.Nautical.Dialogs
{
  using System;
  using System.Runtime.InteropServices;
  using ESRI.ArcGIS.esriSystem;

  /// <summary>
  /// COM clients bind by this fixed GUID and by vtable order, so reordering members breaks them.
  /// </summary>
  [Guid("C4A08DAD-0570-4463-B635-503A7C1A9C7C")]
  [ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IS57ImportUI
  {
    /// <summary>
    /// Because pTrackCancel is passed by ref, an implementation can replace the caller's reference.
    /// </summary>
    void Initialize(string strGeoDatasetName, ESRI.Production.Engine.IProductConfiguration pProductConfiguration, ESRI.Production.Engine.IUnitConversionsCollection pUnitConversionsCollection, ESRI.Production.Engine.IRoundingRulesCollection pRoundingRulesCollection, ref ESRI.ArcGIS.esriSystem.ITrackCancel pTrackCancel);
    string[] GetInputS57Cells { get; }
    bool IncludeERs { get; }

    void ShowDialog();
    bool ProceedToImport { get; }
    ESRI.Production.Nautical.IS57File[] S57Files { get; }
    ESRI.Production.Engine.IFieldToConversionMappingCollection FieldToConversionMappingCollection { get; }
    ESRI.Production.Engine.ITraceDebugger TraceDebugger { get; }
    string LogFilename { get; }
  }
}
