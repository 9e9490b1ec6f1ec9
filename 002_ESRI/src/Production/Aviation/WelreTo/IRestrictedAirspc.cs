/*
 * COM-visible IUnknown interface with a single read-write string property, SourceClassName.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo
{
  [Guid("76D46565-7BFC-4F5F-809D-A27614FCB2DE")]
  [ComVisible(true)]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  public interface IRestrictedAirspc
  {
    string SourceClassName { get;  set; }
  }
}
