// Stand-in for the host's text element property page (CartoUI): applies to text elements; the page's controls
// are not there, so applying it changes nothing.
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.CartoUI
{
    [System.Runtime.InteropServices.Guid("6FFE881F-34E1-4E7F-A2E3-1E4512D5F305")]
    public class TextElementPropertyPageClass : IComPropertyPage
    {
        private ISet m_objects;

        public string Title { get; set; } = "Text";
        public int Width { get { return 400; } }
        public int Height { get { return 300; } }
        public string HelpFile { get { return null; } }
        public int get_HelpContextID(int intControlID) { return 0; }
        public int Priority { get; set; }
        /// <summary>
        /// The page is never dirty in this stub, so a sheet never sees changes waiting to be
        /// applied; in ArcObjects this turns true once the user edits the page.
        /// </summary>
        public bool IsPageDirty { get { return false; } }
        public IComPropertyPageSite PageSite { set { } }

        public bool Applies(ISet ipObjects)
        {
            ipObjects.Reset();
            for (object o = ipObjects.Next(); o != null; o = ipObjects.Next()) if (o is ITextElement) return true;
            return false;
        }

        public void SetObjects(ISet ipObjects) { m_objects = ipObjects; }
        public int Activate() { return 0; }
        public void Deactivate() { }
        public void Apply() { }
        public void Cancel() { }
        public void Show() { }
        public void Hide() { }
    }
}
