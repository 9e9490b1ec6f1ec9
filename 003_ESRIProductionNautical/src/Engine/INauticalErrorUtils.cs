using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Recognises the nautical engine's error codes (HRESULTs) and says what they mean.
    /// </summary>
    [Guid("46829EDF-F880-44F4-A90B-437518C95E68")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INauticalErrorUtils
    {
        bool IsNauticalError(int hResult);
        string GetNauticalErrorMessage(int hResult);
        bool ErrorRequiresProperties(int hResult);
    }
}
