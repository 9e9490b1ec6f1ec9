using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Configures a multi-feature class extension.
    /// </summary>
    [ComVisible(true)]
    [Guid("62266475-8120-47B0-B8B7-85BC0155F565")]
    public interface IMultiFeatureClassConfig
    {
        bool AutoCreateMultiFeatures { get; set; }
    }
}
