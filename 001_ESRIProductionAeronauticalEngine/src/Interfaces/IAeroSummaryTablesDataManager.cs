/*
 * Declares the summary-table data managers. PopulateData loads records from a workspace for one
 * table type, and GetData returns them for a list of instances, either all of them or between a
 * start and an end index. The second interface populates from a layer, filtered by a field, a
 * value list and a series query.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    public interface IAeronauticalSummaryTablesDataManager
    {
        void PopulateData(IWorkspace ipWorkspace, IPCatInstanceList ipPCatInstanceList, SummaryTableType eTableStyle);
        List<IAeronauticalSummaryTablesData> GetData(List<string> ipPCatInstanceList, SummaryTableType eTableStyle);
        List<IAeronauticalSummaryTablesData> GetData(List<string> ipPCatInstanceList,
                                                             int iStartIndex,
                                                             int iEndIndex,
                                                             SummaryTableType eTableStyle);

        int TotalDataCount { get; }
    }
    public interface IAeronauticalSummaryTablesDataManager2
    {
        void PopulateData(IWorkspace ipWorkspace, ILayer ipLayer, SummaryTableType eTableStyle, string sQueryFieldName, List<string> ipQueryItemList, string seriesQuery);
    }
}
