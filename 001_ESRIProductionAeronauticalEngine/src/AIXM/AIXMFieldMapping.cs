/*
 * Pairs a table name with a string-to-string field dictionary; the constructor sets both, and they
 * are read through properties.
 */
using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    internal class AIXMFieldMapping
    {
        public string TableName { get; private set; }
        public Dictionary<string, string> Fields { get; private set; }

        public AIXMFieldMapping(string tableName, Dictionary<string, string> fields)
        {
            this.TableName = tableName;
            this.Fields = fields;
        }
    }
}
