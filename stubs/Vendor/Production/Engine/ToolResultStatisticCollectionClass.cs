// Stand-in for the vendor framework's tool result statistic collection: the statistics of a tool run, found by
// position or by group keyword and layer name.
using System;
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class ToolResultStatisticCollectionClass : IToolResultStatisticCollection
    {
        private readonly List<IToolResultStatistic> m_items = new List<IToolResultStatistic>();

        public int Count { get { return m_items.Count; } }
        public IToolResultStatistic GetItem(int Index) { return m_items[Index]; }
        public void SetItem(int Index, IToolResultStatistic ipStatistic) { m_items[Index] = ipStatistic; }
        public void Add(IToolResultStatistic ipStatistic) { m_items.Add(ipStatistic); }

        /// <summary>The position of the statistic of the group and layer; -1 when there is none.</summary>
        public int GetIndex(string sGroupKeyword, string sLayerName)
        {
            return m_items.FindIndex(s => string.Equals(s.GroupKeyword, sGroupKeyword, StringComparison.OrdinalIgnoreCase)
                                        && string.Equals(s.LayerName, sLayerName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
