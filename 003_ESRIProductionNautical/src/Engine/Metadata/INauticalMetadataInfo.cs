using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Which version of a product a stored metadata is: edition, update, how it came to be and whether it is published.
    /// </summary>
    [Guid("03020D37-B7D1-4E13-BCB9-DC81A7F35866")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INauticalMetadataInfo
    {
        IPCatProduct Product { get; }
        int Edition { get; }
        int Update { get; }
        pltsNauticalCreationType CreationType { get; }
        int Published { get; }
        void Initialize(IPCatProduct ipProduct, int iEdition, int iUpdate, pltsNauticalCreationType eCreationType, int iPublished);
    }
}
