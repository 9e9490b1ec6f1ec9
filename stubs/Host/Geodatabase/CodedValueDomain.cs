// Stand-in for the host's CodedValueDomain coclass interface (geodatabase): "new CodedValueDomain()" creates a CodedValueDomainClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComImport, Guid("5F9D2B84-6A1C-4E37-B8F0-2D4C6E8A1B53"), CoClass(typeof(CodedValueDomainClass))]
    public interface CodedValueDomain : ICodedValueDomain
    {
    }
}
