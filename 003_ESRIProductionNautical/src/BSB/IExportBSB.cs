using System.Runtime.InteropServices;
using ESRI.Production.Nautical.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The BSB chart export: an export whose file carries the product's nautical metadata.
    /// </summary>
    [Guid("5d2b7f3e-6a41-4c8e-9a0b-2f61c4d8e917")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IExportBSB
    {
        INauticalMetadata NauticalMetadata { get; set; }
    }
}
