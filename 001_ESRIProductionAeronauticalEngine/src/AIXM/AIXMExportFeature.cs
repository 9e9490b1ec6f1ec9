using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// An exported row: its field values by lower-cased field name, and its related records.
    /// </summary>
    internal class AIXMExportFeature
    {
        public string TableName { get; private set; }
        public Dictionary<string, string> Data { get; private set; }
        public AIXMExportFeatureSupplement SupplementalData { get; private set; }

        public AIXMExportFeature(string tableName, Dictionary<string, string> data, AIXMExportFeatureSupplement supplementalData)
        {
            TableName = tableName;
            Data = data;
            SupplementalData = supplementalData;
        }
    }
}
