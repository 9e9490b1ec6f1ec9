// Stand-in for the host's LayerFile coclass (carto): a layer file (.lyr) holds a layer and its data source in
// the host's binary form, which the stand-in cannot read; opening one that is not there fails as the host does.
// A layer file in the stand-in's plain form is read: an XML document <LayerFile> holding one layer, a
// <FeatureLayer Name=".." Selectable="true|false"/> (no data source: the opener gives it its feature class) or a
// <GroupLayer Name="..">, in turn holding layers.
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("5E919AD1-A373-409B-BCFD-8465F27FD30E")]
    public class LayerFileClass : ILayerFile
    {
        public ILayer Layer { get; private set; }

        public void Open(string path)
        {
            if (!File.Exists(path)) throw new COMException("Layer file not found: " + path);
            XElement root;
            try
            {
                root = XElement.Load(path);
            }
            catch (System.Xml.XmlException)
            {
                throw new COMException("Layer files cannot be read by the host stand-in: " + path);
            }
            if (root.Name != "LayerFile") throw new COMException("Layer files cannot be read by the host stand-in: " + path);
            foreach (XElement layer in root.Elements())
            {
                Layer = Read(layer);
                break;
            }
        }

        private static ILayer Read(XElement element)
        {
            string name = (string)element.Attribute("Name") ?? "";
            if (element.Name == "GroupLayer")
            {
                GroupLayerClass group = new GroupLayerClass { Name = name };
                foreach (XElement child in element.Elements())
                    group.Add(Read(child));
                return group;
            }
            return new FeatureLayerClass { Name = name, Selectable = (bool?)element.Attribute("Selectable") ?? true };
        }

        public void Close() { Layer = null; }
    }
}
