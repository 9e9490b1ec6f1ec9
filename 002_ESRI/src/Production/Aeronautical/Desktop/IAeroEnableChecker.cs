using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Desktop
{
    /// <summary>
    /// The enable conditions of an aeronautical command.
    /// </summary>
    [ComVisible(true)]
    [Guid("EA8A277A-ACC1-4237-AE25-8245DDA2D771")]
    public interface IAeroEnableChecker
    {
        bool DisableIfDataView { get; set; }
        bool DisableIfEditSessionInProgress { get; set; }
        bool DisableIfEditSessionNotInProgress { get; set; }
        bool EnableIfAeroPDModelZalteLio { get; set; }
        bool EnableIfAeroPDModelAny { get; set; }
        bool CheckEnableConditions();
    }
}
