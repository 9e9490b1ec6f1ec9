/*
 * Gives read-only access to the S-57 elements of a product version. EDTN, UPDN and the NO elements
 * also appear in IProductCommonMetadata, and NauticalMetadataClass serves both interfaces from the
 * same stored element. A value changes only when the item is passed to SetItem.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The S-57 elements of a product version (data set identification and exchange).
    /// </summary>
    [Guid("C68168C5-CC06-4FDE-9CE3-03F092C9BFD3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProductS57Metadata
    {
        IMetadataItem DSNM { get; }
        IMetadataItem EDTN { get; }
        IMetadataItem UPDN { get; }
        IMetadataItem UADT { get; }
        IMetadataItem ISDT { get; }
        IMetadataItem INTU { get; }
        IMetadataItem AGEN { get; }
        IMetadataItem PRSP { get; }
        IMetadataItem PROF { get; }
        IMetadataItem EXPP { get; }
        IMetadataItem NOCN { get; }
        IMetadataItem NOED { get; }
        IMetadataItem NOGR { get; }
        IMetadataItem NOIN { get; }
        IMetadataItem NOLR { get; }
        IMetadataItem NOMR { get; }
    }
}
