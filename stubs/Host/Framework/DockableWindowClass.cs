// Stand-in for the host's dockable window (framework): the window around a registered IDockableWindowDef;
// showing it shows the definition's child window (its control, found from the handle it gives).
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Framework
{
    [System.Runtime.InteropServices.Guid("03A16116-3FEB-4DBC-89CD-32DEF84B3AC6")]
    public class DockableWindowClass : IDockableWindow
    {
        private readonly IDockableWindowDef m_def;
        private readonly UID m_id;
        private bool m_visible;
        private Form m_frame;

        public DockableWindowClass(IDockableWindowDef def, UID id) { m_def = def; m_id = id; }

        public string Caption { get { return m_def.Caption; } }
        public string Name { get { return m_def.Name; } }
        public UID ID { get { return m_id; } }
        public object UserData { get { return m_def.UserData; } }
        public bool IsVisible() { return m_visible; }
        public void Dock(int dockFlags) { }

        public void Show(bool Show)
        {
            m_visible = Show;
            Control child = m_def.ChildHWND == 0 ? null : Control.FromHandle(new IntPtr(m_def.ChildHWND));
            if (child == null) return;
            if (Show)
            {
                if (m_frame == null)
                {
                    m_frame = new Form { Text = Caption, ShowInTaskbar = false };
                    // A form as child (a modeless dialog) is set in the frame as a plain control.
                    Form childForm = child as Form;
                    if (childForm != null)
                    {
                        childForm.TopLevel = false;
                        childForm.FormBorderStyle = FormBorderStyle.None;
                        childForm.Visible = true;
                    }
                    child.Dock = DockStyle.Fill;
                    m_frame.Controls.Add(child);
                }
                m_frame.Show();
            }
            else if (m_frame != null) m_frame.Hide();
        }
    }
}
