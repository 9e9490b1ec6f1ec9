// Stand-in for the vendor's FBGeometry coclass interface ("new FBGeometry()" makes an FBGeometryClass).
using System.Runtime.InteropServices;

namespace ESRI.Production.Engine
{
    [ComImport, Guid("5D2E1E63-8A0F-4B36-9D3A-2E7F0A54C9B2"), CoClass(typeof(FBGeometryClass))]
    public interface FBGeometry : IFBGeometry
    {
    }
}
