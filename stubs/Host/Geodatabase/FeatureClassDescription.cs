// Stand-in for the host's FeatureClassDescription CoClass interface (geodatabase).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComImport, Guid("28501AEA-3F25-486A-B8EB-A5A1A4972AB3"), CoClass(typeof(FeatureClassDescriptionClass))]
    public interface FeatureClassDescription : IObjectClassDescription
    {
    }
}
