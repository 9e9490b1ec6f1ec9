using System.Collections.Generic;
using System.Linq;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// Used to store validation information from a element data class
    /// </summary>
    public class AeroElementDataValidationResult
    {
        /// <summary>
        /// Gets the name of the feature class.
        /// </summary>
        /// <value>
        /// The name of the feature class.
        /// </value>
        public string FeatureClassName { get; private set; }

        /// <summary>
        /// Gets the missing fields.
        /// </summary>
        /// <value>
        /// The missing fields.
        /// </value>
        public List<string> MissingFields { get; private set; }

        /// <summary>
        /// Gets the missing relationships.
        /// </summary>
        /// <value>
        /// The missing relationships.
        /// </value>
        public List<string> MissingRelationships { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="AeroElementDataValidationResult"/> is passed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if passed; otherwise, <c>false</c>.
        /// </value>
        public bool Passed { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [with warnings].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [with warnings]; otherwise, <c>false</c>.
        /// </value>
        public bool WithWarnings { get; private set; }

        /// <summary>
        /// Gets the warnings.
        /// </summary>
        /// <value>
        /// The warnings.
        /// </value>
        public List<string> Warnings { get; private set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="AeroElementDataValidationResult"/> class.
        /// </summary>
        /// <param name="featureClassName">Name of the feature class.</param>
        /// <param name="passed">if set to <c>true</c> [passed].</param>
        /// <param name="warnings">if set to <c>true</c> [warnings].</param>
        public AeroElementDataValidationResult(string featureClassName, bool passed, bool warnings = false)
        {
            FeatureClassName = featureClassName;
            Passed = passed;
            WithWarnings = warnings;
            // The lists start empty rather than null, so callers can enumerate them without
            // checking.
            MissingFields = new List<string>();
            MissingRelationships = new List<string>();
            Warnings = new List<string>();
        }

        /// <summary>
        /// add a missing field
        /// </summary>
        /// <param name="missingField">The missing field.</param>
        public void AddMissingField(string missingField)
        {
            // Null or empty names are silently dropped, so the list holds only non-empty entries;
            // duplicates are kept.
            if (!string.IsNullOrEmpty(missingField))
            {
                MissingFields.Add(missingField);
            }
        }

        /// <summary>
        /// Adds the missing relationship.
        /// </summary>
        /// <param name="missingRelationship">The missing relationship.</param>
        public void AddMissingRelationship(string missingRelationship)
        {
            // Same rule as for fields: null or empty values are ignored and duplicates are kept.
            if (!string.IsNullOrEmpty(missingRelationship))
            {
                MissingRelationships.Add(missingRelationship);
            }
        }

        /// <summary>
        /// Adds a warning message.
        /// </summary>
        /// <param name="warning">The warning.</param>
        public void AddWarning(string warning)
        {
            // Null or empty warnings are ignored. Adding a warning does not set WithWarnings.
            if (!string.IsNullOrEmpty(warning))
            {
                Warnings.Add(warning);
            }
        }
    }
}
