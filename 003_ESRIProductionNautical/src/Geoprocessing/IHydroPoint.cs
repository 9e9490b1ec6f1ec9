using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Geoprocessing
{
    /// <summary>
    /// A sounding as the thinner sees it: position, depth, its grid bin and how often it was hit.
    /// </summary>
    [Guid("4B8A037B-B238-46DF-AA73-A0F0C2FFAD66")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHydroPoint
    {
        double OID { get; set; }
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
        double hit { get; set; }
        int xbin { get; set; }
        int ybin { get; set; }
        bool OverLapRectangle(IHydroPoint ipPoint, double dWidth, double dHeight);
        bool OverLapCircle(IHydroPoint ipPoint, double dRadius);
    }
}
