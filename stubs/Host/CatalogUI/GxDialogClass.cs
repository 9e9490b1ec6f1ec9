// Stand-in for the host's GxDialog coclass (catalog UI): the catalog browse dialog, open or save, with
// its filters; shown as a GxDialogForm.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;

namespace ESRI.ArcGIS.CatalogUI
{
    [ComVisible(true), Guid("6B8D0F2A-4C5E-4B7A-99BD-8D0F2A4C6E57")]
    public class GxDialogClass : GxDialog, IGxDialog, IGxObjectFilterCollection
    {
        private IGxObjectFilter m_filter;
        internal readonly List<IGxObjectFilter> Filters = new List<IGxObjectFilter>();

        public string Title { get; set; }
        public string Name { get; set; }
        public string ButtonCaption { get; set; }
        public bool AllowMultiSelect { get; set; }
        public bool RememberLocation { get; set; }
        public object StartingLocation { get; set; }
        public IGxObject FinalLocation { get; private set; }
        public bool ReplacingObject { get; private set; }

        public IGxObjectFilter ObjectFilter
        {
            get { return m_filter; }
            set
            {
                m_filter = value;
                if (value != null && !Filters.Contains(value)) Filters.Insert(0, value);
            }
        }

        public void AddFilter(IGxObjectFilter filter, bool @default)
        {
            if (!Filters.Contains(filter)) Filters.Add(filter);
            if (@default || m_filter == null) m_filter = filter;
        }

        public void RemoveAllFilters()
        {
            Filters.Clear();
            m_filter = null;
        }

        private static IWin32Window Owner(int parentWindow)
        {
            if (parentWindow == 0) return null;
            // Control.FromHandle returns null for a handle that no WinForms control of this
            // process owns, so the form is then shown with no owner; the real dialog takes any
            // window handle as its parent.
            return Control.FromHandle(new System.IntPtr(parentWindow));
        }

        public bool DoModalOpen(int parentWindow, out IEnumGxObject Selection)
        {
            using (GxDialogForm form = new GxDialogForm(this, false))
            {
                bool ok = form.ShowDialog(Owner(parentWindow)) == DialogResult.OK;
                FinalLocation = form.Location;
                Selection = ok ? new GxEnum(form.Chosen) : null;
                if (ok && form.Chosen.Count > 0) StartingLocation = form.Location != null ? form.Location.FullName : null;
                return ok;
            }
        }

        public bool DoModalSave(int parentWindow)
        {
            using (GxDialogForm form = new GxDialogForm(this, true))
            {
                bool ok = form.ShowDialog(Owner(parentWindow)) == DialogResult.OK;
                FinalLocation = form.Location;
                if (ok)
                {
                    Name = form.ObjectName;
                    bool exists = false;
                    if (m_filter != null) m_filter.CanSaveObject(form.Location, Name, ref exists);
                    ReplacingObject = exists;
                }
                return ok;
            }
        }
    }
}
