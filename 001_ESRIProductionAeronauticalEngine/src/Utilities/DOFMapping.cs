using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// This is a class to hold information about mapping the DOF other attributes.
    /// </summary>
    internal class DOFMapping
    {
        /// <summary>
        /// Gets the name of the DOF property.
        /// </summary>
        /// <value>The name of the DOF property.</value>
        public string DOFPropertyName { get; private set; }
        /// <summary>
        /// Gets the key values.
        /// </summary>
        /// <value>The key values.</value>
        public Dictionary<string, string> KeyValues { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DOFMapping"/> class.
        /// </summary>
        /// <param name="dofPropertyName">Name of the dof property.</param>
        /// <param name="keyValues">The key values.</param>
        public DOFMapping(string dofPropertyName, Dictionary<string,string> keyValues)
        {
            // The dictionary is stored by reference, not copied. Keys are matched
            // case-insensitively by callers in DOF.
            DOFPropertyName = dofPropertyName;
            KeyValues = keyValues;
        }
    }
}
