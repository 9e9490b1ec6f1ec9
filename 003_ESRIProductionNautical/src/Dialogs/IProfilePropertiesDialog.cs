using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// The producing agency and FIDS the user chose.
    /// </summary>
    [Guid("26681E68-2B07-4042-9FAC-B404978AAC39")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProfilePropertiesDialog
    {
        string Agency { get; }
        string FIDS { get; }
        void Initialize(string sAgency, string sFIDS);
    }
}
