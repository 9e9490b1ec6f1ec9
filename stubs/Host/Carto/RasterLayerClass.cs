// Stand-in for the host's RasterLayer coclass (carto): a layer on a raster, made from the raster's file (an ESRI ASCII
// grid, read by the raster stand-in); nothing is drawn.
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("19400E53-DFE0-47B1-AFFC-DFFCD5A4E887")]
    public class RasterLayerClass : IRasterLayer
    {
        public IRaster Raster { get; private set; }

        public void CreateFromFilePath(string FilePath)
        {
            Raster = RasterClass.FromAsciiGrid(FilePath);
        }
    }
}
