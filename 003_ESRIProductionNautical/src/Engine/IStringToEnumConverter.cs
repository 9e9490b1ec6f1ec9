using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Reads nautical units from their display names and S-57 unit codes, and solutions from their names.
    /// </summary>
    [Guid("1C477B80-821F-42ED-8C00-28B6205D4228")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStringToEnumConverter
    {
        pltsNauticalUnits StringToNauticalUnits(string sUnits);
        pltsNauticalUnits DuniStringToNauticalUnits(string sCode);
        pltsNauticalUnits HuniStringToNauticalUnits(string sCode);
        pltsNauticalUnits PuniStringToNauticalUnits(string sCode);
        pltsSolution StringToSolution(string sSolution);
    }
}
