// Stand-in for the host's Edit Annotation tool (editor): dragging moves the editor's selected annotation features
// by the distance dragged (mouse down to mouse up, in map units of the focus map), in one edit operation.
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.Editor
{
    /// <summary>
    /// Mouse down records the press as a map point. Mouse up moves each selected annotation feature
    /// by the drag offset, inside one editor operation named by the caption. Nothing is moved when
    /// no press was recorded, when no edit session is running, or when the drag has zero length.
    /// </summary>
    [System.Runtime.InteropServices.Guid("3B883F4A-D150-4BD6-900B-FD43C8ABF5C4")]
    public class EditAnnotationToolClass : ICommand, ITool
    {
        private IApplication m_app;
        private IPoint m_down;

        public bool Enabled { get { return Editor != null && Editor.EditState == esriEditState.esriStateEditing; } }
        public bool Checked { get { return false; } }
        public string Name { get { return "Editor_EditAnnotationTool"; } }
        public string Caption { get { return "Edit Annotation Tool"; } }
        public string Tooltip { get { return Caption; } }
        public string Message { get { return "Select, move and rotate annotation features"; } }
        public string HelpFile { get { return null; } }
        public int HelpContextID { get { return 0; } }
        public int Bitmap { get { return 0; } }
        public string Category { get { return "Editor"; } }
        public int Cursor { get { return 0; } }

        private IEditor Editor
        {
            get
            {
                if (m_app == null) return null;
                UID uid = new UIDClass();
                uid.Value = "esriEditor.Editor";
                return m_app.FindExtensionByCLSID(uid) as IEditor;
            }
        }

        private IPoint MapPoint(int X, int Y)
        {
            return ((IActiveView)((IMxDocument)m_app.Document).FocusMap).ScreenDisplay.DisplayTransformation.ToMapPoint(X, Y);
        }

        public void OnCreate(object Hook) { m_app = Hook as IApplication; }
        public void OnClick() { }

        public void OnMouseDown(int Button, int Shift, int X, int Y) { m_down = MapPoint(X, Y); }
        public void OnMouseMove(int Button, int Shift, int X, int Y) { }

        /// <summary>
        /// The host's Edit Annotation tool also selects and rotates annotation, but this one only
        /// moves it.
        /// </summary>
        public void OnMouseUp(int Button, int Shift, int X, int Y)
        {
            if (m_down == null || !Enabled) return;
            IPoint up = MapPoint(X, Y);
            double dx = up.X - m_down.X, dy = up.Y - m_down.Y;
            m_down = null;
            if (dx == 0 && dy == 0) return;
            IEditor editor = Editor;
            editor.StartOperation();
            IEnumFeature features = editor.EditSelection;
            features.Reset();
            for (IFeature f = features.Next(); f != null; f = features.Next())
            {
                IAnnotationFeature anno = f as IAnnotationFeature;
                if (anno == null || anno.Annotation == null) continue;
                IElement element = anno.Annotation;
                ((ITransform2D)element).Move(dx, dy);
                anno.Annotation = element;
                f.Store();
            }
            editor.StopOperation(Caption);
        }

        public void OnDblClick() { }
        public void OnKeyDown(int keyCode, int Shift) { }
        public void OnKeyUp(int keyCode, int Shift) { }
        public bool OnContextMenu(int X, int Y) { return false; }
        public void Refresh(int hDC) { }
        public bool Deactivate() { return true; }
    }
}
