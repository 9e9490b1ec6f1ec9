// Stand-in for the host's XMLReader coclass (system library): reads XML from the XMLStream it is bound to.
namespace ESRI.ArcGIS.esriSystem
{
    public class XMLReaderClass
    {
        public XMLStreamClass Stream { get; private set; }

        public void ReadFrom(IStream inputStream) { Stream = (XMLStreamClass)inputStream; }
    }
}
