using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Runs the new product wizard on the controller's entry properties, which the caller fills
    /// (entry, library, metadata, scale bands) before and reads back after.
    /// </summary>
    [Guid("A283AFD7-65FD-40F8-A3B5-9024DA2556E8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INewProductWizardController
    {
        INauticalEntryProperties NauticalEntryProperties { get; }
        bool DoModal(AppRef ipApp, int hWnd);
    }
}
