// Stand-in for the host's EnumElement coclass (carto): an enumeration over a list of elements that can be added to.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("13723A78-3A1E-4916-ADCB-4871EF762524")]
    public class EnumElementClass : IEnumElement, IEditEnumElement
    {
        private readonly List<IElement> m_elements;
        private int m_next;

        public EnumElementClass() { m_elements = new List<IElement>(); }
        public EnumElementClass(IEnumerable<IElement> elements) { m_elements = new List<IElement>(elements); }

        public IElement Next() { return m_next < m_elements.Count ? m_elements[m_next++] : null; }
        public void Reset() { m_next = 0; }
        public void Add(object element) { if (element is IElement) m_elements.Add((IElement)element); }
    }
}
