// Stand-in for the control suite's popup container: holds the control a drop-down button shows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraPopupControlContainer : Component
    {
        public UltraPopupControlContainer()
        {
        }

        public UltraPopupControlContainer(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        /// <summary>The control shown when the popup opens.</summary>
        public Control PopupControl { get; set; }

        private static readonly List<UltraPopupControlContainer> s_containers = new List<UltraPopupControlContainer>();
        private ToolStripDropDown m_dropDown;

        /// <summary>Before the popup opens (it can be cancelled).</summary>
        public event CancelEventHandler Opening;
        public event EventHandler Opened;
        public event EventHandler Closed;

        /// <summary>Shows the popup control below the owner control.</summary>
        public void Show(Control owner)
        {
            CancelEventArgs e = new CancelEventArgs();
            if (Opening != null)
                Opening(this, e);
            if (e.Cancel || PopupControl == null)
                return;
            lock (s_containers)
                if (!s_containers.Contains(this))
                    s_containers.Add(this);
            // a popup control is kept hidden on its form until it drops down
            PopupControl.Visible = true;
            m_dropDown = new ToolStripDropDown();
            // The popup control may lie hidden on its form; it is shown in the popup.
            PopupControl.Visible = true;
            m_dropDown.Items.Add(new ToolStripControlHost(PopupControl));
            m_dropDown.Closed += (sender, args) =>
            {
                m_dropDown = null;
                if (Closed != null)
                    Closed(this, EventArgs.Empty);
            };
            m_dropDown.Show(owner, 0, owner.Height);
            if (Opened != null)
                Opened(this, EventArgs.Empty);
        }

        /// <summary>Closes the popup when it is open.</summary>
        public void Close()
        {
            if (m_dropDown != null)
                m_dropDown.Close();
        }

        /// <summary>The container whose popup control is the control (or holds it), or null.</summary>
        public static UltraPopupControlContainer FromControl(Control control)
        {
            lock (s_containers)
                for (Control c = control; c != null; c = c.Parent)
                    foreach (UltraPopupControlContainer container in s_containers)
                        if (container.PopupControl == c)
                            return container;
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            lock (s_containers)
                s_containers.Remove(this);
            base.Dispose(disposing);
        }
    }
}
