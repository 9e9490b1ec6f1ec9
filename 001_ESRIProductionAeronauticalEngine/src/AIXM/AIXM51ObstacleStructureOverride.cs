using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 parts of a vertical structure (obstacle).
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class AIXM51ObstacleStructureOverride : IAIXMLogicOverride
    {
        public AIXM51ObstacleStructureOverride(AIXMMappings mappings)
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
