using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The units in which the values of new features are entered: metres until set otherwise.
    /// </summary>
    [ComVisible(true), Guid("C68BDFDD-5706-4AAF-9958-B485C8169862"), ClassInterface(ClassInterfaceType.None)]
    public class UnitConversionCustObjClass : IUnitConversionCustObj, IPopulateCustomFields
    {
        public UnitConversionCustObjClass()
        {
            DUNI = pltsNauticalUnits.pltsMetres;
            HUNI = pltsNauticalUnits.pltsMetres;
            PUNI = pltsNauticalUnits.pltsL_Metres;
        }

        public pltsNauticalUnits DUNI { get; set; }
        public pltsNauticalUnits HUNI { get; set; }
        public pltsNauticalUnits PUNI { get; set; }
    }
}
