/*
 * COM-visible IUnknown interface with two read-write properties: CurrentTransSpecWorkspace, an
 * IWorkspace, and the HotKeysEnabled flag.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aviation.WelreTo
{
  /// <summary>
  /// Shared settings for the BELVEDOR tools.
  /// </summary>
  [Guid("C2F9431C-5042-4A50-A7C7-B47446437F9F")]
  [ComVisible(true)]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  public interface IAviationBELVEDORProperties
  {
    IWorkspace CurrentTransSpecWorkspace { get; set;}
    bool HotKeysEnabled { get; set; }
  }
}
