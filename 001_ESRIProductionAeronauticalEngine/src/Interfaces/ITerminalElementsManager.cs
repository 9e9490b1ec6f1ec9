namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
}
