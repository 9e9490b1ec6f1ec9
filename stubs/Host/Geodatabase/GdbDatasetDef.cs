// Stand-in for the host's feature dataset storage (geodatabase): name, id and spatial reference of a
// feature dataset of a GdbStore.
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbDatasetDef
    {
        public string Name;
        public int ID;
        public ISpatialReference SpatialReference;

        public GdbDatasetDef(string name, ISpatialReference sr)
        {
            Name = name;
            SpatialReference = sr;
        }
    }
}
