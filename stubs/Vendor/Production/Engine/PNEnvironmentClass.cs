// Stand-in for the vendor's production (replication) environment component: the extraction queries of class versions
// and catalog entries, and the extraction SQL of a class version dataset. The stand-in library stores no extraction
// queries, so the query collections are empty and no dataset has a stored SQL statement.
namespace ESRI.Production.Engine
{
    public class PNEnvironmentClass : IPNEnvironment, IPNUtils, IPNClassVersionQueryManager, IPNExtractionQueryManager, IProductComponent
    {
        public IPNClassVersionQueryManager PNClassVersionQueryManager { get { return this; } }

        public IPNExtractionQueryManager PNExtractionQueryManager { get { return this; } }

        public IPNClassVersionQueryCollection GetClassVersionQueriesByClassVersion(IPCatClassVersion ipClassVersion)
        {
            return new PNQueryCollectionClass();
        }

        public IPNExtractionQueryCollection GetExtractionQueriesByEntry(object ipEntry)
        {
            return new PNQueryCollectionClass();
        }

        public IPNSQLStatement GetSQLStatement(IPCatClassVersionDatasetRelationship ipClassVersionDataset, IPCatEntry ipEntry)
        {
            return null;
        }
    }
}
