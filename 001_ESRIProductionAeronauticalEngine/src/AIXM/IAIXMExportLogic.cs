using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Logic applied to each row exported; returns the feature to write, or null to leave it out.
    /// </summary>
    internal interface IAIXMExportLogic
    {
        AIXMExportFeature ProcessFeature(AIXMExportFeature feature, IRow row, AIXMExportFeatureSupplement supplement);
    }
}
