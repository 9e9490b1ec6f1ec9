// Stand-in for the host's GeometryDef coclass (geodatabase): the geometry type, spatial reference and
// Z/M awareness of a shape field.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("8F2E4A61-3D7C-4B95-9E08-1C6A5B3D7F24")]
    public class GeometryDefClass : GeometryDef, IGeometryDef, IGeometryDefEdit, IClone
    {
        private readonly List<double> m_grids = new List<double>();

        public esriGeometryType GeometryType { get; set; }
        public ISpatialReference SpatialReference { get; set; }
        public bool HasZ { get; set; }
        public bool HasM { get; set; }
        public int AvgNumPoints { get; set; }

        public int GridCount
        {
            get { return m_grids.Count; }
            set
            {
                while (m_grids.Count > value) m_grids.RemoveAt(m_grids.Count - 1);
                while (m_grids.Count < value) m_grids.Add(0);
            }
        }

        public double get_GridSize(int Index)
        {
            return m_grids[Index];
        }

        public esriGeometryType GeometryType_2 { set { GeometryType = value; } }
        public ISpatialReference SpatialReference_2 { set { SpatialReference = value; } }
        public bool HasZ_2 { set { HasZ = value; } }
        public bool HasM_2 { set { HasM = value; } }
        public int GridCount_2 { set { GridCount = value; } }
        public int AvgNumPoints_2 { set { AvgNumPoints = value; } }

        public void set_GridSize_2(int Index, double size)
        {
            GridCount = System.Math.Max(GridCount, Index + 1);
            m_grids[Index] = size;
        }

        public IClone Clone()
        {
            GeometryDefClass c = new GeometryDefClass();
            c.Assign(this);
            return c;
        }

        public void Assign(IClone src)
        {
            GeometryDefClass g = (GeometryDefClass)src;
            GeometryType = g.GeometryType;
            SpatialReference = g.SpatialReference;
            HasZ = g.HasZ;
            HasM = g.HasM;
            AvgNumPoints = g.AvgNumPoints;
            m_grids.Clear();
            m_grids.AddRange(g.m_grids);
        }

        public bool IsEqual(IClone other)
        {
            IGeometryDef g = other as IGeometryDef;
            return g != null && g.GeometryType == GeometryType && g.HasZ == HasZ && g.HasM == HasM;
        }

        public bool IsIdentical(IClone other)
        {
            return ReferenceEquals(this, other);
        }
    }
}
