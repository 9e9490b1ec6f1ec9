// Stand-in for the vendor's product library file collection.
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class CKBFileCollectionClass : ICKBFileCollection
    {
        private readonly List<ICKBFile> m_items = new List<ICKBFile>();

        public int Count { get { return m_items.Count; } }

        public ICKBFile Item(int lIndex) { return m_items[lIndex]; }

        internal void Add(ICKBFile ipFile) { m_items.Add(ipFile); }
    }
}
