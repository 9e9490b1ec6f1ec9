// Stand-in for the vendor framework's PropertyManager CoClass interface.
using System.Runtime.InteropServices;

namespace ESRI.Production.Engine
{
    [ComImport, Guid("431D4943-1AD6-4BA5-974C-2C8DCB777272"), CoClass(typeof(PropertyManagerClass))]
    public interface PropertyManager : IPropertyManager
    {
    }
}
