using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using Capability = ESRI.Production.Aeronautical.Engine.Interfaces;
using stdole;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
}
