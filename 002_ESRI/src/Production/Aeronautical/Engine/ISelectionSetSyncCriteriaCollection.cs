/*
 * Declares a COM-visible list of selection-set criteria keyed by table name. It offers cursor
 * traversal through Reset, MoveNext and Current, and indexed access through IndexOf and
 * GetSelectionSetSyncCriteria.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// A list of selection set synchronization criteria, one per table name.
    /// </summary>
    [ComVisible(true)]
    [Guid("971DFAC4-B5AD-450D-9C25-E97EE39CBB7C")]
    public interface ISelectionSetSyncCriteriaCollection
    {
        int Count { get; }
        ISelectionSetSyncCriteria Current { get; }
        bool MoveNext();
        void Reset();
        int IndexOf(string tableName);
        ISelectionSetSyncCriteria GetSelectionSetSyncCriteria(int index);
        bool AddSelectionSetSyncCriteria(ISelectionSetSyncCriteria selectionSetSyncCriteria);
        /// <summary>
        /// Removal goes by table name, while add and replace take a whole criteria object.
        /// </summary>
        bool RemoveSelectionSetSyncCriteria(string tableName);
        bool ReplaceSelectionSetSyncCriteria(ISelectionSetSyncCriteria selectionSetSyncCriteria);
    }
}
