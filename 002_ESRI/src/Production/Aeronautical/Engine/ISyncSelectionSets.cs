using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Synchronizes the features of selection sets with their parents.
    /// </summary>
    [ComVisible(true)]
    [Guid("3266141D-23C1-406B-9640-3CF3B206FE75")]
    public interface ISyncSelectionSets
    {
        ISelectionSetSyncCriteriaCollection SelectionSetSyncCriteriaCollection { get; set; }
    }
}
