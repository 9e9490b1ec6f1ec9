using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Commands
{
    /// <summary>
    /// The divide channel settings the user chose.
    /// </summary>
    [Guid("9D5071DE-EB70-44FB-9690-FB6A5D4BF16D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDivideChannelSettingsDialog
    {
        /// <summary>
        /// The settings are plain ints. What each DivideMethod value means is decided by the
        /// implementing dialog.
        /// </summary>
        int NumDivisions { get; }
        int SearchPixels { get; }
        int DivideMethod { get; }
        int Resolution { get; }
        int MaxDivisions { get; }
        void Show();
        void Hide();
    }
}
