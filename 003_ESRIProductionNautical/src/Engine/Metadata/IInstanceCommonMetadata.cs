/*
 * Gives read-only access to the elements that every instance's metadata carries: its ID and the
 * DUNI, HUNI and PUNI elements.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The elements every instance has.
    /// </summary>
    [Guid("C72EA70A-F51D-4466-8DC0-AE67354FA81C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IInstanceCommonMetadata
    {
        /// <summary>
        /// NauticalMetadataClass matches instances by this value, as invariant text, when it stores
        /// or deletes them.
        /// </summary>
        IMetadataItem InstanceID { get; }
        IMetadataItem DUNI { get; }
        IMetadataItem HUNI { get; }
        IMetadataItem PUNI { get; }
    }
}
