using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 features whose values are spread over several tables.
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class AIXM51MultiTableOverride : IAIXMLogicOverride
    {
        public AIXM51MultiTableOverride()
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
