/*
 * Models subtype data used in schema comparison. Each DatabaseSubtype carries a name, a code and a
 * list of per-field entries, each giving a field name, a domain name and a default value. Both
 * classes can be built from XML elements or from plain strings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace UpdateGeodatabaseSchema
{
    // Represents the field info of a subtype
    public class DatabaseSubtypeFieldInfo
    {
        public DatabaseSubtypeFieldInfo(XElement oSubtypeFieldInfoElement)
        {
            this.FieldName = Utilities.GetElementValue(oSubtypeFieldInfoElement, "FieldName");
            this.DomainName = Utilities.GetElementValue(oSubtypeFieldInfoElement, "DomainName");
            // The default value is matched by local name ignoring case, and is "" when absent.
            XElement oDefaultValueElement = oSubtypeFieldInfoElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("DefaultValue").ToLower());
            this.DefaultValue = (oDefaultValueElement == null ? "" : oDefaultValueElement.Value);
        }
        /// <summary>
        /// When no default value is given, it is "".
        /// </summary>
        public DatabaseSubtypeFieldInfo(string fieldName, string domainName, string defaultValue = "")
        {
            this.FieldName = fieldName;
            this.DomainName = domainName;
            this.DefaultValue = defaultValue;
        }
        // Name of the field
        public string FieldName { get; private set; }

        public string DomainName { get; private set; }

        public string DefaultValue { get; private set; }
    }

    public class DatabaseSubtype
    {
        public DatabaseSubtype(XElement oSubtypeElement)
        {
            this.SubtypeName = Utilities.GetElementValue(oSubtypeElement, "Subtypename");

            this.SubtypeCode = Utilities.GetElementValue(oSubtypeElement, "Subtypecode");

            // Both constructors create this list, so callers can enumerate it without a null
            // check.
            this.SubtypeFieldInfo = new List<DatabaseSubtypeFieldInfo>();
            foreach (var oField in Utilities.GetAttributeElements(oSubtypeElement, "SubtypeFieldInfo"))
            {
                // Adds one entry for each SubtypeFieldInfo element, in document order.
                this.SubtypeFieldInfo.Add(new DatabaseSubtypeFieldInfo(oField));
            }
        }
        /// <summary>
        /// The parameters come as code then name, the reverse of the property order. The field info
        /// list starts empty.
        /// </summary>
        public DatabaseSubtype(string sSubtypeCode, string sSubtypeName)
        {
            this.SubtypeName = sSubtypeName;
            this.SubtypeCode = sSubtypeCode;
            this.SubtypeFieldInfo = new List<DatabaseSubtypeFieldInfo>();
        }
        // Name of the subtype
        public string SubtypeName { get; private set; }

        public string SubtypeCode { get; private set; }

        public List<DatabaseSubtypeFieldInfo> SubtypeFieldInfo { get; private set; }
    }
}
