/*
 * COM interface for an enumerable collection of IGraphicsContainerMatch items. Add appends an
 * item, and Count is a method, not a property.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo
{
  [Guid("038dbe21-4d4a-4d25-9295-4be5a91f5e71")]
  [ComVisible(true)]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  public interface IGraphicsContainerMatchEnum : System.Collections.IEnumerable
  {
    void Add(IGraphicsContainerMatch graphicsContainerMatch);
    int Count();
  }
}
