// Stand-in for the host's JSONConverterGeometry coclass: writes a spatial reference as JSON (its well-known id, or
// its well-known text when it has none).
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geometry
{
    public class JSONConverterGeometryClass : IJSONConverterGeometry, JSONConverterGeometry
    {
        public void QueryJSONSpatialReference(ISpatialReference SpatialReference, IJSONObject pJSONObject)
        {
            SpatialReferenceBase sr = SpatialReference as SpatialReferenceBase;
            if (sr == null)
                return;
            if (sr.m_factoryCode != 0)
            {
                pJSONObject.AddDoubleEx("wkid", sr.m_factoryCode, 0);
                pJSONObject.AddDoubleEx("latestWkid", sr.m_factoryCode, 0);
            }
            else if (!(sr is UnknownCoordinateSystemClass))
                pJSONObject.AddString("wkt", sr.Wkt);
        }
    }
}
