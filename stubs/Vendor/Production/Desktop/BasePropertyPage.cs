// Stand-in for the vendor framework's base property page: a host property page shown through its form. It applies
// to objects of its class type; the first such object is handed to the form and the edits are applied back to it.
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Desktop
{
    public class BasePropertyPage : IComPropertyPage
    {
        protected Type m_clsType;
        protected string m_strTitle;
        protected BasePropertyPageForm m_ipForm;
        private object m_ipObject;

        public BasePropertyPage()
        {
        }

        public string Title { get { return m_strTitle; } set { m_strTitle = value; } }

        public int Priority { get; set; }

        public int Width { get { return m_ipForm == null ? 0 : m_ipForm.Width; } }

        public int Height { get { return m_ipForm == null ? 0 : m_ipForm.Height; } }

        public string HelpFile { get { return string.Empty; } }

        public int get_HelpContextID(int intControlID) { return 0; }

        public bool IsPageDirty { get { return m_ipForm != null && m_ipForm.IsDirty(); } }

        public IComPropertyPageSite PageSite
        {
            set { if (m_ipForm != null) m_ipForm.PageSite = value; }
        }

        /// <summary>True when one of the objects is of the page's class type.</summary>
        public virtual bool Applies(ISet objects)
        {
            return FindObject(objects) != null;
        }

        public virtual void SetObjects(ISet objects)
        {
            m_ipObject = FindObject(objects);
            if (m_ipForm != null && m_ipObject != null)
                m_ipForm.Initialize(m_ipObject);
        }

        public virtual int Activate()
        {
            return m_ipForm == null ? 0 : m_ipForm.Handle.ToInt32();
        }

        public virtual void Deactivate()
        {
            if (m_ipForm != null)
                m_ipForm.Hide();
        }

        public virtual void Apply()
        {
            if (m_ipForm != null && m_ipObject != null)
            {
                m_ipForm.Apply(m_ipObject);
                m_ipForm.ClearDirty();
            }
        }

        public virtual void Cancel()
        {
        }

        public virtual void Show()
        {
            if (m_ipForm != null)
                m_ipForm.Show();
        }

        public virtual void Hide()
        {
            if (m_ipForm != null)
                m_ipForm.Hide();
        }

        private object FindObject(ISet objects)
        {
            if (objects == null)
                return null;
            objects.Reset();
            for (object o = objects.Next(); o != null; o = objects.Next())
            {
                if (m_clsType == null || m_clsType.IsInstanceOfType(o))
                    return o;
            }
            return null;
        }
    }
}
