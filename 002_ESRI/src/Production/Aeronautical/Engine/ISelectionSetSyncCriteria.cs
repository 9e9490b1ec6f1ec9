using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Synchronization criteria of one selection set.
    /// </summary>
    [ComVisible(true)]
    [Guid("909D64F5-4FFA-4866-946C-1417756D5C4E")]
    public interface ISelectionSetSyncCriteria
    {
        ISelectionSet SelectionSet { get; set; }
    }
}
