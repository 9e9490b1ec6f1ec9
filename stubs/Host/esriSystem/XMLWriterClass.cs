// Stand-in for the host's XMLWriter coclass (system library): writes XML into the XMLStream it is bound to.
namespace ESRI.ArcGIS.esriSystem
{
    public class XMLWriterClass
    {
        public XMLStreamClass Stream { get; private set; }

        public void WriteTo(IStream outputStream) { Stream = (XMLStreamClass)outputStream; }
    }
}
