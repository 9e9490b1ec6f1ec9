using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A feature's relationship id, class name and ObjectID.
    /// </summary>
    [Guid("0EEDA102-0456-49CB-B8AB-80278E2BA4E9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFeatureInfo
    {
        string FeatureId { get; set; }
        string FeatureClassName { get; set; }
        int OID { get; }
    }
}
