using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Engine.Elements;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    /// A rule element data must meet (fields present, relationships present).
    /// </summary>
    [ComVisible(false)]
    public interface IAeroElementDataValidationRule
    {
        AeroElementDataValidationResult IsValid(AeroElementData oData);
    }
}
