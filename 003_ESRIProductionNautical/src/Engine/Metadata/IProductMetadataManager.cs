/*
 * Stores and retrieves the metadata of each version of a product. A version is identified by
 * edition and update, and it also records a creation type and a published state. Callers can list
 * the versions, fetch the last published or the latest one, and write a version, either replacing
 * an existing one or not. They can also derive new metadata from existing metadata and delete the
 * latest version.
 */
using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Keeps the metadata of every version of the products in the Product Library.
    /// </summary>
    [Guid("D9468AB6-2E48-4714-AFC4-5EBC866818D7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProductMetadataManager
    {
        void Initialize();
        INauticalMetadataInfoCollection GetAllVersions(IPCatProduct ipProduct);
        INauticalMetadata GetLastPublished(IPCatProduct ipProduct);
        INauticalMetadata GetLatestVersion(IPCatProduct ipProduct);
        INauticalMetadata GetMetadataByInfo(INauticalMetadataInfo ipInfo);
        void SetMetadata(IPCatProduct ipProduct, int iEdition, int iUpdate, bool bReplace, pltsNauticalCreationType eCreationType, INauticalMetadata ipMetadata);
        INauticalMetadata CreateMetadataFromExisting(INauticalMetadata ipMetadata, pltsNauticalCreationType eCreationType);
        void DeleteLatestVersion(IPCatProduct ipProduct);
    }
}
