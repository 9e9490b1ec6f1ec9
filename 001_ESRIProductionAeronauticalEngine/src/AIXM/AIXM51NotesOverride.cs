using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 notes (annotations) of a feature.
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class AIXM51NotesOverride : IAIXMLogicOverride
    {
        public AIXM51NotesOverride(AIXMMappings mappings, IAIXMLogicOverride domainOverride)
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
