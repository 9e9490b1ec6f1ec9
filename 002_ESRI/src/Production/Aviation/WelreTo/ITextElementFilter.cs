/*
 * COM interface whose one method, SetRegex, takes a string; it does not derive from
 * IElementFilter.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aviation.WelreTo
{
  [Guid("af35885a-7baf-41ab-94c4-65a84891d383")]
  [ComVisible(true)]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  public interface ITextElementFilter
  {
    void SetRegex(string regex);
  }
}
