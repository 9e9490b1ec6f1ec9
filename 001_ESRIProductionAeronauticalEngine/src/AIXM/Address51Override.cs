using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 contact addresses of a unit or organisation.
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class Address51Override : IAIXMLogicOverride
    {
        public Address51Override(AIXMMappings mappings)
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
