// Stand-in for the host's SpatialFilter coclass (geodatabase): a query filter with a geometry and the
// spatial relation the features must have to it.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("7D5B9F13-2E6A-4C48-B1D0-8F3A6C2E4B95")]
    public class SpatialFilterClass : QueryFilterClass, SpatialFilter, ISpatialFilter
    {
        public SpatialFilterClass()
        {
            SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
        }

        public IGeometry Geometry { get; set; }
        public string GeometryField { get; set; }
        public esriSpatialRelEnum SpatialRel { get; set; }
        public string SpatialRelDescription { get; set; }
        public esriSearchOrder SearchOrder { get; set; }

        public override IClone Clone()
        {
            SpatialFilterClass c = new SpatialFilterClass();
            c.Assign(this);
            return c;
        }

        public override void Assign(IClone src)
        {
            base.Assign(src);
            ISpatialFilter s = src as ISpatialFilter;
            if (s == null) return;
            Geometry = s.Geometry;
            GeometryField = s.GeometryField;
            SpatialRel = s.SpatialRel;
            SpatialRelDescription = s.SpatialRelDescription;
            SearchOrder = s.SearchOrder;
        }
    }
}
