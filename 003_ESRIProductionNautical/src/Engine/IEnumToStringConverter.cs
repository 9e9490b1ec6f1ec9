using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Names nautical units and solutions for display and for the product configuration.
    /// </summary>
    [Guid("938E0EA8-1A32-4949-91E7-DD0F5F7D5726")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumToStringConverter
    {
        string NauticalUnitsToString(pltsNauticalUnits eUnits);
        string SolutionToString(pltsSolution eSolution);
    }
}
