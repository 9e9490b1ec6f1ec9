using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 minimum sector altitude groups.
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class AIXM51MSAOverride : IAIXMLogicOverride
    {
        public AIXM51MSAOverride(AIXMMappings mappings)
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
