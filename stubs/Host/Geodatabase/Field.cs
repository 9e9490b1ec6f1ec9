// Stand-in for the host's Field coclass interface (geodatabase): "new Field()" creates a FieldClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComImport, Guid("B7E0A3F2-5C41-4D8E-9A16-3F2C7B8D0E64"), CoClass(typeof(FieldClass))]
    public interface Field : IFieldEdit
    {
    }
}
