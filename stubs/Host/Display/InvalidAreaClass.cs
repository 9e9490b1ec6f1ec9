// Stand-in for the host's InvalidArea coclass (display): collects what is to be redrawn; nothing is drawn.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Display
{
    [System.Runtime.InteropServices.Guid("8C2F5D4E-71A3-4B9E-9E21-5A7C0D3B6F18")]
    public class InvalidAreaClass : IInvalidArea, InvalidArea
    {
        private readonly List<object> m_items = new List<object>();

        public IScreenDisplay Display { get; set; }
        public void Add(object obj) { m_items.Add(obj); }
        public void Invalidate(short screenCache) { m_items.Clear(); }
    }
}
