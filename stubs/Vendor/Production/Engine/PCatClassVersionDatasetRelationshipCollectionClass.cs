// Stand-in for the vendor's product catalog collection of class version-dataset relationships.
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class PCatClassVersionDatasetRelationshipCollectionClass : IPCatClassVersionDatasetRelationshipCollection
    {
        private readonly List<IPCatClassVersionDatasetRelationship> m_items = new List<IPCatClassVersionDatasetRelationship>();

        public int Count { get { return m_items.Count; } }

        public IPCatClassVersionDatasetRelationship Item(int lIndex) { return m_items[lIndex]; }

        internal void Add(IPCatClassVersionDatasetRelationship ipRelationship) { m_items.Add(ipRelationship); }
    }
}
