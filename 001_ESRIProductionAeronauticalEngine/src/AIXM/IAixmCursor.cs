using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The write cursor of one table: hands out a row for a feature and writes it back.
    /// </summary>
    internal interface IAixmCursor
    {
        void InitCursor(ITable table, esriDatasetType datasetType, bool fileGDB);
        IRowBuffer GetRow(AIXMFeatureContainer feature);
        void WriteRow(IRowBuffer row, AIXMFeatureContainer feature);
        void Flush();
        void Shutdown();
    }
}
