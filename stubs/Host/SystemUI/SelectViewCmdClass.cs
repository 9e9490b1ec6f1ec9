// Stand-in for the host's Select Elements tool (SystemUI): selects the graphic elements of the active view
// under the mouse (within the search tolerance), or inside the rectangle dragged.
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.SystemUI
{
    [System.Runtime.InteropServices.Guid("57EBF124-D704-4C6D-AE74-837B17E2D493")]
    public class SelectViewCmdClass : ICommand, ITool, IToolControl
    {
        private IApplication m_app;

        public bool Enabled { get { return m_app != null; } }
        public bool Checked { get { return false; } }
        public string Name { get { return "PageLayout_SelectTool"; } }
        public string Caption { get { return "Select Elements"; } }
        public string Tooltip { get { return Caption; } }
        public string Message { get { return "Select, resize and move graphic elements"; } }
        public string HelpFile { get { return null; } }
        public int HelpContextID { get { return 0; } }
        public int Bitmap { get { return 0; } }
        public string Category { get { return "Graphics"; } }
        public int Cursor { get { return 0; } }

        public void OnCreate(object Hook) { m_app = Hook as IApplication; }
        public void OnClick() { }

        public void OnMouseDown(int Button, int Shift, int X, int Y)
        {
            IMxDocument doc = (IMxDocument)m_app.Document;
            IActiveView view = doc.ActiveView;
            IGraphicsContainerSelect select = (IGraphicsContainerSelect)view.GraphicsContainer;
            IEnvelope drag = (IEnvelope)new RubberEnvelopeClass().TrackNew(view.ScreenDisplay, null);
            IEnumElement hits;
            if (drag.IsEmpty)
            {
                IPoint p = view.ScreenDisplay.DisplayTransformation.ToMapPoint(X, Y);
                hits = view.GraphicsContainer.LocateElements(p, doc.SearchTolerance);
            }
            else hits = view.GraphicsContainer.LocateElementsByEnvelope(drag);
            if (Shift == 0) select.UnselectAllElements();
            if (hits != null) select.SelectElements(hits);
        }

        /// <summary>
        /// Mouse moves and releases do nothing in this stub, so the tool only selects elements. The
        /// host's Select Elements tool also moves and resizes the selected elements by dragging
        /// them.
        /// </summary>
        public void OnMouseMove(int Button, int Shift, int X, int Y) { }
        public void OnMouseUp(int Button, int Shift, int X, int Y) { }
        public void OnDblClick() { }
        public void OnKeyDown(int keyCode, int Shift) { }
        public void OnKeyUp(int keyCode, int Shift) { }
        public bool OnContextMenu(int X, int Y) { return false; }
        public void Refresh(int hDC) { }
        public bool Deactivate() { return true; }

        // IToolControl: the tool sits on any bar; it has no window of its own.
        public int hWnd { get { return 0; } }
        public bool OnDrop(esriCmdBarType barType) { return true; }
        public void OnFocus(ICompletionNotify complete) { }
    }
}
