/*
 * Declares integer code enums for this namespace. Four subtype enums each hold one code, 0.
 * aeroATSAdvisoryRouteFlag has the codes 0 to 2. FeatClassName numbers sixteen feature class
 * names.
 */
using System.Windows.Forms;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
  public enum ORTCAPointSubtype
  {
    OffRouteTerrainClearancePoint=0
  }
  public enum ORTCASubtype
  {
    OffRouteTerrainClearance=0
  }
  public enum SpotHeightSubtype
  {
    SpotElevation=0
  }
  public enum DVOFSubtype
  {
    VerticalObstruction=0
  }
  public enum aeroATSAdvisoryRouteFlag
  {
    NotAdvisory=0,
    Advisory=1,
    Corridor=2
  }
  /// <summary>
  /// Values run from 0 to 15 with no gaps, so casting any int in that range gives a named member.
  /// </summary>
  public enum FeatClassName
  {
    AirBoundaryArea = 0,
    AirBoundaryLine = 1,
    Airports = 2,
    Airspace = 3,
    ATSRoutes = 4,
    FacilityFormingRadials = 5,
    Grids = 6,
    HoldingPattern = 7,
    LandBoundaryArea = 8,
    LandBoundaryLine = 9,
    Navaids = 10,
    SpecialUseAirspace = 11,
    SpotHeight = 12,
    ortca = 13,
    Vignette = 14,
    Waypoints = 15
  }
}
