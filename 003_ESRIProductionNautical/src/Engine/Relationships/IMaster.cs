/*
 * Declares the read-only view of a master: its identifier, its feature, its class name, the two
 * names it is shown by, and a Reset/Next enumerator over its slaves.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A master feature and its slaves.
    /// </summary>
    [Guid("86937883-19FB-4E6C-B478-2EC80C0C2348")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMaster
    {
        string NOID { get; }
        IFeature Feature { get; }
        string FeatureClassName { get; }
        string DisplayName { get; }
        string SecondaryName { get; }
        IEnumSlave EnumSlave { get; }
    }
}
