using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 navaid indications of significant points.
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class AIXM51NavaidIndicationOverride : IAIXMLogicOverride
    {
        public AIXM51NavaidIndicationOverride(AIXM51RelationshipOverride relationshipOverride)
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
