// Stand-in for the vendor's graphic table engine content elements of a cell.
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class GteCellContentElementsClass : IGteCellContentElements
    {
        private readonly List<IGteCellContentElement> m_items = new List<IGteCellContentElement>();

        public int ElementsCount { get { return m_items.Count; } }

        public IGteCellContentElement get_element(int Index) { return m_items[Index]; }

        public void AddElement(IGteCellContentElement ipElement) { m_items.Add(ipElement); }

        public void DeleteAllElements() { m_items.Clear(); }
    }
}
