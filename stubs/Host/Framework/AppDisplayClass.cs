// Stand-in for the host's application display (display): the screen display of the document's active view.
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Display;

namespace ESRI.ArcGIS.Framework
{
    [System.Runtime.InteropServices.Guid("BA3AF92D-EFFC-498A-8827-90D82F2415B0")]
    public class AppDisplayClass : IAppDisplay
    {
        private readonly IMxDocument m_document;

        public AppDisplayClass(IMxDocument document) { m_document = document; }

        public IScreenDisplay FocusScreen { get { return m_document.ActiveView.ScreenDisplay; } }
        public IDisplayTransformation DisplayTransformation { get { return FocusScreen.DisplayTransformation; } }
        public void RefreshDisplay() { }
    }
}
