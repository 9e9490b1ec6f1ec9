// Stand-in for the host's RelationshipRule coclass (geodatabase): which subtypes of the origin and
// destination classes may relate, and how many.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("6B1F3D95-8E2A-4C74-B0A6-9D3E5F7B1C28")]
    public class RelationshipRuleClass : RelationshipRule, IRule, IRelationshipRule
    {
        /// <summary>The rule type of relationship rules.</summary>
        public int Type { get { return 2; } }
        public string Helpstring { get; set; }
        public int ID { get; set; }
        public int OriginClassID { get; set; }
        public int OriginSubtypeCode { get; set; }
        public int OriginMinimumCardinality { get; set; }
        public int OriginMaximumCardinality { get; set; }
        public int DestinationClassID { get; set; }
        public int DestinationSubtypeCode { get; set; }
        public int DestinationMinimumCardinality { get; set; }
        public int DestinationMaximumCardinality { get; set; }

        public static RelationshipRuleClass CopyOf(IRelationshipRule r)
        {
            return new RelationshipRuleClass
            {
                Helpstring = r.Helpstring, ID = r.ID,
                OriginClassID = r.OriginClassID, OriginSubtypeCode = r.OriginSubtypeCode,
                OriginMinimumCardinality = r.OriginMinimumCardinality, OriginMaximumCardinality = r.OriginMaximumCardinality,
                DestinationClassID = r.DestinationClassID, DestinationSubtypeCode = r.DestinationSubtypeCode,
                DestinationMinimumCardinality = r.DestinationMinimumCardinality, DestinationMaximumCardinality = r.DestinationMaximumCardinality
            };
        }

        public RelationshipRuleClass Copy()
        {
            return CopyOf(this);
        }
    }
}
