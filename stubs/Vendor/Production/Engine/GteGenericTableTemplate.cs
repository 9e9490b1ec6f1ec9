// Stand-in for the vendor's GteGenericTableTemplate coclass interface ("new GteGenericTableTemplate()" makes a GteGenericTableTemplateClass).
using System.Runtime.InteropServices;

namespace ESRI.Production.Engine
{
    [ComImport, Guid("FE20FB56-BD51-4F87-81FD-E0BD581B49E0"), CoClass(typeof(GteGenericTableTemplateClass))]
    public interface GteGenericTableTemplate : IGteGenericTableTemplate
    {
    }
}
