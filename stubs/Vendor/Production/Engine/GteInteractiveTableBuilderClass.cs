// Stand-in for the vendor's graphic table engine interactive table builder coclass: the builder of a table from its
// template.
namespace ESRI.Production.Engine
{
    public class GteInteractiveTableBuilderClass : IGteTableBuilder, IGteInteractiveTableBuilder, GteInteractiveTableBuilder
    {
        public IGteGenericTableTemplate Template { get; set; }
    }
}
