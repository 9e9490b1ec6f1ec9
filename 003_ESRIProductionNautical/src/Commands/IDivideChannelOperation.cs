using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Nautical.Commands
{
    /// <summary>
    /// Divides a channel polygon: corner points are placed on the map, then the channel is built and split.
    /// </summary>
    [Guid("1323B18B-2BE2-432A-988A-F8B594E9007D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDivideChannelOperation
    {
        void Initalize(IMap map);
        IMap Map { get; set; }
        void ClearLabels();
        string CreateChannelFeature();
        string Execute(int iNumDivisions, int iResolution, int iDivideMethod);
        void PlaceCornerPoint(IPoint ipPoint, bool bAnchor, int iSearchPixels);
        int NumPointsPlaced { get; }
    }
}
