// Stand-in for the host's ModelessFrame coclass (framework): a modeless window around a form; making it
// visible shows the form (without an owner window).
using System.Windows.Forms;

namespace ESRI.ArcGIS.Framework
{
    [System.Runtime.InteropServices.Guid("1B9935C3-B54C-41CB-B524-C49815646986")]
    public class ModelessFrameClass : IModelessFrame
    {
        private Form m_form;
        private bool m_visible;

        public void Create(object hWndOrForm) { m_form = hWndOrForm as Form; }
        public string Caption { get; set; }

        public bool Visible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                if (m_form == null) return;
                if (Caption != null) m_form.Text = Caption;
                if (value) m_form.Show(); else m_form.Hide();
            }
        }
    }
}
