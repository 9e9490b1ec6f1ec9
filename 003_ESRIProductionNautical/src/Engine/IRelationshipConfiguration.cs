using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The fields by which the relationship manager names features.
    /// </summary>
    [Guid("5F1A3660-4BEA-4DD0-AF08-B01A776CCF2A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRelationshipConfiguration
    {
        string PrimaryDisplayField { get; }
        string SecondaryDisplayField { get; }
        int SecondaryFieldLength { get; }
    }
}
