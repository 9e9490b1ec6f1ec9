using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Rounds values by a rounding rule, for label expressions.
    /// </summary>
    [Guid("11136BAD-EDAB-422C-BB0F-80332013091B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUnitsRounderWrapper
    {
        ESRI.Production.Engine.IUnitsRounder COMInterface { set; }
        IRoundedValueWrapper Round(double dValue);
    }
}
