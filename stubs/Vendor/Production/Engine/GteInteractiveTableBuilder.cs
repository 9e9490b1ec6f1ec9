// Stand-in for the vendor's GteInteractiveTableBuilder coclass interface ("new GteInteractiveTableBuilder()" makes a
// GteInteractiveTableBuilderClass).
using System.Runtime.InteropServices;

namespace ESRI.Production.Engine
{
    [ComImport, Guid("78E736C9-07DF-4795-A7FB-02E6F11E409B"), CoClass(typeof(GteInteractiveTableBuilderClass))]
    public interface GteInteractiveTableBuilder : IGteInteractiveTableBuilder
    {
    }
}
