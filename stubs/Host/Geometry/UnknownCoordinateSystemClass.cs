// Stand-in for the host's UnknownCoordinateSystem coclass: coordinates without a known system.
using ProjNet.CoordinateSystems;

namespace ESRI.ArcGIS.Geometry
{
    public class UnknownCoordinateSystemClass : SpatialReferenceBase, IUnknownCoordinateSystem, UnknownCoordinateSystem
    {
        internal override double DefaultResolution
        {
            get { return 0.0001; }
        }

        internal override void DefaultDomain(out double xmin, out double xmax, out double ymin, out double ymax)
        {
            xmin = ymin = -450359962737.0495;
            xmax = ymax = 450359962737.0495;
        }

        internal override SpatialReferenceBase NewEmpty()
        {
            return new UnknownCoordinateSystemClass();
        }

        internal override string Wkt
        {
            get { return "UNKNOWN"; }
        }

        internal override CoordinateSystem ProjNetSystem
        {
            get { return null; }
        }
    }
}
