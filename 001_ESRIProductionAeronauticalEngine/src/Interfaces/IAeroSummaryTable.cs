/*
 * Declares three COM-visible contracts for summary-table rows: one filled from a geodatabase IRow,
 * one that writes back into an IRow, and one that tracks grid edit state. The two IRow contracts
 * also receive a dictionary mapping field names to field indexes.
 */
using ESRI.ArcGIS.Geodatabase;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    [Guid("CF3FDBF7-3B19-476C-A4CB-9316067C0F71")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true)]
    public interface IAeronauticalDataGridViewData
    {
        bool Updated { get; set; }
        bool HasText(string sText);
        bool Deleted { get; set; }
        bool IsNew { get; set; }
        /// <summary>
        /// Validate receives the whole list of grid rows, so a check can compare this row with its
        /// siblings; the outcome comes back as a string.
        /// </summary>
        string Validate(List<IAeronauticalDataGridViewData> ipDataList);
        /// <summary>
        /// Holds a list of object IDs, so a single grid row can refer to several records.
        /// </summary>
        List<int> ObjectIDList { get; set; }
    }

    [Guid("D9FB71A6-0DB3-440F-817C-7FC24E6B804D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true)]
    public interface IAeronauticalSummaryTablesData
    {
        void InitializeData(ESRI.ArcGIS.Geodatabase.IRow ipRow,
                                  Dictionary<string, int> oDictNameIndex);
    }

    [Guid("A6BC6FCC-8EBA-4031-A3B2-A1E976E2BADA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true)]
    public interface IAeronauticalDataGridViewSaveData
    {
        void SaveData(ESRI.ArcGIS.Geodatabase.IRow ipRow,
                                  Dictionary<string, int> oDictNameIndex);
    }
}
