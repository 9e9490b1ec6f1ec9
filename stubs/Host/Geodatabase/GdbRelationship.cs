// Stand-in for the host's relationship objects (geodatabase): one origin-destination pair of a
// GdbRelationshipClass.
namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbRelationship : IRelationship
    {
        private readonly IRelationshipClass m_class;
        private readonly IObject m_origin;
        private readonly IObject m_destination;

        public GdbRelationship(IRelationshipClass relClass, IObject origin, IObject destination)
        {
            m_class = relClass;
            m_origin = origin;
            m_destination = destination;
        }

        public IRelationshipClass RelationshipClass { get { return m_class; } }
        public IObject OriginObject { get { return m_origin; } }
        public IObject DestinationObject { get { return m_destination; } }
    }
}
