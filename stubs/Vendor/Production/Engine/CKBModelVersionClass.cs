// Stand-in for the vendor framework's CKBModelVersion class: a version of a data model registered in the product
// library (a row of its PL_DataModelVersion table).
namespace ESRI.Production.Engine
{
    public class CKBModelVersionClass : ICKBModelVersion
    {
        public CKBModelVersionClass(ICKBModel ipModel, tagCDBVersionData tVersion)
        {
            Model = ipModel;
            Version = tVersion;
        }

        public ICKBModel Model { get; private set; }
        public tagCDBVersionData Version { get; private set; }
    }
}
