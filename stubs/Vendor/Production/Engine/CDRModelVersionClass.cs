// Stand-in for the vendor framework's CDRModelVersion class: the data model version a production database implements
// (the MODELVERSIONID of its PD_DataModelVersion table: the ID of a version registered in the product library).
namespace ESRI.Production.Engine
{
    public class CDRModelVersionClass : ICDRModelVersion
    {
        public const string TableName = "PD_DataModelVersion";

        public CDRModelVersionClass(int iModelVersionID)
        {
            ModelVersionID = iModelVersionID;
        }

        public int ModelVersionID { get; private set; }

        /// <summary>Two are equal when they name the same version.</summary>
        public override bool Equals(object obj)
        {
            CDRModelVersionClass other = obj as CDRModelVersionClass;
            return other != null && other.ModelVersionID == ModelVersionID;
        }

        public override int GetHashCode()
        {
            return ModelVersionID;
        }
    }
}
