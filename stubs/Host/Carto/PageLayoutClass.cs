// Stand-in for the host's PageLayout coclass (carto): the layout view: its page, its elements (map frames,
// surrounds, graphics) and the focus map (the map of the first map frame, or the one set).
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("DCF338EF-16C5-4977-9591-3AB999CFEE63")]
    public class PageLayoutClass : ViewBase, IPageLayout
    {
        private readonly PageClass m_page = new PageClass();
        private IMap m_focusMap;

        public PageLayoutClass()
        {
            double w, h;
            m_page.QuerySize(out w, out h);
            IEnvelope env = new EnvelopeClass();
            env.PutCoords(0, 0, w, h);
            m_screen.DisplayTransformation.Units = m_page.Units;
            Extent = env;
        }

        public IPage Page { get { return m_page; } }
        public double ZoomPercent { get; private set; } = 100;
        public void ZoomToPercent(int percent) { ZoomPercent = percent; }
        public void ZoomToWhole() { ZoomPercent = 100; }
        public object RulerSettings { get; set; }

        public override IMap FocusMap
        {
            get
            {
                if (m_focusMap != null) return m_focusMap;
                foreach (IElement e in m_elements)
                    if (e is IMapFrame) return ((IMapFrame)e).Map;
                return null;
            }
            set
            {
                m_focusMap = value;
                RaiseFocusMapChanged();
            }
        }
    }
}
