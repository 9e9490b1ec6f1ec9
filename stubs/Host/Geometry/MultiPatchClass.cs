// Stand-in for the host's MultiPatch coclass: a surface of flat patches, each a ring whose vertices carry their z
// (added as rings through IGeometryCollection). Seen from above it is the area its patches cover (the polygon
// operators work on that footprint); the height of the surface over a place is that of the lowest patch over it,
// on the plane through the patch's vertices.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    [System.Runtime.InteropServices.Guid("5E664A95-ED9B-4731-8E62-8AB252958EB3")]
    public class MultiPatchClass : PolygonClass
    {
        public MultiPatchClass()
        {
            m_zAware = true;
        }

        public override esriGeometryType GeometryType
        {
            get { return esriGeometryType.esriGeometryMultiPatch; }
        }

        internal override PolycurveBase NewEmpty()
        {
            return new MultiPatchClass();
        }

        /// <summary>The heights, from lowest to highest, at which the patches lying over (x, y) pass over it.</summary>
        internal List<double> HeightsAt(double x, double y)
        {
            List<double> heights = new List<double>();
            foreach (PartBase part in m_parts)
            {
                List<PointClass> v = part.Vertices();
                if (v.Count > 1 && v[0].m_x == v[v.Count - 1].m_x && v[0].m_y == v[v.Count - 1].m_y)
                    v.RemoveAt(v.Count - 1);
                if (v.Count < 3 || !Inside(v, x, y))
                    continue;
                // The plane's normal by Newell's method, through the vertices' mean.
                double nx = 0, ny = 0, nz = 0, cx = 0, cy = 0, cz = 0;
                for (int i = 0; i < v.Count; i++)
                {
                    PointClass a = v[i], b = v[(i + 1) % v.Count];
                    nx += (a.m_y - b.m_y) * (a.m_z + b.m_z);
                    ny += (a.m_z - b.m_z) * (a.m_x + b.m_x);
                    nz += (a.m_x - b.m_x) * (a.m_y + b.m_y);
                    cx += a.m_x;
                    cy += a.m_y;
                    cz += a.m_z;
                }
                if (nz == 0 || double.IsNaN(nz))
                    continue;
                cx /= v.Count;
                cy /= v.Count;
                cz /= v.Count;
                heights.Add(cz - (nx * (x - cx) + ny * (y - cy)) / nz);
            }
            heights.Sort();
            return heights;
        }

        private static bool Inside(List<PointClass> ring, double x, double y)
        {
            bool inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                PointClass a = ring[i], b = ring[j];
                if ((a.m_y > y) != (b.m_y > y) && x < (b.m_x - a.m_x) * (y - a.m_y) / (b.m_y - a.m_y) + a.m_x)
                    inside = !inside;
            }
            return inside;
        }
    }
}
