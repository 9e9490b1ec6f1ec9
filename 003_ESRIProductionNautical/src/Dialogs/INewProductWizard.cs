using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// The new product wizard, started on the entry properties of the product to create.
    /// </summary>
    [Guid("C348B944-3065-4B89-BA89-3480A84DA240")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INewProductWizard
    {
        INauticalEntryProperties NauticalEntryProperties { get; }
        bool Initialize(AppRef ipApp, int hWnd, INauticalEntryProperties ipNauticalEntryProperties);
    }
}
