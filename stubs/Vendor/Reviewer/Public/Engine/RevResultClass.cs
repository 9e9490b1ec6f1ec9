// Stand-in for the reviewer library's result: a specification and named properties (ORIGINTABLE, OBJECTID, NOTES,
// SHAPE and "FIELD_<name>" values written to the reviewer table's field <name>).
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Reviewer.Public.Engine
{
    public class RevResultClass : IRevResult
    {
        public RevResultClass()
        {
            ResultProperties = new PropertySetClass();
        }

        public IRevResultSpecification RevErrorSpecification { get; set; }

        public IPropertySet ResultProperties { get; private set; }
    }
}
