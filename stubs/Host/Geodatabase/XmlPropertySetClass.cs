// Stand-in for the host's XmlPropertySet coclass (geodatabase): a property set held as an XML document, read by XPath.
using System.Xml;

namespace ESRI.ArcGIS.Geodatabase
{
    public class XmlPropertySetClass
    {
        private XmlDocument m_oDocument = new XmlDocument();

        /// <summary>Replaces the property set with the XML given.</summary>
        public void SetXml(string xml)
        {
            XmlDocument oDocument = new XmlDocument();
            oDocument.LoadXml(xml);
            m_oDocument = oDocument;
        }

        /// <summary>The text of the first node the XPath finds, or null.</summary>
        public string SimpleGetProperty(string xPath)
        {
            XmlNode oNode = m_oDocument.DocumentElement == null ? null : m_oDocument.SelectSingleNode(xPath);
            return oNode == null ? null : oNode.InnerText;
        }
    }
}
