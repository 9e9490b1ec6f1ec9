// Stand-in for the vendor's feature builder collection of the significant points of a geometry.
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class FBPointPropertiesCollectionClass : IFBPointPropertiesCollection
    {
        private readonly List<IFBPointProperties> m_items = new List<IFBPointProperties>();

        public int Count { get { return m_items.Count; } }

        public void Add(IFBPointProperties ipPointProperties) { m_items.Add(ipPointProperties); }

        public IFBPointProperties GetProperties(int iIndex) { return m_items[iIndex]; }
    }
}
