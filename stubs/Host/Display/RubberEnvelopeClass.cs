// Stand-in for the host's RubberEnvelope coclass (display): the rectangle a user drags on the display. The
// drag is the one the host example gives the display (ScreenDisplayClass.TrackPoints, in map units); a plain
// click (no drag) gives an empty envelope.
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Display
{
    [System.Runtime.InteropServices.Guid("D9DC3FB1-D32A-4FB5-BC6E-38D619A46505")]
    public class RubberEnvelopeClass
    {
        public IGeometry TrackNew(IScreenDisplay ScreenDisplay, ISymbol Symbol)
        {
            IEnvelope env = new EnvelopeClass();
            ScreenDisplayClass sd = ScreenDisplay as ScreenDisplayClass;
            if (sd == null || sd.TrackPoints.Count < 2) return env;
            IPoint a = sd.TrackPoints[0], b = sd.TrackPoints[sd.TrackPoints.Count - 1];
            env.PutCoords(System.Math.Min(a.X, b.X), System.Math.Min(a.Y, b.Y), System.Math.Max(a.X, b.X), System.Math.Max(a.Y, b.Y));
            env.SpatialReference = ScreenDisplay.DisplayTransformation.SpatialReference;
            return env;
        }
    }
}
