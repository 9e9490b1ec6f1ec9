using ESRI.ArcGIS.Geodatabase;


namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
}
