// Stand-in for the host's toolbar control (controls): a WinForms control; it holds no commands here.
using System.ComponentModel;
using System.Windows.Forms;

namespace ESRI.ArcGIS.Controls
{
    public class AxToolbarControl : Control, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
