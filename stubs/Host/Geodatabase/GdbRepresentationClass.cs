// Stand-in for the host's representation class (geodatabase): the representations of a feature class's features,
// drawn by the rules of the class; each feature's rule is the ID held in the class's rule ID field.
using System;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbRepresentationClass : IRepresentationClass
    {
        private readonly string m_ruleIDFieldName;

        public GdbRepresentationClass(IFeatureClass featureClass, string name, string ruleIDFieldName, IRepresentationRules rules)
        {
            FeatureClass = featureClass;
            Name = name;
            m_ruleIDFieldName = ruleIDFieldName;
            RepresentationRules = rules;
        }

        public string Name { get; private set; }
        public IFeatureClass FeatureClass { get; private set; }
        public IRepresentationRules RepresentationRules { get; set; }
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
