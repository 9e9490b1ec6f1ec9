using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Engine.Elements;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    /// Element data that can be checked against validation rules.
    /// </summary>
    [ComVisible(false)]
    public interface IAeroElementDataValidation
    {
        IEnumerable<AeroElementDataValidationResult> RunRules(IEnumerable<IAeroElementDataValidationRule> rules);
    }
}
