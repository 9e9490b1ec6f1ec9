// Stand-in for the vendor's product catalog collection of entry-file relationships.
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class PCatEntryFileRelationshipCollectionClass : IPCatEntryFileRelationshipCollection
    {
        private readonly List<IPCatEntryFileRelationship> m_items = new List<IPCatEntryFileRelationship>();

        public int Count { get { return m_items.Count; } }

        public IPCatEntryFileRelationship Item(int lIndex) { return m_items[lIndex]; }

        internal void Add(IPCatEntryFileRelationship ipRelationship) { m_items.Add(ipRelationship); }
    }
}
