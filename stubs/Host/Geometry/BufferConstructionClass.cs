// Stand-in for the host's BufferConstruction coclass: buffers one geometry or each of a set, by the geometry
// operators (NetTopologySuite).
namespace ESRI.ArcGIS.Geometry
{
    public class BufferConstructionClass : IBufferConstruction, BufferConstruction
    {
        public IGeometry Buffer(IGeometry inGeometry, double distance)
        {
            return ((ITopologicalOperator)inGeometry).Buffer(distance);
        }

        public void ConstructBuffers(IEnumGeometry inGeometries, double distance, IGeometryCollection outBufferedGeometries)
        {
            inGeometries.Reset();
            IGeometry g;
            object missing = null;
            while ((g = inGeometries.Next()) != null)
                outBufferedGeometries.AddGeometry(Buffer(g, distance), ref missing, ref missing);
        }
    }
}
