// Stand-in for the vendor's GteTableFields coclass interface ("new GteTableFields()" makes a GteTableFieldsClass).
using System.Runtime.InteropServices;

namespace ESRI.Production.Engine
{
    [ComImport, Guid("7C376D7A-926E-49E5-A8F3-C20F7DCA6DD8"), CoClass(typeof(GteTableFieldsClass))]
    public interface GteTableFields : IGteTableFields
    {
    }
}
