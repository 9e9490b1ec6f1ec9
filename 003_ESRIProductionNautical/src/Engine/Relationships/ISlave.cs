/*
 * Declares the read-only view of one slave: its identifier, feature, class name and the two names
 * it is shown by, with no slaves of its own.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A slave feature of a master.
    /// </summary>
    [Guid("BC71C105-0A56-4B85-A212-C8AD9FFEA9EE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISlave
    {
        string NOID { get; }
        IFeature Feature { get; }
        string FeatureClassName { get; }
        string DisplayName { get; }
        string SecondaryName { get; }
    }
}
