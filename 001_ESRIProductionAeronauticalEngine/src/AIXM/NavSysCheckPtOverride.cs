using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 4.5 navaid checkpoints (VOR and DME checkpoints) of a navaid system.
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class NavSysCheckPtOverride : IAIXMLogicOverride
    {
        public NavSysCheckPtOverride()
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
