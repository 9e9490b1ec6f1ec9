// Stand-in for the reviewer library's feature resource of a result.
namespace ESRI.Reviewer.Public.Engine
{
    public class RevResourceFeatureClass : IRevResource
    {
        public object Resource { get; set; }
    }
}
