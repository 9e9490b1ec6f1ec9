/*
 * Declares a COM interface, reached only through IUnknown, that wraps an engine IRoundedValue: the
 * write-only COMInterface takes the wrapped object, and the read-only members give its value and
 * its integer and fractional parts, each as a number, a units code and a string.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A rounded value as label expressions read it.
    /// </summary>
    [Guid("F69DA1BC-A049-4E74-B83B-51AF3E9A3F16")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRoundedValueWrapper
    {
        ESRI.Production.Engine.IRoundedValue COMInterface { set; }
        int Fractional { get; }
        string FractionalString { get; }
        int FractionalUnits { get; }
        int Integer { get; }
        string IntegerString { get; }
        int IntegerUnits { get; }
        double Value { get; }
        string ValueString { get; }
        void GetDelimitedValueString(string sDelim, out string sDelimValue);
    }
}
