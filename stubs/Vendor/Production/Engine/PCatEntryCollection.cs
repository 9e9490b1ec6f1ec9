// Stand-in for the vendor product catalog's entry collections (solutions, classes, series, products, instances, AOIs).
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class PCatEntryCollection : IPCatSolutionCollection, IPCatClassCollection, IPCatSeriesCollection,
        IPCatProductCollection, IPCatInstanceCollection, IPCatAOICollection
    {
        private readonly List<object> m_items = new List<object>();

        public int Count { get { return m_items.Count; } }

        public void Add(object oEntry) { m_items.Add(oEntry); }

        IPCatSolution IPCatSolutionCollection.Item(int lIndex) { return (IPCatSolution)m_items[lIndex]; }
        IPCatClass IPCatClassCollection.Item(int lIndex) { return (IPCatClass)m_items[lIndex]; }
        IPCatSeries IPCatSeriesCollection.Item(int lIndex) { return (IPCatSeries)m_items[lIndex]; }
        IPCatProduct IPCatProductCollection.Item(int lIndex) { return (IPCatProduct)m_items[lIndex]; }
        IPCatInstance IPCatInstanceCollection.Item(int lIndex) { return (IPCatInstance)m_items[lIndex]; }
        IPCatAOI IPCatAOICollection.Item(int lIndex) { return (IPCatAOI)m_items[lIndex]; }

        /// <summary>The entry at the index (a solution or a class).</summary>
        public IPCatEntry Entry(int lIndex) { return (IPCatEntry)m_items[lIndex]; }
    }
}
