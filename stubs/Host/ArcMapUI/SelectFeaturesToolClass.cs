// Stand-in for the host's Select Features tool (ArcMapUI): selects the features of the focus map's selectable layers
// inside the rectangle dragged, or under the mouse (within the search tolerance), combined with the current selection
// as the application's selection environment says.
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.ArcMapUI
{
    [System.Runtime.InteropServices.Guid("78FFF793-98B4-11D1-873B-0000F8751720")]
    public class SelectFeaturesToolClass : ICommand, ITool
    {
        private IApplication m_app;

        public bool Enabled { get { return m_app != null; } }
        public bool Checked { get { return false; } }
        public string Name { get { return "Query_SelectFeatures"; } }
        public string Caption { get { return "Select Features"; } }
        public string Tooltip { get { return Caption; } }
        public string Message { get { return "Select features by clicking or dragging a box"; } }
        public string HelpFile { get { return null; } }
        public int HelpContextID { get { return 0; } }
        public int Bitmap { get { return 0; } }
        public string Category { get { return "Selection"; } }
        public int Cursor { get { return 0; } }

        public void OnCreate(object Hook) { m_app = Hook as IApplication; }
        public void OnClick() { }

        public void OnMouseDown(int Button, int Shift, int X, int Y)
        {
            IMxDocument doc = (IMxDocument)m_app.Document;
            IActiveView view = (IActiveView)doc.FocusMap;
            IEnvelope drag = (IEnvelope)new RubberEnvelopeClass().TrackNew(view.ScreenDisplay, null);
            IGeometry shape = drag;
            if (drag.IsEmpty)
            {
                IPoint p = view.ScreenDisplay.DisplayTransformation.ToMapPoint(X, Y);
                shape = ((ITopologicalOperator)p).Buffer(doc.SearchTolerance);
            }
            // Button and Shift are ignored and the view is not redrawn here, whereas ArcMap's tool
            // adds to the selection when Shift is held and redraws the new selection.
            doc.FocusMap.SelectByShape(shape, ((IMxApplication)m_app).SelectionEnvironment, false);
        }

        public void OnMouseMove(int Button, int Shift, int X, int Y) { }
        public void OnMouseUp(int Button, int Shift, int X, int Y) { }
        public void OnDblClick() { }
        public void OnKeyDown(int keyCode, int Shift) { }
        public void OnKeyUp(int keyCode, int Shift) { }
        public bool OnContextMenu(int X, int Y) { return false; }
        public void Refresh(int hDC) { }
        public bool Deactivate() { return true; }
    }
}
