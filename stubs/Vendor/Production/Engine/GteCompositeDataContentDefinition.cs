// Stand-in for the vendor's GteCompositeDataContentDefinition coclass interface ("new GteCompositeDataContentDefinition()"
// makes a GteCompositeDataContentDefinitionClass).
using System.Runtime.InteropServices;

namespace ESRI.Production.Engine
{
    [ComImport, Guid("03585BE9-E2C1-4FDD-BF48-5F90B5D801F0"), CoClass(typeof(GteCompositeDataContentDefinitionClass))]
    public interface GteCompositeDataContentDefinition : IGteCompositeDataContentDefinition
    {
    }
}
