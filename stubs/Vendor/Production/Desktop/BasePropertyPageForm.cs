// Stand-in for the vendor framework's property page form: the page's controls; it is told the object to show
// (Initialize), writes the edits back (Apply) and tells its page site when it changed (SetDirty).
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Desktop
{
    public class BasePropertyPageForm : Form
    {
        private bool m_bDirty;

        public BasePropertyPageForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
        }

        /// <summary>The site of the page that shows this form.</summary>
        public IComPropertyPageSite PageSite { get; set; }

        public virtual void Initialize(object ipUnknown)
        {
        }

        public virtual void Apply(object ipUnknown)
        {
        }

        public bool IsDirty()
        {
            return m_bDirty;
        }

        /// <summary>Marks the page changed and tells the page site.</summary>
        protected void SetDirty()
        {
            m_bDirty = true;
            if (PageSite != null)
                PageSite.PageChanged();
        }

        /// <summary>Marks the page unchanged (e.g. once it shows what was loaded).</summary>
        protected void SetClean()
        {
            m_bDirty = false;
        }

        /// <summary>Marks the page unchanged (after it was applied).</summary>
        internal void ClearDirty()
        {
            m_bDirty = false;
        }
    }
}
