using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Names the mapped element that an unmapped element stands for, from a value of its content.
    /// The JSON file maps an element name to a value path, and that path to the element names
    /// chosen by value, e.g. { "ase": { "aseuid.codetype": { "fir": "fir", "tma": "tma" } } }.
    /// </summary>
    internal class AIXMElementOverride
    {
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> _elements;

        public AIXMElementOverride(string elementJson)
        {
            _elements = new JsonLoader<Dictionary<string, Dictionary<string, string>>, Dictionary<string, Dictionary<string, string>>>(elementJson,
                (name, paths) => new KeyValuePair<string, Dictionary<string, Dictionary<string, string>>>(name.ToLower(),
                    paths.ToDictionary(p => p.Key.ToLower(), p => p.Value.ToDictionary(v => v.Key.ToLower(), v => v.Value.ToLower())))).Values;
        }

        /// <summary>
        /// Returns the element name to map the element under, or "" when none applies.
        /// </summary>
        public string GetTableElementName(string elementName, XElement featureXML)
        {
            Dictionary<string, Dictionary<string, string>> paths;
            if (featureXML == null || !_elements.TryGetValue(elementName.ToLower(), out paths))
                return "";

            foreach (KeyValuePair<string, Dictionary<string, string>> path in paths)
            {
                XElement valueElement = featureXML;
                foreach (string step in path.Key.Split('.'))
                {
                    valueElement = valueElement == null ? null : valueElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == step);
                }

                string mapped;
                if (valueElement != null && path.Value.TryGetValue(valueElement.Value.Trim().ToLower(), out mapped))
                    return mapped;
            }
            return "";
        }
    }
}
