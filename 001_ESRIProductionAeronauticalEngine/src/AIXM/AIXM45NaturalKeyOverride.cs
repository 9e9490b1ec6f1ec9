/*
 * Runs each natural key validator on a feature in turn and records one error on the feature at the
 * first validator that rejects it. It never adds features of its own, and it has nothing to flush
 * at the end.
 */
using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Refuses a feature whose natural key one of the validators finds invalid.
    /// </summary>
    internal class AIXM45NaturalKeyOverride : IAIXMLogicOverride
    {
        private readonly List<IAIXMNaturalKeyValidator> _validators;

        public AIXM45NaturalKeyOverride(List<IAIXMNaturalKeyValidator> validators)
        {
            _validators = validators;
        }

        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            foreach (IAIXMNaturalKeyValidator validator in _validators)
            {
                if (!validator.ValidKey(feature))
                {
                    feature.Errors.Add("Invalid natural key " + feature.UID);
                    // A feature gets only one error, however many validators would reject it.
                    break;
                }
            }
            return new List<AIXMFeatureContainer>();
        }

        public List<AIXMFeatureContainer> FlushRemaining()
        {
            return new List<AIXMFeatureContainer>();
        }
    }
}
