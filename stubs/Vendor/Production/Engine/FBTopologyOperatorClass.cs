// Stand-in for the vendor's feature builder topology operator coclass: the union of feature builder geometries,
// through the host's topological operator.
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public class FBTopologyOperatorClass : IFBTopologyOperator
    {
        public IFBEnvironment Environment { get; set; }

        /// <summary>One geometry whose shape is the union of the shapes (the first geometry's names kept).</summary>
        public IFBGeometry Union(IFBGeometryCollection ipFBGeometryCollection, bool bKeepParts)
        {
            IGeometry ipUnion = null;
            IFBGeometry ipFirst = null;
            for (int i = 0; i < ipFBGeometryCollection.Count; i++)
            {
                IFBGeometry ipFBGeometry = ipFBGeometryCollection.GetFBGeometry(i);
                if (ipFBGeometry == null || ipFBGeometry.Shape == null)
                    continue;
                if (ipFirst == null)
                {
                    ipFirst = ipFBGeometry;
                    ipUnion = ipFBGeometry.ShapeCopy;
                }
                else
                {
                    ipUnion = ((ITopologicalOperator)ipUnion).Union(ipFBGeometry.Shape);
                }
            }
            if (ipFirst == null)
                return null;
            IFBGeometry ipResult = new FBGeometryClass();
            ipResult.Environment = Environment;
            ipResult.Shape = ipUnion;
            ipResult.Name = ipFirst.Name;
            ipResult.FunctionName = ipFirst.FunctionName;
            ipResult.GeometryType = ipUnion.GeometryType == esriGeometryType.esriGeometryPolygon ? pltsFBGeometryType.pltsFBGeometryTypePolygon
                : ipUnion.GeometryType == esriGeometryType.esriGeometryPoint ? pltsFBGeometryType.pltsFBGeometryTypePoint : pltsFBGeometryType.esriFBGTPolyline;
            return ipResult;
        }
    }
}
