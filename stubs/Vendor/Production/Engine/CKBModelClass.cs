// Stand-in for the vendor framework's CKBModel class: a data model registered in the product library (a row of its
// PL_DataModel table).
namespace ESRI.Production.Engine
{
    public class CKBModelClass : ICKBModel
    {
        public CKBModelClass(string sName)
        {
            Name = sName;
        }

        public string Name { get; private set; }
    }
}
