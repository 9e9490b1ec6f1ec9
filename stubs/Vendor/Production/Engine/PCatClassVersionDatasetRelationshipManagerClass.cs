// Stand-in for the vendor's product catalog manager of the datasets related to class versions: the relationships
// made in this session, kept with the product library's workspace (so that they outlive a refresh of the catalog);
// a class version is known by its class's name.
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class PCatClassVersionDatasetRelationshipManagerClass : IPCatClassVersionDatasetRelationshipManager
    {
        private readonly List<IPCatClassVersionDatasetRelationship> m_relationships = new List<IPCatClassVersionDatasetRelationship>();

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, PCatClassVersionDatasetRelationshipManagerClass> s_byWorkspace =
            new System.Runtime.CompilerServices.ConditionalWeakTable<object, PCatClassVersionDatasetRelationshipManagerClass>();

        /// <summary>The manager of the product library kept in that workspace.</summary>
        internal static PCatClassVersionDatasetRelationshipManagerClass Of(object ipWorkspace)
        {
            return ipWorkspace == null ? new PCatClassVersionDatasetRelationshipManagerClass() : s_byWorkspace.GetValue(ipWorkspace, w => new PCatClassVersionDatasetRelationshipManagerClass());
        }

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
                if (ipRelationship.ClassVersion == ipClassVersion || (ipRelationship.ClassVersion != null && ipClassVersion != null && ipRelationship.ClassVersion.Name == ipClassVersion.Name))
                    oResult.Add(ipRelationship);
            return oResult;
        }
    }
}
