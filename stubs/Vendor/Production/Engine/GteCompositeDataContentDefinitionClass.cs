// Stand-in for the vendor's graphic table engine composite data content definition coclass: the map and fields a
// table's content comes from.
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Engine
{
    public class GteCompositeDataContentDefinitionClass : IGteCompositeDataContentDefinition, GteCompositeDataContentDefinition
    {
        public IMap Map { get; set; }
        public IGteTableFields fields { get; set; }
        public bool AutoSynchronize { get; set; }
    }
}
