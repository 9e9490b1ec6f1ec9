// Stand-in for the reviewer library's RevResultHelper coclass interface.
using System.Runtime.InteropServices;

namespace ESRI.Reviewer.Public.Engine
{
    [ComImport, Guid("1DBD4D2E-7DB8-4C6C-9D2B-0B9E6A0F31A7"), CoClass(typeof(RevResultHelperClass))]
    public interface RevResultHelper : IRevResultHelper
    {
    }
}
