/*
 * Pairs a representation rule with an OID and a display name. Construction rejects a null rule and
 * a null or empty name. The wrapper displays as its name and compares by OID, name and rule
 * reference together.
 */
using System;
using ESRI.ArcGIS.Display;

namespace ESRI.Production.Nautical.Common.Utilities
{
    public class RepresentationRuleWrapper
    {
        public IRepresentationRule RepresentationRule;

        public string Name { get; private set; }

        public int OID { get; private set; }

        public RepresentationRuleWrapper(IRepresentationRule ipRepresentationRule, Int32 intOID, String strName)
        {
            if (ipRepresentationRule == null)
            {
                throw new ArgumentNullException("ipRepresentationRule");
            }

            if (strName == null)
            {
                throw new ArgumentNullException("strName");
            }

            if (strName.Length == 0)
            {
                throw new ArgumentException("strName");
            }

            RepresentationRule = ipRepresentationRule;
            OID = intOID;
            Name = strName;
        }

        public override String ToString()
        {
            return Name;
        }

        public override Boolean Equals(Object obj)
        {
            RepresentationRuleWrapper ipRepresentationRuleWrapper = obj as RepresentationRuleWrapper;
            // The rule is compared with ==, a reference comparison on the interface, so two
            // wrappers are equal only when they hold the same rule object.
            return ipRepresentationRuleWrapper != null &&
                ipRepresentationRuleWrapper.OID == OID &&
                ipRepresentationRuleWrapper.Name.Equals(Name) &&
                ipRepresentationRuleWrapper.RepresentationRule == RepresentationRule;
        }

        public override Int32 GetHashCode()
        {
            // Combines the same three parts that Equals checks, so equal wrappers get equal hash
            // codes.
            return OID ^
                   (Name ?? String.Empty).GetHashCode() ^
                   RepresentationRule.GetHashCode();
        }
    }
}
