using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The kind of collection the user chose.
    /// </summary>
    [Guid("A88B1D73-695F-409D-9B61-90CDB50A9CBF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICollectionTypeDialog
    {
        pltsCollectionType CollectionType { get; }
    }
}
