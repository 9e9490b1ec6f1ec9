/*
 * Plain holder for one relationship rule: its rule ID, help text, origin and destination class IDs
 * and subtype codes, and minimum and maximum cardinalities, all kept as strings.
 */
namespace UpdateGeodatabaseSchema
{
    public class DatabaseRelationshipRule
    {
        public string HelpString { get; set; }
        public string RuleID { get; set; }

        public string DestinationClassID { get; set; }
        public string DestinationSubtypeCode { get; set; }

        public string OriginClassID { get; set; }
        public string OriginSubtypeCode { get; set; }

        public string DestinationMinimumCardinality { get; set; }
        public string DestinationMaximumCardinality { get; set; }

        public string OriginMinimumCardinality { get; set; }
        public string OriginMaximumCardinality { get; set; }
    }
}
