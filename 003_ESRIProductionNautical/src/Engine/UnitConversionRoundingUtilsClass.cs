using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Unit facts for conversion and rounding: fathoms and feet is the one unit whose values have
    /// two parts.
    /// </summary>
    [ComVisible(true), Guid("03C9FD75-A6FE-44D7-854C-C88872AF030D"), ClassInterface(ClassInterfaceType.None)]
    public class UnitConversionRoundingUtilsClass : IUnitConversionRoundingUtils
    {
        public bool IsTwoPartUnit(pltsNauticalUnits eUnits)
        {
            return eUnits == pltsNauticalUnits.pltsFathoms;
        }
    }
}
