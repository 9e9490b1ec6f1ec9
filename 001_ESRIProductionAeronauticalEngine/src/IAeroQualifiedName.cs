/*
 * Declares a COM-visible contract for turning short table, dataset and field names into the
 * qualified names of one workspace, and for opening tables, feature classes and datasets by short
 * name. Initialize takes the workspace; every other member takes names.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Resolves short table and field names to the qualified names of a workspace.
    /// </summary>
    [ComVisible(true)]
    [Guid("2E7B5C1A-8D34-4F6B-A9E2-5C1D7B3F8A64")]
    public interface IAeroQualifiedName
    {
        string GetQualifiedName(string strTableName);
        void Initialize(IWorkspace ipWorkspace);
        IDataset GetDataset(string strDatasetName);
        IFeatureClass GetFeatureClass(string strDatasetName);
        ITable GetTable(string strDatasetName);
        bool DatasetExists(string sTableName);
        string GetQualifiedFieldName(string sTableName, string sFieldName);
        IBSTRArray QualifyFieldNames(IBSTRArray ipInBstrArray);
    }
}
