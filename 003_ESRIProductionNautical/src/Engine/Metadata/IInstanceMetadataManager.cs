/*
 * Manages the instance metadata nested inside a product's metadata. It lists the instances, adds
 * an instance or replaces the one with the same InstanceID, and removes instances by ID.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The instances' metadata within a product's metadata.
    /// </summary>
    [Guid("344719CA-C363-40D1-805B-9922E4DCB36D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IInstanceMetadataManager
    {
        INauticalMetadataCollection GetAllInstanceMetadata();
        void SetMetadata(INauticalMetadata ipInstanceMetadata);
        void DeleteMetadataByID(string sInstanceID);
    }
}
