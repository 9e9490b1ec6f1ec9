using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The chart elements of a product version.
    /// </summary>
    [Guid("7E58629E-9FD0-4E08-B299-20B65355CAC3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProductChartMetadata
    {
        IMetadataItem ChartTitle { get; }
        IMetadataItem EditionDate { get; }
    }
}
