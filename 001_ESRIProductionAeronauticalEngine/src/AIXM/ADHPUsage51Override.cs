using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 usage conditions of an airport/heliport.
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class ADHPUsage51Override : IAIXMLogicOverride
    {
        public ADHPUsage51Override(AIXMMappings mappings)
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
