using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// One metadata element and its value (a string, number, date or creation type).
    /// </summary>
    [ComVisible(true), Guid("2BD8526C-5CE9-40AD-8A08-C6CB2564C60A"), ClassInterface(ClassInterfaceType.None)]
    public class MetadataItemClass : IMetadataItem
    {
        public MetadataItemClass(string sElementName, object oValue)
        {
            ElementName = sElementName;
            Value = oValue;
        }

        public string ElementName { get; private set; }

        public object Value { get; set; }
    }
}
