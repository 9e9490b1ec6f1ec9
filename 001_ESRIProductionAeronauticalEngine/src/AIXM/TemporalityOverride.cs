using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 temporality of a time slice (its validity and interpretation).
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class TemporalityOverride : IAIXMLogicOverride
    {
        public TemporalityOverride(AIXM51RelationshipOverride relationshipOverride)
        {
        }

        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            return new List<AIXMFeatureContainer>();
        }

        public List<AIXMFeatureContainer> FlushRemaining()
        {
            return new List<AIXMFeatureContainer>();
        }
    }
}
