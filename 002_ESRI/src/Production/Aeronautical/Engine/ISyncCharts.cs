using ESRI.Production.Engine;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Synchronizes the features of charts with their masters.
    /// </summary>
    [ComVisible(true)]
    [Guid("57D57F7B-3542-4191-9CA2-30ABD5EAA94F")]
    public interface ISyncCharts
    {
        ITableSyncCriteriaCollection TableSyncCriteriaCollection { get; set; }
        IPCatInstanceList PCatInstanceList { get; set; }
        int FeatureCount();
    }
}
