/*
 * Captures a field's name, type, nullability, required flag, precision, scale, length, alias and
 * domain name. It can build these from an XML field element or from a live IField, so fields from
 * either source can be compared property by property. Both constructors use "" for a missing
 * domain.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.Geodatabase;

namespace UpdateGeodatabaseSchema
{
    // Represents a field of a feature class
    public class DatabaseField
    {
        /// <summary>
        /// Child elements are matched by local name ignoring case. Absent elements default to ""
        /// for text, true for IsNullable, false for Required and 0 for the numbers.
        /// </summary>
        public DatabaseField(XElement oFieldElement)
        {
            // Name
            XElement oElement = oFieldElement.Elements().ToList().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("Name").ToLower());
            this.Name = (oElement == null ? "" : oElement.Value);
            // Type
            oElement = oFieldElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("Type").ToLower());
            this.Type = (oElement == null ? "" : oElement.Value);
            // IsNullable
            oElement = oFieldElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("IsNullable").ToLower());
            // Only the exact text "true" counts as true. "True" or "1" read as false.
            this.IsNullable = (oElement == null ? true : (oElement.Value == "true" ? true : false));
            // Required
            oElement = oFieldElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("Required").ToLower());
            this.Required = (oElement == null ? false : (oElement.Value == "true" ? true : false));
            // Precision
            oElement = oFieldElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("Precision").ToLower());
            // The element text is parsed with Convert.ToInt32, so non-numeric text throws a
            // FormatException.
            this.Precision = (oElement == null ? 0 : Convert.ToInt32(oElement.Value));
            // Scale
            oElement = oFieldElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("Scale").ToLower());
            this.Scale = (oElement == null ? 0 : Convert.ToInt32(oElement.Value));
            // Length
            oElement = oFieldElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("Length").ToLower());
            this.Length = (oElement == null ? 0 : Convert.ToInt32(oElement.Value));
            // AliasName
            oElement = oFieldElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("AliasName").ToLower());
            this.AliasName = (oElement == null ? "" : oElement.Value);
            // DomainName
            this.DomainName = "";
            // The domain name is nested under Domain/DomainName. It is "" when either element is
            // absent.
            XElement oDomainElement = oFieldElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("Domain").ToLower());
            if (oDomainElement != null)
            {
                XElement oDomainNameElement = oDomainElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("DomainName").ToLower());
                this.DomainName = (oDomainNameElement == null ? "" : oDomainNameElement.Value);
            }
        }

        // Creates a field twin (a copy) from the DE
        public DatabaseField(IField ipField)
        {
            this.Name = ipField.Name;
            // Type becomes the enum member name, for example "esriFieldTypeString".
            this.Type = ipField.Type.ToString();
            this.IsNullable = ipField.IsNullable;
            this.Required = ipField.Required;
            this.Precision = ipField.Precision;
            this.Scale = ipField.Scale;
            this.Length = ipField.Length;
            this.AliasName = ipField.AliasName;
            // A field without a domain gets "", matching the XML path.
            this.DomainName = (ipField.Domain == null ? "" : ipField.Domain.Name);
        }

        // Name of the field
        public string Name { get; private set; }
        // Type of the field
        public string Type { get; private set; }
        // Name of the Constraint Domain (if present)
        public string DomainName { get; private set; }
        // Whether the field is nullable
        public bool IsNullable { get; private set; }
        // Length
        public int Length { get; private set; }
        // Precision
        public int Precision { get; private set; }
        // Whether the field is required
        public bool Required { get; private set; }
        // Scale
        public int Scale { get; private set; }
        // Alias
        public string AliasName { get; private set; }

        /// <summary>
        /// For example, this gives "STATUS, Domain: StatusDomain", or just "STATUS" when there is
        /// no domain.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(this.DomainName))
            {
                return string.Format("{0}, Domain: {1}", this.Name, this.DomainName);
            }
            else
            {
                return this.Name;
            }
        }
    }
}
