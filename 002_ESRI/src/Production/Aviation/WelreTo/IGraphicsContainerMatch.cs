/*
 * COM interface pairing a string key with an IElement. Initialize takes both, and GetElement and
 * GetKey expose them.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aviation.WelreTo
{
  [Guid("7a8a8b69-cb18-4411-b189-8ac04297a304")]
  [ComVisible(true)]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  public interface IGraphicsContainerMatch
  {
    void Initialize(string key, IElement element);
    IElement GetElement();
    string GetKey();
  }
}
