using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// An AOI feature chosen for an instance, and whether its data is used (coverage) or not.
    /// </summary>
    [Guid("0F603E6A-C0DE-43E7-BEA2-8611093A60E4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INauticalAOI
    {
        IFeature Feature { get; set; }
        bool UseData { get; set; }
        string PCatInstanceID { get; set; }
    }
}
