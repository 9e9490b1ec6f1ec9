// Stand-in for the host's representation class (geodatabase): the representations of a feature class's features,
// drawn by the rules of the class; each feature's rule is the ID held in the class's rule ID field. A representation
// class kept in the store (GdbRepresentationWorkspaceExtension) keeps its rules as the coded value domain of its rule ID
// field: a code for each rule's ID, named by the rule (the rules' symbols are not kept).
using System;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbRepresentationClass : IRepresentationClass
    {
        private readonly string m_ruleIDFieldName;
        private readonly bool m_stored;
        private IRepresentationRules m_rules;

        public GdbRepresentationClass(IFeatureClass featureClass, string name, string ruleIDFieldName, IRepresentationRules rules)
        {
            FeatureClass = featureClass;
            Name = name;
            m_ruleIDFieldName = ruleIDFieldName;
            RepresentationRules = rules;
        }

        /// <summary>A representation class kept in the store: its rules are the domain of its rule ID field.</summary>
        public GdbRepresentationClass(IFeatureClass featureClass, string name, string ruleIDFieldName)
        {
            FeatureClass = featureClass;
            Name = name;
            m_ruleIDFieldName = ruleIDFieldName;
            m_stored = true;
        }

        public string Name { get; private set; }
        public IFeatureClass FeatureClass { get; private set; }
        public IRepresentationRules RepresentationRules
        {
            get { return m_stored ? StoredRules() : m_rules; }
            set { if (m_stored) StoreRules(value); else m_rules = value; }
        }

        private CodedValueDomainClass RuleDomain()
        {
            return RuleIDFieldIndex < 0 ? null : FeatureClass.Fields.get_Field(RuleIDFieldIndex).Domain as CodedValueDomainClass;
        }

        private IRepresentationRules StoredRules()
        {
            RepresentationRulesClass rules = new RepresentationRulesClass();
            CodedValueDomainClass domain = RuleDomain();
            for (int i = 0; domain != null && i < domain.CodeCount; i++)
                rules.Put(Convert.ToInt32(domain.get_Value(i)), new ESRI.ArcGIS.Display.RepresentationRuleClass(), domain.get_Name(i));
            return rules;
        }

        /// <summary>The rules become the codes of the rule ID field's domain (which the store saves at once).</summary>
        private void StoreRules(IRepresentationRules rules)
        {
            CodedValueDomainClass domain = RuleDomain();
            if (domain == null || rules == null) return;
            while (domain.CodeCount > 0) domain.DeleteCode(domain.get_Value(0));
            rules.Reset();
            int id;
            ESRI.ArcGIS.Display.IRepresentationRule rule;
            for (rules.Next(out id, out rule); id != -1; rules.Next(out id, out rule))
                domain.AddCode(id, rules.get_Name(id));
            GdbStore store = GdbStore.Of(FeatureClass);
            if (store != null) store.SchemaChanged();
        }
        public int RuleIDFieldIndex { get { return FeatureClass.FindField(m_ruleIDFieldName); } }

        public IRepresentation GetRepresentation(IFeature Feature, IMapContext mapContext)
        {
            return new GdbRepresentation(Feature, RuleIDFieldIndex);
        }

        /// <summary>One feature's representation: its rule ID (-1, free, when the field holds none); UpdateFeature
        /// writes the rule ID back to the feature, which the caller stores.</summary>
        private class GdbRepresentation : IRepresentation
        {
            private readonly IFeature m_feature;
            private readonly int m_field;

            public GdbRepresentation(IFeature feature, int field)
            {
                m_feature = feature;
                m_field = field;
                object value = field < 0 ? null : feature.get_Value(field);
                RuleID = value == null || value is DBNull ? -1 : Convert.ToInt32(value);
            }

            public int RuleID { get; set; }

            public void UpdateFeature()
            {
                if (m_field >= 0) m_feature.set_Value(m_field, RuleID);
            }
        }
    }
}
