// Stand-in for the host's EditSelectionCache coclass (editor): holds the shapes of the editor's selected features
// when initialized; a point hits them when it lies within the tolerance (in pixels of the editor's map) of one.
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Editor
{
    [System.Runtime.InteropServices.Guid("03BAD8C1-57BB-4031-9153-4476CC546E4F")]
    public class EditSelectionCacheClass : IEditSelectionCache, EditSelectionCache
    {
        private readonly List<IGeometry> m_shapes = new List<IGeometry>();
        private double m_tolerance;

        public void Initialize(IEditor Editor, int Tolerance)
        {
            m_shapes.Clear();
            IEnumFeature features = Editor.EditSelection;
            features.Reset();
            for (IFeature f = features.Next(); f != null; f = features.Next())
                if (f.Shape != null) m_shapes.Add(f.ShapeCopy);
            IActiveView view = Editor.Map as IActiveView;
            m_tolerance = 0;
            if (view != null)
            {
                ESRI.ArcGIS.Display.IDisplayTransformation t = view.ScreenDisplay.DisplayTransformation;
                m_tolerance = t.FromPoints(Tolerance * 72.0 / t.Resolution);
            }
        }

        public bool HitTest(IPoint Point)
        {
            foreach (IGeometry shape in m_shapes)
                if (((IProximityOperator)shape).ReturnDistance(Point) <= m_tolerance) return true;
            return false;
        }
    }
}
