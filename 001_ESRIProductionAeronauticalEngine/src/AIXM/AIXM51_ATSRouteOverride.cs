using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The last step of an AIXM 5.1 feature before it is queued, after its geometry is read: it
    /// hands on the features to write for it. The ATS route segments are written as the mappings
    /// read them, so each feature is handed on as it is.
    /// </summary>
    internal class AIXM51_ATSRouteOverride : IAIXMLogicOverride
    {
        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            return new List<AIXMFeatureContainer>() { feature };
        }

        public List<AIXMFeatureContainer> FlushRemaining()
        {
            return new List<AIXMFeatureContainer>();
        }
    }
}
