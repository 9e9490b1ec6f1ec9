// Stand-in for the host's GroupElement coclass interface (Carto): "new GroupElement()" creates a GroupElementClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Carto
{
    [ComImport, Guid("3ABB29FE-C4E3-4970-8F79-24CAF238E2C1"), CoClass(typeof(GroupElementClass))]
    public interface GroupElement : IGroupElement { }
}
