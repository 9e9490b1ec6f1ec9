using System;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 relationships: a feature's GFID is its UUID identifier, and a reference is an
    /// xlink:href to the UUID of the referenced feature ("urn:uuid:..." or "#uuid.").
    /// </summary>
    internal class AIXM51RelationshipOverride : RelationshipOverride
    {
        public AIXM51RelationshipOverride(string relationshipJson)
            : base(relationshipJson)
        {
        }

        protected override string GetReferencedKey(XElement reference, string uidElementName)
        {
            XAttribute href = reference.Attributes().FirstOrDefault(a => a.Name.LocalName.ToLower() == "href");
            return href == null ? null : StripUuid(href.Value);
        }

        protected override string NewGfid(string key)
        {
            Guid uuid;
            return Guid.TryParse(StripUuid(key), out uuid) ? uuid.ToString("B").ToUpper() : base.NewGfid(key);
        }

        private static string StripUuid(string key)
        {
            return key.Replace("urn:uuid:", "").Replace("#uuid.", "").Replace("uuid.", "").Trim();
        }
    }
}
