using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Creates, finds and deletes the changeover point of an ATS route.
    /// </summary>
    [ComVisible(true)]
    [Guid("4C7A0589-C032-4F1E-A326-20E805BA156A")]
    public interface IChangeOver
    {
        bool ShowChangeOverReport { get; }
        bool Create(IFeature pATSFeat, IFeatureClass pWaypointFC, bool Change);
        bool Delete(int iATSOID, IFeatureClass ipWaypointFC);
        IFeature GetRouteChangeOver(int iATSOID, IFeatureClass ipWaypointFC);
    }
}
