// Stand-in for the vendor's graphic table engine table fields coclass (the fields of a table's data content: none
// are read here).
namespace ESRI.Production.Engine
{
    public class GteTableFieldsClass : IGteTableFields, GteTableFields
    {
    }
}
