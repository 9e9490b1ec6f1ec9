// Stand-in for the host's representation rule style item (display): the representation rule a style gallery item holds.
namespace ESRI.ArcGIS.Display
{
    public class RepresentationRuleItemClass : IRepresentationRuleItem
    {
        public RepresentationRuleItemClass(IRepresentationRule rule)
        {
            RepresentationRule = rule;
        }

        public IRepresentationRule RepresentationRule { get; private set; }
    }
}
