// Stand-in for the host's LayerFile coclass (carto): a layer file (.lyr) holds a layer and its data source in
// the host's binary form, which the stand-in cannot read; opening one that is not there fails as the host does.
using System.IO;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("5E919AD1-A373-409B-BCFD-8465F27FD30E")]
    public class LayerFileClass : ILayerFile
    {
        public ILayer Layer { get; private set; }

        public void Open(string p1)
        {
            if (!File.Exists(p1)) throw new COMException("Layer file not found: " + p1);
            throw new COMException("Layer files cannot be read by the host stand-in: " + p1);
        }

        public void Close() { Layer = null; }
    }
}
