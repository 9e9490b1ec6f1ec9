// Stand-in for the vendor framework's UnitConversionsCollection coclass: the unit conversion rules (rows of the product library's PLTS_UCE_CONVERSIONS table).
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class UnitConversionsCollectionClass : IUnitConversionsCollection
    {
        private readonly List<IRow> m_rows = new List<IRow>();

        public UnitConversionsCollectionClass()
        {
        }

        /// <summary>The rules held in the rows of the table.</summary>
        public UnitConversionsCollectionClass(ITable ipTable)
        {
            ICursor cursor = ipTable.Search(null, false);
            for (IRow row = cursor.NextRow(); row != null; row = cursor.NextRow())
                m_rows.Add(row);
        }

        public int Count { get { return m_rows.Count; } }
    }
}
