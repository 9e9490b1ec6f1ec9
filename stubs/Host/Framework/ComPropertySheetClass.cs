// Stand-in for the host's ComPropertySheet coclass (framework): the property sheet holding property pages.
// Editing hands the objects to the pages that apply to them, activates and shows them, and applies them as
// the OK button does; the sheet itself is not shown, since no one is there to press OK.
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Framework
{
    [System.Runtime.InteropServices.Guid("56CF39EE-FC82-4EBC-8DEE-81B54896C519")]
    public class ComPropertySheetClass : IComPropertySheet, IComPropertyPageSite
    {
        private readonly List<IComPropertyPage> m_pages = new List<IComPropertyPage>();

        public string Title { get; set; }
        public void AddPage(IComPropertyPage Page) { m_pages.Add(Page); }
        public void PageChanged() { }

        public bool EditProperties(ISet objects, int parentWindow)
        {
            bool any = false;
            foreach (IComPropertyPage page in m_pages)
            {
                objects.Reset();
                if (!page.Applies(objects)) continue;
                any = true;
                page.PageSite = this;
                objects.Reset();
                page.SetObjects(objects);
                page.Activate();
                page.Show();
                page.Apply();
                page.Hide();
                page.Deactivate();
            }
            return any;
        }
    }
}
