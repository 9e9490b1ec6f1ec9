using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The masters (with their slaves) and the collections found by the relationship manager.
    /// </summary>
    [Guid("D4E18167-DD6E-4C6E-A30F-A6955A125871")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRelationshipSet
    {
        IEnumMaster EnumMaster { get; }
        IEnumCollection EnumCollection { get; }
    }
}
