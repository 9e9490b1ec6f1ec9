/*
 * Gives read-only access to the elements that every product version carries: its ID, its edition
 * and update numbers, its creation type, whether it is published, and the NOCN to NOMR elements.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The elements every product version has.
    /// </summary>
    [Guid("7A5C17E3-F95D-4815-8620-DAC425BFE67A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProductCommonMetadata
    {
        IMetadataItem ProductID { get; }
        IMetadataItem EDTN { get; }
        IMetadataItem UPDN { get; }
        IMetadataItem CreationType { get; }
        IMetadataItem Published { get; }
        IMetadataItem NOCN { get; }
        IMetadataItem NOED { get; }
        IMetadataItem NOGR { get; }
        IMetadataItem NOIN { get; }
        IMetadataItem NOLR { get; }
        IMetadataItem NOMR { get; }
    }
}
