using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Desktop
{
    /// <summary>
    /// An aeronautical scale bar layout element: a bar of divisions at the scale of its map frame,
    /// with its position letter at both ends and the place names it runs between.
    /// </summary>
    [ComVisible(true)]
    [Guid("2852F86E-717F-4B08-8779-521D35E5AF9B")]
    public interface IAeroScaleBar
    {
        IAeroScaleBarSettings AeroScaleBarSettings { get; set; }
        double DivisionValue { get; set; }
        string Letter { get; set; }
        string PlacenameA { get; set; }
        string PlacenameB { get; set; }
        bool OrientationTop { get; set; }
    }
}
