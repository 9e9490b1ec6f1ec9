// Stand-in for the host's Page (carto): the layout's paper size and units (letter, inches, by default).
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("F6D59224-728A-4333-9520-7C29A043C4AB")]
    public class PageClass : IPage
    {
        private double m_width = 8.5, m_height = 11;

        public esriUnits Units { get; set; } = esriUnits.esriInches;
        public int FormID { get; set; }
        public short Orientation { get; set; } = 1;

        public void QuerySize(out double Width, out double Height) { Width = m_width; Height = m_height; }
        public void PutCustomSize(double Width, double Height) { m_width = Width; m_height = Height; }
    }
}
