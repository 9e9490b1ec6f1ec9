// Stand-in for the host's map control (controls): a WinForms control holding its own map as the active view;
// nothing is drawn.
using System.ComponentModel;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;

namespace ESRI.ArcGIS.Controls
{
    public class AxMapControl : Control, ISupportInitialize
    {
        private readonly MapClass m_map = new MapClass();

        public AxHost.State OcxState { get; set; }
        public IActiveView ActiveView { get { return m_map; } }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
