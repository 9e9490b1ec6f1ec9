/*
 * Declares indexed access to a list of collections plus Add to append one; EnumCollectionClass
 * implements it.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A list of collections.
    /// </summary>
    [Guid("CBB5FDAB-93D4-45ED-8BF5-35E4AC7F58F0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumCollection
    {
        int Count { get; }
        ICollection get_Collection(int lIndex);
        void Add(ICollection ipCollection);
    }
}
