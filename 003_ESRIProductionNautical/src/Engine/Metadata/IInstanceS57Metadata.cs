using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The S-57 elements of an instance (cell).
    /// </summary>
    [Guid("2EA37780-0A06-4548-A96C-FEE1AB47A477")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IInstanceS57Metadata
    {
        IMetadataItem DSNM { get; }
        IMetadataItem CSCL { get; }
    }
}
