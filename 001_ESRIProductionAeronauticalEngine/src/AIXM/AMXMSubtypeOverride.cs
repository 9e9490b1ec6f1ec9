using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AMXM subtypes of the aerodrome mapping features.
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class AMXMSubtypeOverride : IAIXMLogicOverride
    {
        public AMXMSubtypeOverride(AIXMMappings mappings)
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
