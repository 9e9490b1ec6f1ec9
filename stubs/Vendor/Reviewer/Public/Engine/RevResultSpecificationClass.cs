// Stand-in for the reviewer library's result specification.
namespace ESRI.Reviewer.Public.Engine
{
    public class RevResultSpecificationClass : IRevResultSpecification
    {
        public string CheckName { get; set; }
        public reviewerErrorClass ErrorClass { get; set; }
        public int ErrorType { get; set; }
        public string Parameters { get; set; }
        public string RevStatus { get; set; }
    }
}
