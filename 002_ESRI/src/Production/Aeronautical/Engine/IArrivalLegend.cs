using ESRI.ArcGIS.Carto;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Creates the area arrival elevation legend of the page layout.
    /// </summary>
    [ComVisible(true)]
    [Guid("F9FD6DE5-C304-4B4E-8FEF-8F1D1A68F09F")]
    public interface IArrivalLegend
    {
        string ElevationField { set; }
        IFeatureLayer ElevationLayer { set; }
        string PlaceName { set; }
        string Title { set; }
        void CreateLegend();
    }
}
