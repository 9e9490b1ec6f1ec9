using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The custom field populator that records the units (depth, height, position) in which new features' values are entered.
    /// </summary>
    [Guid("71ADC52D-AD22-4051-A34C-3A2219B5FB85")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUnitConversionCustObj : IPopulateCustomFields
    {
        pltsNauticalUnits DUNI { get; set; }
        pltsNauticalUnits HUNI { get; set; }
        pltsNauticalUnits PUNI { get; set; }
        void Initialize(IProductConfiguration ipProductConfiguration);
        IProductLibrary GetCKB();
        void ValidateUnitSettings();
    }
}
