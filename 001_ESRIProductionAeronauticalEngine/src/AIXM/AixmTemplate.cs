using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// This object represents the XML templates to be built.
    /// </summary>
    class AixmTemplate
    {
        #region Public Properties
        /// <summary>
        /// True when the first child element of the template is named "placeholder".
        /// </summary>
        public bool Placeholder { get; private set; }
        #endregion

        #region Private Fields
        /// <summary>
        /// An empty string marks a template with no subtypes; its single element is stored under
        /// this empty key.
        /// </summary>
        private string _subtypeField = "";
        private Dictionary<string, XElement> _elements = new Dictionary<string, XElement>();
        #endregion
        #region Constructors
        public AixmTemplate(XElement parentElement)
        {
            // Check to see if subtype_field exists
            var subtypeAttribute = parentElement.Attribute("subtype_field");
            if (subtypeAttribute != null)
            {
                // Set the subtype_field
                _subtypeField = subtypeAttribute.Value;

                // Go through and create all elements and sub element for subtypes
                foreach (var subElement in parentElement.Elements())
                {
                    var subValue = subElement.Attribute("subtype");
                    // Subtype keys are lower-cased so lookups in GetElement ignore case; every
                    // child needs a "subtype" attribute or this throws.
                    _elements[subValue.Value.ToLower()] = subElement;
                    // The attribute is removed so it never appears in the generated XML.
                    subValue.Remove();
                }
            }
            else
            {
                // Without subtypes only the first child is kept, and First throws if there are
                // none.
                _elements[_subtypeField] = parentElement.Elements().First();
            }

            // See if its a placeholder
            Placeholder = parentElement.Elements().First().Name.LocalName == "placeholder";
        }
        #endregion

        /// <summary>
        /// Returns null when the row's subtype has no template, and throws when a subtyped
        /// template's field is missing from the row.
        /// </summary>
        public XElement GetElement(Dictionary<string, string> values, string table)
        {
            // Check if the data has a proper subtype field.
            if (values.ContainsKey(_subtypeField))
            {
                // Check if subtype has a known template.
                if (_elements.ContainsKey(values[_subtypeField].ToLower()))
                {
                    return _elements[values[_subtypeField].ToLower()];
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // Rows lacking the key are fine only for templates without subtypes, whose element
                // sits under the empty key.
                if (string.IsNullOrEmpty(_subtypeField))
                {
                    return _elements[_subtypeField];
                }
                else
                {
                    throw new MissingFieldException(table + " is missing subtype field.");
                }
            }
        }
    }
}
