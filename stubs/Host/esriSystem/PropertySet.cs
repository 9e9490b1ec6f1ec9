// Stand-in for the host's PropertySet coclass interface (system library): "new PropertySet()" creates a PropertySetClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComImport, Guid("B1D3F5A7-9C0E-4E28-A6B4-2C8E0A4D6F91"), CoClass(typeof(PropertySetClass))]
    public interface PropertySet : IPropertySet
    {
    }
}
