/*
 * COM interface for element filters: Initialize takes a key string, Accept returns a bool for each
 * IElement, and GetKey returns a key string.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aviation.WelreTo
{
  [Guid("d2df58d5-080b-45cb-b225-916e0fc8a995")]
  [ComVisible(true)]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  public interface IElementFilter
  {
    void Initialize(string key);
    bool Accept(IElement element);
    string GetKey();
  }
}
