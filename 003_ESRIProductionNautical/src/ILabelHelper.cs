using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Gives label expressions the unit converter and rounders of the nautical edit extension.
    /// </summary>
    [Guid("E9E15FEE-0534-459E-943E-02A8E311B885")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ILabelHelper
    {
        IUnitsRounderWrapper GetUnitsRounder(int iRoundingRule);
        IUnitsConverterWrapper GetUnitsConverter();
    }
}
