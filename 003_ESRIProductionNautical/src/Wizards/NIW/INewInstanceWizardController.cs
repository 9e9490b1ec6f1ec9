using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Runs the new instance wizard for one instance's metadata on the controller's entry
    /// properties.
    /// </summary>
    [Guid("F34FBB6A-9DC8-46F3-A1D3-42CFDC8365DC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INewInstanceWizardController
    {
        INauticalEntryProperties NauticalEntryProperties { get; }
        bool DoModal(AppRef ipApp, int hWnd, INauticalMetadata ipInstanceMetadata);
    }
}
