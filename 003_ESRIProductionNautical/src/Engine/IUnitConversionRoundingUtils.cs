using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Facts about nautical units that unit conversion and rounding rest on.
    /// </summary>
    [Guid("534D1C66-9811-4BE2-93C0-AEA1A40DF235")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUnitConversionRoundingUtils
    {
        bool IsTwoPartUnit(pltsNauticalUnits eUnits);
    }
}
