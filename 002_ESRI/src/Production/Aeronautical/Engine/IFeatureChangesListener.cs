using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Is told when a source feature changed.
    /// </summary>
    [ComVisible(true)]
    [Guid("3C40D872-4262-4E2E-B1BE-0185A8370953")]
    public interface IFeatureChangesListener
    {
        bool FeatureChanged(IFeature pFeature);
    }
}
