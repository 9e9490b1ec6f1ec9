namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The name (and for an attribute, the value) of an element or attribute the exporter writes.
    /// </summary>
    internal class AIXMExportXMLNode
    {
        public string Prefix { get; private set; }
        public string LocalName { get; private set; }
        public string Namespace { get; private set; }
        public string Value { get; private set; }

        public AIXMExportXMLNode(string prefix, string localName, string ns, string value)
        {
            Prefix = prefix;
            LocalName = localName;
            Namespace = ns;
            Value = value;
        }
    }
}
