// Stand-in for the vendor's graphic table engine unit scaler coclass: the map a table's sizes follow.
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Engine
{
    public class GteUnitScalerClass : IGteUnitScaler
    {
        public IMap ReferenceMap { get; set; }
        public bool AutoScaling { get; set; }
    }
}
