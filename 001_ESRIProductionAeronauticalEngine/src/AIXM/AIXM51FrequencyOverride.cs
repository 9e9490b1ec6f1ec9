using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 radio communication channels of a service.
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class AIXM51FrequencyOverride : IAIXMLogicOverride
    {
        public AIXM51FrequencyOverride()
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
