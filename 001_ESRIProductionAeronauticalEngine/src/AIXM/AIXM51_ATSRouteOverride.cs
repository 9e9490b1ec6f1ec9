using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 ATS route segments, handed on after geometry creation.
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class AIXM51_ATSRouteOverride : IAIXMLogicOverride
    {
        public AIXM51_ATSRouteOverride()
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
