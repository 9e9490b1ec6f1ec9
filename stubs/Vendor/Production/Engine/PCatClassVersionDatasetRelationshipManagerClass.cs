// Stand-in for the vendor's product catalog manager of the datasets related to class versions: the relationships
// made in this session, kept with the catalog environment.
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class PCatClassVersionDatasetRelationshipManagerClass : IPCatClassVersionDatasetRelationshipManager
    {
        private readonly List<IPCatClassVersionDatasetRelationship> m_relationships = new List<IPCatClassVersionDatasetRelationship>();

        public IPCatClassVersionDatasetRelationship CreateClassVersionDatasetRelationship(IPCatClassVersion ipClassVersion, object pDataset)
        {
            IPCatClassVersionDatasetRelationship ipRelationship = new PCatClassVersionDatasetRelationshipClass(ipClassVersion, pDataset);
            m_relationships.Add(ipRelationship);
            return ipRelationship;
        }

        public IPCatClassVersionDatasetRelationshipCollection GetRelationshipsByClassVersion(IPCatClassVersion ipClassVersion)
        {
            PCatClassVersionDatasetRelationshipCollectionClass oResult = new PCatClassVersionDatasetRelationshipCollectionClass();
            foreach (IPCatClassVersionDatasetRelationship ipRelationship in m_relationships)
                if (ipRelationship.ClassVersion == ipClassVersion)
                    oResult.Add(ipRelationship);
            return oResult;
        }
    }
}
