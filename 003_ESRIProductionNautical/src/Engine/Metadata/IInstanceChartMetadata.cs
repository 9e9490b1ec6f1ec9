using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The chart elements of an instance (chart panel).
    /// </summary>
    [Guid("1D255490-4005-46F9-A969-9EDEC330F679")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IInstanceChartMetadata
    {
        IMetadataItem PanelTitle { get; }
        IMetadataItem PanelScale { get; }
    }
}
