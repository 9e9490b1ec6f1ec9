/*
 * COM interface holding grid settings for a map: row and column counts, with start-position and
 * location strings for each. It also holds a source class name, a field name and a read-only
 * GroupElement.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aviation.WelreTo
{
  [Guid("58373A3C-1192-46A6-99DC-BFA1E28D3A46")]
  [ComVisible(true)]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  public interface IReportPointIndexGrid
  {
    IMap Map { get; set; }
    int RowNum { get; set; }
    string RowStartPos { get; set; }
    string RowLocation { get; set; }
    int ColNum { get; set; }
    string ColStartPos { get; set; }
    string ColLocation { get; set; }
    string SourceClassName { get; set; }
    string FieldName { get; set; }
    IGroupElement GroupElement { get; }
  }
}
