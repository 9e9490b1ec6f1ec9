using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 4.5 ATS route segments and the navaid systems at their ends (the shared UID to member node map).
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class ATSRouteOverride : IAIXMLogicOverride
    {
        public ATSRouteOverride(string aixmMessagePath, Dictionary<string, HashSet<NavaidSystemNode>> uidToMemberNodeMap)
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
