// Stand-in for the vendor's production (replication) environment collections of extraction queries.
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class PNQueryCollectionClass : IPNClassVersionQueryCollection, IPNExtractionQueryCollection
    {
        private readonly List<object> m_items = new List<object>();

        /// <summary>
        /// Nothing fills the list, so this stub's collections are always empty, unlike the
        /// framework's, which hold queries.
        /// </summary>
        public int Count { get { return m_items.Count; } }

        IPNQuery IPNClassVersionQueryCollection.Item(int lIndex) { return (IPNQuery)m_items[lIndex]; }

        IPNExtractionQuery IPNExtractionQueryCollection.Item(int lIndex) { return (IPNExtractionQuery)m_items[lIndex]; }
    }
}
