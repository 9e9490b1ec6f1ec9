/*
 * Declares a COM interface, reached only through IUnknown, over an engine IUnitsConverter set
 * through the write-only COMInterface; Default is also write-only, and ConvertSpecial takes a
 * conversion id where Convert takes none.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Converts values between units, for label expressions.
    /// </summary>
    [Guid("E7EEA034-2CD7-43B0-B4CB-28211F1C9545")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUnitsConverterWrapper
    {
        ESRI.Production.Engine.IUnitsConverter COMInterface { set; }
        int Default { set; }
        double Convert(double dValue);
        double ConvertSpecial(int lConversionID, double dValue);
    }
}
