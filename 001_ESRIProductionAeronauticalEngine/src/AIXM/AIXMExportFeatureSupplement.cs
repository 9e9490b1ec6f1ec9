using System.Collections.Generic;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The related records of an exported row, each keyed "table.field" in lower case; a record
    /// from a feature class names its geometry in SubShapes by its "shape" value.
    /// </summary>
    internal class AIXMExportFeatureSupplement
    {
        public List<Dictionary<string, string>> Data { get; private set; }
        public Dictionary<string, IGeometry> SubShapes { get; private set; }
        public IGeometry Shape { get; set; }

        public AIXMExportFeatureSupplement()
        {
            Data = new List<Dictionary<string, string>>();
            SubShapes = new Dictionary<string, IGeometry>();
        }

        public AIXMExportFeatureSupplement(Dictionary<string, string> record)
            : this()
        {
            Data.Add(record);
        }

        /// <summary>
        /// The first non-empty value of the key among the records.
        /// </summary>
        public bool TrySearch(string key, out string value)
        {
            foreach (Dictionary<string, string> record in Data)
            {
                if (record.TryGetValue(key, out value) && !string.IsNullOrEmpty(value))
                    return true;
            }
            value = null;
            return false;
        }
    }
}
