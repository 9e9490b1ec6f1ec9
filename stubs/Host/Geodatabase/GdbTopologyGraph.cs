// Stand-in for the host's topology graph (geodatabase): the edges of the features of a GdbTopology. Build nodes the
// boundaries of the polygon features (and the polyline features) meeting the extent where they meet or cross
// (NetTopologySuite), and makes an edge of each run of boundary between two nodes; the features whose boundary the
// edge is part of are its parents, on its left or right side as their area lies. Cluster tolerance is not applied.
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geometry;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Linemerge;
using NetTopologySuite.Operation.Union;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbTopologyGraph : ITopologyGraph4
    {
        private readonly GdbTopology m_topology;
        private readonly List<GdbTopologyEdge> m_edges = new List<GdbTopologyEdge>();

        public GdbTopologyGraph(GdbTopology topology)
        {
            m_topology = topology;
        }

        public IEnumTopologyEdge Edges
        {
            get { return new GdbEnum(m_edges); }
        }

        private class Parent
        {
            public IFeatureClass Class;
            public int OID;
            public NtsGeometry Shape;
            public NtsGeometry Boundary;
            public bool IsArea;
        }

        public void Build(IEnvelope pExtent, bool bOnlyDirtyArea)
        {
            m_edges.Clear();
            List<Parent> parents = new List<Parent>();
            ISpatialReference sr = null;
            GeometryBase like = null;
            foreach (IFeatureClass fc in m_topology.Classes)
            {
                ISpatialFilter filter = new SpatialFilterClass();
                filter.Geometry = pExtent;
                filter.GeometryField = fc.ShapeFieldName;
                filter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                IFeatureCursor cursor = fc.Search(pExtent == null || pExtent.IsEmpty ? null : filter, false);
                for (IFeature f = cursor.NextFeature(); f != null; f = cursor.NextFeature())
                {
                    GeometryBase shape = f.ShapeCopy as GeometryBase;
                    if (shape == null || shape.IsEmpty) continue;
                    NtsGeometry nts = GeometryNts.ToNts(shape);
                    bool area = shape is IPolygon;
                    if (!area && !(shape is IPolyline)) continue;
                    parents.Add(new Parent { Class = fc, OID = f.OID, Shape = nts, Boundary = area ? nts.Boundary : nts, IsArea = area });
                    if (like == null) { like = shape; sr = shape.SpatialReference; }
                }
            }
            if (parents.Count == 0) return;

            // Node the linework where it meets or crosses, then join the pieces through the nodes only two meet at.
            NtsGeometry noded = UnaryUnionOp.Union(parents.Select(p => p.Boundary).ToList());
            LineMerger merger = new LineMerger();
            merger.Add(noded);
            foreach (LineString line in merger.GetMergedLineStrings().Cast<LineString>())
            {
                Coordinate a = line.GetCoordinateN(0), b = line.GetCoordinateN(1);
                double length = a.Distance(b);
                if (length == 0) continue;
                Coordinate mid = new Coordinate((a.X + b.X) / 2, (a.Y + b.Y) / 2);
                // A point a little to each side of the middle of the edge's first segment tells its sides.
                double eps = length * 1e-3, dx = (b.X - a.X) / length, dy = (b.Y - a.Y) / length;
                NetTopologySuite.Geometries.Point left = GeometryNts.Factory.CreatePoint(new Coordinate(mid.X - dy * eps, mid.Y + dx * eps));
                NetTopologySuite.Geometries.Point right = GeometryNts.Factory.CreatePoint(new Coordinate(mid.X + dy * eps, mid.Y - dx * eps));
                NetTopologySuite.Geometries.Point middle = GeometryNts.Factory.CreatePoint(mid);
                List<esriTopologyParent> all = new List<esriTopologyParent>(), lefts = new List<esriTopologyParent>(), rights = new List<esriTopologyParent>();
                foreach (Parent p in parents)
                {
                    if (p.Boundary.Distance(middle) > eps * 1e-3) continue;
                    esriTopologyParent tp = new esriTopologyParent { m_pFC = p.Class, m_FID = p.OID };
                    all.Add(tp);
                    if (!p.IsArea) continue;
                    bool l = p.Shape.Contains(left), r = p.Shape.Contains(right);
                    if (l && !r) lefts.Add(tp);
                    else if (r && !l) rights.Add(tp);
                }
                IGeometry geometry = GeometryNts.ToPolyline(new NtsGeometry[] { line }, sr, like);
                m_edges.Add(new GdbTopologyEdge(geometry, all, lefts, rights));
            }
        }
    }
}
