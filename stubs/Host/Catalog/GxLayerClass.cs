// Stand-in for the host's GxLayer coclass (catalog): a layer file seen in the catalog; its layer is read through
// the layer file stand-in.
using ESRI.ArcGIS.Carto;

namespace ESRI.ArcGIS.Catalog
{
    [System.Runtime.InteropServices.Guid("6a6f5b9e-3c1d-4e8a-9b27-51d0c4e8a3f2")]
    public class GxLayerClass : IGxFile
    {
        public string Path { get; set; }

        public ILayer Layer
        {
            get
            {
                ILayerFile ipLayerFile = new LayerFileClass();
                ipLayerFile.Open(Path);
                return ipLayerFile.Layer;
            }
        }
    }
}
