// Stand-in for the host's feature dataset storage (geodatabase): name, id and spatial reference of a
// feature dataset of a GdbStore, and its topologies (kept in memory only).
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbDatasetDef
    {
        public string Name;
        public int ID;
        public ISpatialReference SpatialReference;
        public readonly Dictionary<string, GdbTopology> Topologies = new Dictionary<string, GdbTopology>(StringComparer.OrdinalIgnoreCase);

        public GdbDatasetDef(string name, ISpatialReference sr)
        {
            Name = name;
            SpatialReference = sr;
        }
    }
}
