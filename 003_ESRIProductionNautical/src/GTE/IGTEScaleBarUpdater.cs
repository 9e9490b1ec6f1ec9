using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical.GTE
{
    /// <summary>
    /// The settings a graphic-table scale bar is kept up to date with.
    /// </summary>
    [Guid("EAC49B95-248D-4991-A3EE-DB3F1914336F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGTEScaleBarUpdater
    {
        IGraphicTableRef GraphicTableRef { get; }
        GTEScaleBarSettings GteScaleBarSettings { get; }
        GTEScaleBarStyleSettings GteScaleBarStyleSettings { get; }
    }
}
