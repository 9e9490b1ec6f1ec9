// Stand-in for the vendor's product catalog relationship of a class version and a dataset.
namespace ESRI.Production.Engine
{
    public class PCatClassVersionDatasetRelationshipClass : IPCatClassVersionDatasetRelationship
    {
        public PCatClassVersionDatasetRelationshipClass(IPCatClassVersion ipClassVersion, object pDataset)
        {
            ClassVersion = ipClassVersion;
            Dataset = pDataset;
        }

        public IPCatClassVersion ClassVersion { get; private set; }

        public object Dataset { get; private set; }

        /// <summary>The product library dataset of the relationship (its dataset).</summary>
        public object CKBDataset { get { return Dataset; } }
    }
}
