/*
 * COM interface with three read-write settings: SourceClassName, FieldName and an IMap.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aviation.WelreTo
{
  [Guid("A1C4B5A1-A19C-47E7-A3B2-E3140570D0BD")]
  [ComVisible(true)]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  public interface IReportPointIndexTbl
  {
    string SourceClassName { get; set; }
    string FieldName { get; set; }
    IMap Map { get; set; }
  }
}
