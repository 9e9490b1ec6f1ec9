using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 airspace associations (airspace volumes made of other airspaces).
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class AirspaceAssociationOverride : IAIXMLogicOverride
    {
        public AirspaceAssociationOverride(AIXM51RelationshipOverride relationshipOverride)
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
