/*
 * COM interface for searching a graphics container: call Initialize with the container, add
 * IElementFilter objects, then call Search to get the matches as an IGraphicsContainerMatchEnum.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aviation.WelreTo
{
  [Guid("079b3b80-1eec-4c30-b18c-36df1433650e")]
  [ComVisible(true)]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  public interface IGraphicsContainerSearch
  {
    void Initialize(IGraphicsContainer graphicsContainer);
    void AddFilter(IElementFilter filter);
    IGraphicsContainerMatchEnum Search();
  }
}
