// Stand-in for the host's Fields coclass interface (geodatabase): "new Fields()" creates a FieldsClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComImport, Guid("C5A91D37-2B6E-4F08-A3C4-7D1E9B2F6A80"), CoClass(typeof(FieldsClass))]
    public interface Fields : IFields
    {
    }
}
