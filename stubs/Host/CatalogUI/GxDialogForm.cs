// Stand-in for the host's catalog browse window (catalog UI): a plain WinForms window listing the
// catalog objects of one location that the dialog's filter shows; the user opens containers, and
// chooses what the filter lets them choose (or names a new object when saving).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;

namespace ESRI.ArcGIS.CatalogUI
{
    public class GxDialogForm : Form
    {
        private readonly GxDialogClass m_dialog;
        private readonly bool m_save;
        private readonly TextBox m_location = new TextBox();
        private readonly Button m_up = new Button();
        private readonly ListView m_list = new ListView();
        private readonly TextBox m_name = new TextBox();
        private readonly ComboBox m_filters = new ComboBox();
        private readonly Button m_ok = new Button();
        private readonly Button m_cancel = new Button();
        private IGxObject m_current;

        public List<IGxObject> Chosen = new List<IGxObject>();
        public IGxObject Location { get { return m_current; } }
        public string ObjectName { get { return m_name.Text; } }

        public GxDialogForm(GxDialogClass dialog, bool save)
        {
            m_dialog = dialog;
            m_save = save;
            Text = dialog.Title ?? (save ? "Save" : "Open");
            ClientSize = new Size(520, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;

            m_location.SetBounds(8, 8, 440, 22);
            m_location.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_location.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Navigate(m_location.Text); };
            m_up.SetBounds(456, 7, 56, 24);
            m_up.Text = "Up";
            m_up.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_up.Click += (s, e) => Up();

            m_list.SetBounds(8, 38, 504, 230);
            m_list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_list.View = View.Details;
            m_list.FullRowSelect = true;
            m_list.HideSelection = false;
            m_list.MultiSelect = dialog.AllowMultiSelect;
            m_list.Columns.Add("Name", 320);
            m_list.Columns.Add("Type", 160);
            m_list.DoubleClick += (s, e) => Activate(Selected());
            m_list.SelectedIndexChanged += (s, e) => { IGxObject o = Selected(); if (o != null && !(o is IGxObjectContainer)) m_name.Text = o.Name; };

            Label nameLabel = new Label { Text = "Name:", AutoSize = true };
            nameLabel.SetBounds(8, 280, 60, 20);
            nameLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            m_name.SetBounds(80, 276, 340, 22);
            m_name.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_name.Text = dialog.Name ?? "";
            Label typeLabel = new Label { Text = "Show of type:", AutoSize = true };
            typeLabel.SetBounds(8, 312, 70, 20);
            typeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            m_filters.SetBounds(80, 308, 340, 22);
            m_filters.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_filters.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (IGxObjectFilter f in dialog.Filters) m_filters.Items.Add(f.Description);
            if (m_filters.Items.Count > 0) m_filters.SelectedIndex = Math.Max(0, dialog.Filters.IndexOf(dialog.ObjectFilter));
            m_filters.SelectedIndexChanged += (s, e) => { dialog.ObjectFilter = dialog.Filters[m_filters.SelectedIndex]; Fill(); };

            m_ok.SetBounds(432, 275, 80, 24);
            m_ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_ok.Text = dialog.ButtonCaption ?? (save ? "Save" : "Add");
            m_ok.Click += (s, e) => Accept();
            m_cancel.SetBounds(432, 307, 80, 24);
            m_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_cancel.Text = "Cancel";
            m_cancel.DialogResult = DialogResult.Cancel;
            AcceptButton = m_ok;
            CancelButton = m_cancel;

            Controls.AddRange(new Control[] { m_location, m_up, m_list, nameLabel, m_name, typeLabel, m_filters, m_ok, m_cancel });
            string start = dialog.StartingLocation as string;
            Navigate(!string.IsNullOrEmpty(start) && (Directory.Exists(start) || File.Exists(start)) ? start : Directory.GetCurrentDirectory());
        }

        private IGxObject Selected()
        {
            return m_list.SelectedItems.Count > 0 ? (IGxObject)m_list.SelectedItems[0].Tag : null;
        }

        public void Navigate(string path)
        {
            if (Directory.Exists(path) || File.Exists(path)) Show(GxItem.For(Path.GetFullPath(path), null));
        }

        private void Show(IGxObject o)
        {
            m_current = o;
            m_location.Text = o.FullName;
            Fill();
        }

        private void Up()
        {
            if (m_current == null) return;
            if (m_current.Parent != null) { Show(m_current.Parent); return; }
            DirectoryInfo parent = Directory.GetParent(m_current.FullName.TrimEnd('/', '\\'));
            if (parent != null) Show(GxItem.For(parent.FullName, null));
        }

        private void Fill()
        {
            m_list.Items.Clear();
            IGxObjectContainer c = m_current as IGxObjectContainer;
            if (c == null) return;
            IEnumGxObject e = c.Children;
            IGxObjectFilter filter = m_dialog.ObjectFilter;
            for (IGxObject o = e.Next(); o != null; o = e.Next())
            {
                if (filter != null && !filter.CanDisplayObject(o)) continue;
                ListViewItem item = new ListViewItem(new[] { o.Name, o.Category });
                item.Tag = o;
                m_list.Items.Add(item);
            }
        }

        private bool CanChoose(IGxObject o)
        {
            esriDoubleClickResult r = esriDoubleClickResult.esriDCRDefault;
            // The double-click result the filter writes to r is dropped here, unlike the real
            // dialog, which reads it to decide whether a double-click shows an object's children
            // or chooses it and closes; here Activate chooses anything the filter accepts,
            // container or not.
            return m_dialog.ObjectFilter == null || m_dialog.ObjectFilter.CanChooseObject(o, ref r);
        }

        private void Activate(IGxObject o)
        {
            if (o == null) return;
            if (!m_save && CanChoose(o))
            {
                Chosen.Clear();
                Chosen.Add(o);
                DialogResult = DialogResult.OK;
                return;
            }
            if (o is IGxObjectContainer) Show(o);
        }

        private void Accept()
        {
            if (m_save)
            {
                bool exists = false;
                if (m_dialog.ObjectFilter != null && !m_dialog.ObjectFilter.CanSaveObject(m_current, m_name.Text, ref exists)) return;
                DialogResult = DialogResult.OK;
                return;
            }
            Chosen.Clear();
            foreach (ListViewItem item in m_list.SelectedItems)
                if (CanChoose((IGxObject)item.Tag)) Chosen.Add((IGxObject)item.Tag);
            if (Chosen.Count == 0 && m_name.Text.Length > 0)
            {
                string p = Path.Combine(m_current.FullName, m_name.Text);
                if (File.Exists(p) || Directory.Exists(p))
                {
                    IGxObject o = GxItem.For(p, m_current);
                    if (CanChoose(o)) Chosen.Add(o);
                }
            }
            if (Chosen.Count > 0) DialogResult = DialogResult.OK;
        }
    }
}
