/*
 * Declares terminal element contracts for graphic tables: a creator reads an IAeroPreference from
 * an IGraphicTable and updates its builder, and an updater exposes the table reference, the
 * preference and the map ID to .NET only.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    public interface ITerminalElementsCreator
    {
        IAeroPreference BuildGraphicTable(ESRI.Production.Engine.IGraphicTable ipGraphicTable);
        void UpdateTableBuilder(ESRI.Production.Engine.IGteTableBuilder ipTableBuilder);
    }

    public interface ITerminalElementsUpdater
    {
        [ComVisible(false)]
        ESRI.Production.Engine.IGraphicTableRef GraphicTableRef { get; }

        [ComVisible(false)]
        IAeroPreference AeroPreference { get; set; }

        [ComVisible(false)]
        string MapID { get; }

    }
}
