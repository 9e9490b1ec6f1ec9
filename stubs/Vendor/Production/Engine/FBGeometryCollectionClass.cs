// Stand-in for the vendor's feature builder geometry collection coclass.
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class FBGeometryCollectionClass : IFBGeometryCollection
    {
        private readonly List<IFBGeometry> m_items = new List<IFBGeometry>();

        public int Count { get { return m_items.Count; } }

        public void Add(IFBGeometry ipFBGeometry) { m_items.Add(ipFBGeometry); }

        public IFBGeometry GetFBGeometry(int iIndex) { return m_items[iIndex]; }

        public void RemoveAll() { m_items.Clear(); }
    }
}
