using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// A process that works on a given set of feature classes.
    /// </summary>
    [ComVisible(true)]
    [Guid("2AD432E9-2DF8-4149-A706-0DD21AEFE3B9")]
    public interface IFeatureClassProcessor
    {
        IEnumFeatureClass EnumFeatureClass { set; }
    }
}
