// Stand-in for the reviewer library's utilities coclass (none of its utilities are called).
namespace ESRI.Reviewer.Public.Engine
{
    public class RevUtilsClass : IRevUtils, RevUtils
    {
    }
}
