using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 authorities responsible for an airspace.
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class AirspaceAuthOverride : IAIXMLogicOverride
    {
        public AirspaceAuthOverride(AIXM51RelationshipOverride relationshipOverride)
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
