/*
 * Declares the summary table contracts. SummaryTableType picks the table style. The settings hold
 * the instances to show, the index range and a total count. A manager turns those settings into an
 * IGraphicTable, and a creator reads settings back from an existing table and updates its builder.
 * The updater interfaces expose the table reference, which is hidden from COM.
 */
using ESRI.ArcGIS.Carto;
using ESRI.Production.Engine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    /// Values are implicit, so inserting a member shifts every later one; for example, None is 15
    /// and SUA_Foreign is 16.
    /// </summary>
    public enum SummaryTableType
    {
        SUA,
        MOA,
        MTR,
        ADHP,
        Waypoint,
        Waypoint_Watrs,
        Navaid,
        MTR_Area,
        SUA_Area,
        MOA_Area,
        VFR_Tower,
        VFR_Class,
        VFR_SUA,
        VFR_MOA,
        VFR_Waypoint,
        None,
        SUA_Foreign,
        MOA_Foreign,
        VFR_SUA_Foreign,
        VFR_MOA_Foreign
    }

    public interface IAeronauticalSummaryTableManager
    {
        IGraphicTable GenerateTable(IAeronauticalSummaryTableSettings ipSettings);
    }

    public interface IAeronauticalSummaryTableCreator
    {
        IAeronauticalSummaryTableSettings BuildGraphicTable(IGraphicTable ipGraphicTable);
        void UpdateTableBuilder(IGteTableBuilder ipTableBuilder);
    }

    public interface IAeronauticalSummaryTableUpdater
    {
        [ComVisible(false)]
        IGraphicTableRef GraphicTableRef { get; }
        [ComVisible(false)]
        IAeronauticalSummaryTableSettings SummaryTableSettings { get; }
    }
    public interface IAeronauticalSummaryTableSettings
    {
        List<string> InstanceList { get; set; }
        int StartIndex { get; set; }
        int EndIndex { get; set; }
        int TotalDataCount { get; set; }
        SummaryTableType TableStyle { get; set; }
        bool ShowTillEnd { get; set; }
    }
    public interface IAeronauticalObstacleTableUpdater
    {
        [ComVisible(false)]
        IGraphicTableRef GraphicTableRef { get; }
       
    }
}
