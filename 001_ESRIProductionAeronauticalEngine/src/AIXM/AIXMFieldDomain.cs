using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM 
{
    /// <summary>
    /// Maps incoming values to stored values for one field of one table.
    /// </summary>
    internal class AIXMFieldDomain
    {
        public string FieldName { get; private set; }
        public string TableName { get; private set; }
        /// <summary>
        /// The keys are the incoming values; AIXMDomainOverride lower-cases each value before
        /// looking it up.
        /// </summary>
        public Dictionary<string, string> Domain { get; private set; }

        /// <summary>
        /// Create a field domain override for a given table
        /// </summary>
        /// <param name="tableName">The name of the target table</param>
        /// <param name="fieldName">The name of the field to override upon</param>
        /// <param name="domain">Input to output domain map</param>
        public AIXMFieldDomain(string tableName, string fieldName, Dictionary<string, string> domain)
        {
            FieldName = fieldName;
            TableName = tableName;
            Domain = domain;
        }
    }
}
