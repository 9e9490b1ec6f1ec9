/*
 * Holds the names the exporter starts a message with: the document element, the element that wraps
 * each feature, and the attributes of the document element in the order they were added. The two
 * elements carry no prefix or value; only attributes take those.
 */
using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The document element of an exported message with its attributes, and the member element
    /// that wraps each feature.
    /// </summary>
    internal class AIXMExportXMLGeneratorSettings
    {
        public AIXMExportXMLNode DocumentStartElement { get; private set; }
        public AIXMExportXMLNode FeatureStartElement { get; private set; }
        public List<AIXMExportXMLNode> DocumentStartAttributes { get; private set; }

        public AIXMExportXMLGeneratorSettings(string documentElement, string documentNamespace, string featureElement, string featureNamespace)
        {
            DocumentStartElement = new AIXMExportXMLNode(null, documentElement, documentNamespace, null);
            FeatureStartElement = new AIXMExportXMLNode(null, featureElement, featureNamespace, null);
            DocumentStartAttributes = new List<AIXMExportXMLNode>();
        }

        /// <summary>
        /// Attributes accumulate, so adding the same name twice keeps both.
        /// </summary>
        public void AddDocumentStartAttribute(string prefix, string localName, string ns, string value)
        {
            DocumentStartAttributes.Add(new AIXMExportXMLNode(prefix, localName, ns, value));
        }
    }
}
