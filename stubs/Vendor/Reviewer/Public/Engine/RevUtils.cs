// Stand-in for the reviewer library's RevUtils coclass interface ("new RevUtils()" makes a RevUtilsClass).
using System.Runtime.InteropServices;

namespace ESRI.Reviewer.Public.Engine
{
    [ComImport, Guid("DC7E7008-A31F-4ACB-942A-46C02B6175DB"), CoClass(typeof(RevUtilsClass))]
    public interface RevUtils : IRevUtils
    {
    }
}
