// Stand-in for the host's QueryFilter coclass interface (geodatabase): "new QueryFilter()" creates a QueryFilterClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComImport, Guid("F1C3E5A7-9D2B-4B86-A0E4-7C5B3D1F9E62"), CoClass(typeof(QueryFilterClass))]
    public interface QueryFilter : IQueryFilter
    {
    }
}
