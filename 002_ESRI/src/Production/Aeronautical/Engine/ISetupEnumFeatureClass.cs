/*
 * A COM-visible interface through which a feature class enumeration is built up, one feature class
 * per AddFeatureClass call.
 */
using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Fills a feature class enumeration.
    /// </summary>
    [ComVisible(true)]
    [Guid("65E5A77D-8E68-4AE6-B97C-131E4DF3261E")]
    public interface ISetupEnumFeatureClass
    {
        void AddFeatureClass(IFeatureClass pFeatureClass);
    }
}
