using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 4.5 aerodrome supply services (fuel, oil, oxygen) of an airport/heliport.
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class ADHPSupplyOverride : IAIXMLogicOverride
    {
        public ADHPSupplyOverride()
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
