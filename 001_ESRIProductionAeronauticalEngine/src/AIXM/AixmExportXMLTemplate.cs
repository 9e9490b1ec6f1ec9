/*
 * Loads an XML template file and builds AIXM elements by filling `{field}` placeholders in
 * attributes and text. Values come first from the caller's dictionary and then from the
 * supplemental rows. PopulateTemplate deep-copies the chosen template and fills it recursively
 * through InnerPopulateTemplate. Elements marked `duplicate` are expanded into one copy per
 * distinct supplemental value. PruneTemplate then strips empty elements and the marker attributes
 * (`duplicate`, `removeIfOnlyAttributes`, `removeIfEmptyAttribute`, `removeIfOnlyHardcoded`,
 * `hardcoded`), which must not reach the output.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

using System.Text.RegularExpressions;


namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    class AixmExportXMLTemplate
    {
        /// <summary>
        /// Keyed by the local name of each child of the template file's root element; filled once
        /// in the constructor and only read afterwards.
        /// </summary>
        private readonly Dictionary<string, AixmTemplate> _templates;
        /// <summary>
        /// Both fields hold the literal placeholder text with braces, e.g. "{subtype_code}", so
        /// they compare directly against keys returned by GetFieldsFromText.
        /// </summary>
        private string _subtypeCode = string.Format("{{{0}}}", "SUBTYPE_CODE".ToLower());
        private string _typeCode = string.Format("{{{0}}}", "TYPE_CODE".ToLower());
        
        /// <summary>
        /// Matches 32 hex digits, optionally hyphenated in 8-4-4-4-12 groups and optionally wrapped
        /// in braces or parentheses, case-insensitive.
        /// </summary>
        private readonly Regex _c_guidRegex =
            new Regex(@"^[{(]?[0-9A-F]{8}[-]?([0-9A-F]{4}[-]?){3}[0-9A-F]{12}[)}]?$", RegexOptions.IgnoreCase);
        private readonly char[] _c_seperator = { ',' };
        private readonly char[] _c_guidLiterals = { '{', '}' };
        /// <summary>
        /// Marker attribute names read from the template; PruneTemplate acts on them and then
        /// deletes them from the output.
        /// </summary>
        private readonly string _c_removeIfOnlyAttributes = "removeIfOnlyAttributes";
        private readonly string _c_removeIfEmptyAttribute = "removeIfEmptyAttribute";

        public AixmExportXMLTemplate(string templatePath)
        {
            _templates = LoadTemplate(templatePath);
        }

        /// <summary>
        /// Returns null when the table has no template or its template yields no element; otherwise
        /// returns a filled and pruned copy.
        /// </summary>
        public XElement PopulateTemplate(string table, Dictionary<string, string> values, AIXMExportFeatureSupplement supplementalValues)
        {
            if (!_templates.ContainsKey(table))
            {
                return null;
            }

            XElement populatedRoot = _templates[table].GetElement(values, table);

            if (populatedRoot == null)
            {
                return null;
            }
            // The XElement copy constructor makes a deep copy, so the filling and pruning below
            // change only this copy, not the element GetElement returned.
            XElement root = new XElement(populatedRoot);
            // The lowercased root name is passed down so PopulateValuePairs can blank a type or
            // subtype code equal to the element's own name.
            InnerPopulateTemplate(root, values, supplementalValues, populatedRoot.Name.LocalName.ToLower());

            // PruneTemplate returns true on every path, so this branch is not taken with the
            // current pruning code.
            if (!PruneTemplate(root))
            {
                return null;
            }

            return root;
        }

        /// <summary>
        /// Fills one element in place, attributes first, then child elements recursively, then the
        /// first text node. Children marked `duplicate` are set aside and expanded only after the
        /// loop.
        /// </summary>
        private void InnerPopulateTemplate(XElement root, Dictionary<string, string> values, AIXMExportFeatureSupplement supplementalValues, string rootName)
        {
            // ToList snapshots the attributes so an attribute can be removed inside the loop; an
            // attribute whose placeholders all resolve to empty is dropped entirely.
            foreach (XAttribute rootAttribute in root.Attributes().ToList())
            {
                IEnumerable<string> fieldsInAttribute = GetFieldsFromText(rootAttribute.Value);
                List<KeyValuePair<string, string>> valueReplacements = PopulateValuePairs(fieldsInAttribute, values, supplementalValues, rootName);
                rootAttribute.Value = FormatValue(rootAttribute.Value, valueReplacements, rootAttribute.Name);
                if (string.IsNullOrEmpty(rootAttribute.Value))
                {
                    rootAttribute.Remove();
                }
            }

            List<XElement> rootElements = new List<XElement>();
            foreach (XElement rootElement in root.Elements())
            {
                

                // HandleMultipleChildNodes adds siblings and removes the element, which would
                // break this live enumeration of root.Elements(), so marked elements are only
                // collected here.
                if (NeedsDuplication(rootElement))
                {
                    rootElements.Add(rootElement);
                    continue;
                }         
                    InnerPopulateTemplate(rootElement, values, supplementalValues, rootName);
                
            }

            foreach (XElement rootElement in rootElements)
            {
                HandleMultipleChildNodes(rootElement, values, supplementalValues, rootName);
            }

            // Only the first text node is filled. With whitespace ignored at load time, this is
            // normally the element's only text.
            XText text = root.Nodes().OfType<XText>().FirstOrDefault();
            if (text != null && !string.IsNullOrEmpty(text.Value))
            {
                IEnumerable<string> fieldsInAttribute = GetFieldsFromText(text.Value);
                List<KeyValuePair<string, string>> valueReplacements = PopulateValuePairs(fieldsInAttribute, values, supplementalValues, rootName);
                text.Value = FormatValue(text.Value, valueReplacements);
            }
            
        }

        /// <summary>
        /// Only the presence of the attribute counts here; an empty value is handled in
        /// HandleMultipleChildNodes.
        /// </summary>
        private bool NeedsDuplication(XElement root)
        {
            return root.Attributes("duplicate").FirstOrDefault() != null;
        }

        /// <summary>
        /// Replaces every occurrence of each placeholder with its resolved value. attrName is null
        /// for element text, which controls the GUID formatting in ModifyIfGuid.
        /// </summary>
        private string FormatValue(string value, List<KeyValuePair<string, string>> valueReplacements, XName attrName = null)
        {
            string updated = value;
            foreach (KeyValuePair<string, string> valPair in valueReplacements)
            {
                if (updated.Contains(valPair.Key))
                {
                    updated = updated.Replace(valPair.Key, ModifyIfGuid(valPair.Key, valPair.Value, attrName));
                }
            }
            return updated;
        }

        /// <summary>
        /// Resolves each placeholder to a value. A key such as "{a,b}" tries field a, then b, in
        /// `values` first and then in the supplement, and stops at the first non-empty result; if
        /// none is found the value is "".
        /// </summary>
        private List<KeyValuePair<string, string>> PopulateValuePairs(IEnumerable<string> fieldKeys, Dictionary<string, string> values, AIXMExportFeatureSupplement supplementalValues, string elementName)
        {            
            List < KeyValuePair < string, string >> replacementValuePairs = new List<KeyValuePair<string, string>>();
            foreach (string key in fieldKeys)
            {
                // Only outer braces are trimmed, so "{a,b}" yields "a,b" before it is split on
                // commas.
                string plainKey = key.Trim(_c_guidLiterals);
                string value = "";
                foreach (string allkey in AllKeys(plainKey))
                {
                    if (values.ContainsKey(allkey))
                    {
                        value = values[allkey];
                    }
                    else
                    {
                        value = supplementalValues.TrySearch(allkey, out value) ? value : "";
                    }
                    if (!string.IsNullOrEmpty(value))
                    {
                        break;
                    }
                }
                
                // Example: root element "Runway" and type_code "RUNWAY" gives "runway" ==
                // "runway", so the code resolves to "" instead of repeating the element's own
                // name.
                if (key==_subtypeCode || key==_typeCode )
                {
                    value = value.ToLower() == elementName ? "" : value;
                }
                    if (!string.IsNullOrEmpty(key))
                    {
                        replacementValuePairs.Add(new KeyValuePair<string, string>(key, value));
                    }
                
            }
            
            return replacementValuePairs;
        }

        private IEnumerable<string> AllKeys(string key)
        {
            return key.Split(_c_seperator);
        }

        /// <summary>
        /// Pairs the n-th '{' with the n-th '}'. For "{a}-{b}", the opens are [0,4] and the closes
        /// are [2,6], giving "{a}" and "{b}". Unequal counts yield no fields, so the text is left
        /// unchanged.
        /// </summary>
        private IEnumerable<string> GetFieldsFromText(string attr)
        {
            int[] open = attr.Select((c, i) => c == '{' ? i : -1).Where(x => x != -1).ToArray();
            int[] @close = attr.Select((c, i) => c == '}' ? i : -1).Where(x => x != -1).ToArray();
            if (open.Length != @close.Length)
            {
                return new List<string>();
            }
            return open.Zip(@close, (first, second) => attr.Substring(first, second - first + 1));
        }

        /// <summary>
        /// Expands a `duplicate`-marked element. Its attribute names a field, and one filled copy
        /// is inserted per distinct value of that field in the supplemental rows. The template
        /// element itself is removed at the end, so no matching rows means the element disappears.
        /// </summary>
        private void HandleMultipleChildNodes(XElement root, Dictionary<string, string> values, AIXMExportFeatureSupplement supplementalValues, string rootName)
        {
            XAttribute duplicateAttr = root.Attributes("duplicate").FirstOrDefault();
            if (duplicateAttr == null || string.IsNullOrEmpty(duplicateAttr.Value))
            {
                duplicateAttr.Remove();
                return;
            }
            // The attribute is removed before cloning so the copies are not treated as duplicates
            // again during their own population.
            string duplicateField = duplicateAttr.Value;
            duplicateAttr.Remove();
            HashSet<string> dups = new HashSet<string>();
            // Only rows containing the field are considered; `dups` ensures a value seen in
            // several rows produces a single copy, built from the first such row.
            foreach (Dictionary<string, string> dic in supplementalValues.Data.Where(dic => dic.ContainsKey(duplicateField)))
            {
                string val = dic[duplicateField];
                if (!dups.Contains(val))
                {
                    XElement clone = new XElement(root);
                    // Each copy gets its own supplement built from the matching row, so
                    // placeholders inside the copy resolve against that row rather than against
                    // all rows.
                    AIXMExportFeatureSupplement supplement = new AIXMExportFeatureSupplement(dic);
                    root.AddAfterSelf(clone);
                    // Rows for nested `duplicate` elements are added only when they carry the same
                    // parent field value, which limits nested expansion within this copy to the
                    // matching parent.
                    foreach (Dictionary<string, string> childValues in GetChildDuplicateSupplements(root, supplementalValues, duplicateField, val))
                    {
                        supplement.Data.Add(childValues);

                    }
                    // Population recurses into the copy, so nested `duplicate` elements inside it
                    // are expanded in turn using the narrowed supplement.
                    InnerPopulateTemplate(clone, values, supplement, rootName);
                    dups.Add(val);

                }

                
            }
            
            root.Remove();            
        }

        /// <summary>
        /// Collects, for each descendant that has its own `duplicate` field, every supplemental row
        /// that has that field and whose parent field equals parentDuplicateFieldValue. Rows
        /// lacking the parent field are skipped.
        /// </summary>
        private IEnumerable<Dictionary<string, string>> GetChildDuplicateSupplements(XElement root, AIXMExportFeatureSupplement supplementalValues, string parentDuplicateField, string parentDuplicateFieldValue)
        {
            List<Dictionary<string, string>> allData = new List<Dictionary<string, string>>();

            foreach (XElement element in root.Descendants().Where(ele => ele.HasAttributes))
            {
                XAttribute duplicateAttr = element.Attributes("duplicate").FirstOrDefault();
                if (duplicateAttr == null || string.IsNullOrEmpty(duplicateAttr.Value))
                {
                    continue;
                }
                string duplicateField = duplicateAttr.Value;
                foreach (Dictionary<string, string> dic in supplementalValues.Data.Where(dic => dic.ContainsKey(duplicateField)))
                {                    
                    if (dic.ContainsKey(parentDuplicateField))
                    {
                        if (parentDuplicateFieldValue == dic[parentDuplicateField])
                        {
                            allData.Add(dic);
                        }
                    }
                }
            }

            return allData;
        }

        /// <summary>
        /// Braces are trimmed from every value. A GUID is also lowercased; in an attribute it gains
        /// "uuid.", and in an `href` attribute also "#". Example: "{ABC…}" in href becomes
        /// "#uuid.abc…".
        /// </summary>
        private string ModifyIfGuid(string field, string val, XName attrName)
        {
            string format = val.Trim(_c_guidLiterals);
            if (_c_guidRegex.IsMatch(val))
            {
                format = attrName != null ? "uuid." + format.ToLower() : format.ToLower();
                if (attrName != null)
                {
                    format = (attrName.LocalName.ToLower() == "href" ? "#" : "") + format;
                }
            }
            return format;
        }

        /// <summary>
        /// Runs the cleanup passes in order, and each pass relies on the markers the previous one
        /// leaves. Only descendants are pruned; the root itself is always kept.
        /// </summary>
        private bool PruneTemplate(XElement root)
        {
            // NoAttributes is true only when no element in the subtree has an attribute, so this
            // removes subtrees with neither text nor attributes.
            root.Descendants().Where(e => string.IsNullOrEmpty(e.Value) && NoAttributes(e)).Remove();

            //remove all element that contain only attributes and no data in them.
            List<XElement> attrsOnly = (root.Descendants().Where(e => RemoveIfOnlyAttributes(e))).ToList();

            // A `removeIfOnlyAttributes` element is removed when nothing beneath it has text, and
            // each descendant either has no attributes or carries the same marker.
            foreach (XElement duplicateElement in attrsOnly)
            {
                if (OnlyAttributes(duplicateElement) && EmptyOrRemovableDescendants(duplicateElement)
                    && string.IsNullOrEmpty(duplicateElement.Value)
                    )
                {
                    duplicateElement.Remove();
                }
            }
            // The marker is stripped from every listed element, including ones just removed, so
            // none survives into the output.
            RemoveAttribute(attrsOnly, _c_removeIfOnlyAttributes);

            //remove if attribute = empty
            List<XElement> empty = (root.Descendants().Where(e => RemoveIfEmptyAttribute(e))).ToList();

            // The `removeIfEmptyAttribute` value names another attribute of the same element.
            // Attributes that resolved to empty were already removed during population, so they
            // count as missing here.
            foreach (XElement emptyDescendent in empty)
            {
                if (AttributeIsEmpty(emptyDescendent))
                {
                    emptyDescendent.Remove();
                }
            }

            RemoveAttribute(empty, _c_removeIfEmptyAttribute);
            
            // Must run before RemoveHardcodedAttribute, because it relies on the `hardcoded`
            // markers still being present.
            RemoveIfOnlyHardcoded(root);
            RemoveHardcodedAttribute(root);

              

            // Repeats the first pass, because the removals above can leave parents with neither
            // text nor attributes.
            root.Descendants().Where(e => string.IsNullOrEmpty(e.Value) && NoAttributes(e)).Remove();
            return true;
        }
        private void RemoveHardcodedAttribute(XElement root)
        {
            foreach (XElement element in root.Descendants())
            {                
                Hardcoded(element);
            }            
        }
        /// <summary>
        /// Candidates are removed only after the loop, because `attrs` is a lazy query over the
        /// tree being walked. Calling HasHardcodedOnlyAttribute deletes the marker as a side
        /// effect.
        /// </summary>
        private void RemoveIfOnlyHardcoded(XElement root)
        {
            //remove all element hardcoded and have attribute RemoveIfOnlyHardcoded="true"
            IEnumerable<XElement> attrs = (root.Descendants().Where(e => HasHardcodedOnlyAttribute(e)));
            
            List<XElement> removables = new List<XElement>();
            foreach (XElement attr in attrs)
            {
                IEnumerable<XElement> children = (attr.Descendants().Where(e => ElementHasText(e)));
                // Hardcoded also strips the marker, and All stops at the first non-hardcoded
                // element. A candidate with no text-bearing descendants passes, because All on an
                // empty sequence is true.
                if (children.All(e=> Hardcoded(e)))
                {//if all of the elements are hardcoded, then we can remove this one
                    removables.Add(attr);
                }
            }
            foreach (XElement rem in removables)
            {
                rem.Remove();
            }
        }
        /// <summary>
        /// An element counts as having its own text when it has no child elements and a non-empty
        /// value, or when its first node is text. Text coming only from children does not count.
        /// </summary>
        private bool ElementHasText(XElement element)
        {
            if (string.IsNullOrEmpty(element.Value))
            {//empty value
                return false;
            }
            if (element.HasElements)
            {//has value and children
                    if (element.FirstNode.NodeType == XmlNodeType.Text)
                    {//and has text
                        return true;
                    }
                    else
                    {//value has to be from children
                        //at this point we assume it is hardcoded.                        
                        return false; 
                    }
            }
            //no child element, must be text
            return true;            
        }
        /// <summary>
        /// Removes the attribute whether or not its value is "true", so the check is one-shot per
        /// element.
        /// </summary>
        private bool HasHardcodedOnlyAttribute(XElement element)
        {            
            XAttribute attr = element.Attribute("removeIfOnlyHardcoded");
            if (attr != null)
            {
                attr.Remove();
                return (attr.Value.ToLower() == "true");
            }
            return false;
        }
        /// <summary>
        /// Reports whether the `hardcoded` marker was present and removes it in the same call.
        /// </summary>
        private bool Hardcoded(XElement element)
        {
            XAttribute attr = element.Attribute("hardcoded");
            if (attr!=null)
            {
                attr.Remove();
                return true;
            }
            return false;

        }
        private void RemoveAttribute(List<XElement> attrsOnly, string attributeName)
        {
            foreach (XElement duplicateElement in attrsOnly)
            {
                XAttribute duplicateAttr = duplicateElement.Attributes(attributeName).FirstOrDefault();
                if (duplicateAttr != null)
                {
                    duplicateAttr.Remove();
                }
            }
        }

        private bool RemoveIfEmptyAttribute(XElement e)
        {
            XAttribute removeIfEmptyAttr = e.Attributes(_c_removeIfEmptyAttribute).FirstOrDefault();
            return removeIfEmptyAttr != null;
        }

        /// <summary>
        /// Returns true when the element has the marker and the named attribute is absent or empty;
        /// returns false when there is no marker.
        /// </summary>
        private bool AttributeIsEmpty(XElement e)
        {           
            XAttribute  removeIfEmptyAttr = e.Attributes(_c_removeIfEmptyAttribute).FirstOrDefault();
            if (removeIfEmptyAttr == null) return false;

            //attr holds the name of another attribute
            //if that attribute is missing or empty, then remove this element
            string removeKey = removeIfEmptyAttr.Value;

            XAttribute removeKeyAttr = e.Attributes().Where(a => a.Name.LocalName == removeKey).FirstOrDefault();    
            if (removeKeyAttr == null) return true;
            else return string.IsNullOrEmpty(removeKeyAttr.Value);            
        }

        /// <summary>
        /// Returns false as soon as any descendant has text, or has attributes without its own
        /// `removeIfOnlyAttributes` marker.
        /// </summary>
        private bool EmptyOrRemovableDescendants(XElement duplicateElement)
        {           
            foreach (XElement e in duplicateElement.Descendants())
            {
                if (!string.IsNullOrEmpty(e.Value) || (e.HasAttributes && !RemoveIfOnlyAttributes(e)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when no descendant has a non-empty value, that is, the subtree carries no text
        /// below this element.
        /// </summary>
        private bool OnlyAttributes(XElement element)
        {
            return element.Descendants().Where(e => !string.IsNullOrEmpty(e.Value)).FirstOrDefault() == null;

        }

        private bool RemoveIfOnlyAttributes(XElement e)
        {
            XAttribute removeIfOnlyAttr = e.Attributes(_c_removeIfOnlyAttributes).FirstOrDefault();
            return removeIfOnlyAttr != null;
        }

        /// <summary>
        /// Any attribute makes the HasAttributes check false, so the result is true only when the
        /// element and all its descendants have no attributes at all.
        /// </summary>
        private bool NoAttributes(XElement element)
        {
            bool recurisveOnlyElementAttributes = true;
            foreach (XElement child in element.Elements())
            {
                recurisveOnlyElementAttributes = recurisveOnlyElementAttributes && NoAttributes(child);
            }
            recurisveOnlyElementAttributes = recurisveOnlyElementAttributes && !element.HasAttributes;
            foreach (XAttribute a in element.Attributes())
            {
                recurisveOnlyElementAttributes = recurisveOnlyElementAttributes && string.IsNullOrEmpty(a.Value);
            }
            return recurisveOnlyElementAttributes;
        }

        private Dictionary<string, AixmTemplate> LoadTemplate(string xmlPath)
        {
            Dictionary<string, AixmTemplate> dic = new Dictionary<string, AixmTemplate>();
            // DTDs are parsed, but with no resolver external resources are not fetched. Ignoring
            // whitespace keeps indentation out of the text nodes that InnerPopulateTemplate and
            // ElementHasText inspect.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Parse,
                XmlResolver = null,
                IgnoreWhitespace = true
            };
            XDocument xdoc;
            using (XmlReader reader = XmlReader.Create(xmlPath, settings))
            {
                xdoc = XDocument.Load(reader);
            }
            foreach (XElement element in xdoc.Root.Elements())
            {
                string key = element.Name.LocalName;
                // Dictionary.Add throws if two template elements share a local name.
                dic.Add(key, new AixmTemplate(element));
            }
            return dic;
        }

        /// <summary>
        /// Maps the name of every template whose Placeholder flag is false to an empty string.
        /// </summary>
        internal Dictionary<string, object> GetFullGDBFilters()
        {
            Dictionary<string, object> filters = new Dictionary<string, object>();
            foreach (KeyValuePair<string, AixmTemplate> template in _templates)
            {
                if (!template.Value.Placeholder)
                {
                    filters[template.Key] = "";
                }
            }
            return filters;
        }
    }
}
