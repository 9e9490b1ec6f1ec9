using System;
using System.Collections.Generic;
using System.Collections;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
    /// <summary>
    /// A collection of <see cref="ITableSyncCriteria"/> objects.
    /// </summary>
    public class TableSyncCriteriaCollection : ITableSyncCriteriaCollection, IEnumerable
    {
        /// <summary>
        /// Items are unique by the table's dataset name without the user prefix, which
        /// AddTableSyncCriteria enforces.
        /// </summary>
        private ArrayList m_tableSyncCriteriaSets;
        /// <summary>
        /// The position used by the collection's own Current, MoveNext and Reset. Each
        /// enumerator keeps its own position. It starts at -1, before the first item.
        /// </summary>
        private int m_enumIndex = -1;
        /// <summary>
        /// Constructor for the class <see cref="TableSyncCriteriaCollection"/>
        /// </summary>
        public TableSyncCriteriaCollection()
        {
            try
            {
                m_tableSyncCriteriaSets = new ArrayList();
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        #region IEnumerable & TableSyncCriteria

        /// <summary>
        /// Gets the enumerator for this collection
        /// </summary>
        /// <returns>IEnumerator</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Each enumerator starts before the first item.
            return new TableSyncCriteriaEnumerator(this);
        }

        /// <summary>
        /// Gets the enumerator for this collection
        /// </summary>
        /// <returns>TableSyncCriteriaEnumerator</returns>
        public TableSyncCriteriaEnumerator GetEnumerator()
        {
            return new TableSyncCriteriaEnumerator(this);
        }
        /// <summary>
        /// Gets the count of what is currently in this collection.
        /// </summary>
        public int Count
        {
            get {return this.m_tableSyncCriteriaSets.Count;}
        }

        /// <summary>
        /// Gets the current <see cref="ITableSyncCriteria"/> item in 
        /// the current position in the enumerator.  If there is no position
        /// this will return null.
        /// </summary>
        public ITableSyncCriteria Current
        {
            get { 
                ITableSyncCriteria results = null;
                try
                {
                    // Outside 0..Count-1, Current returns null instead of throwing.
                    if (this.m_enumIndex >= 0 && this.m_enumIndex < this.m_tableSyncCriteriaSets.Count)
                    {
                        results = (ITableSyncCriteria)this.m_tableSyncCriteriaSets[m_enumIndex];
                    }
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
                return results;
            }
        }

        /// <summary>
        /// Moves the enumerator position to the next position.
        /// If there is no more positions, returns false.
        /// </summary>
        /// <returns>True on success or false if there are no more positions.</returns>
        public bool MoveNext()
        {
            bool results = false;
            try
            {
                if (this.m_enumIndex < this.m_tableSyncCriteriaSets.Count - 1)
                {
                    this.m_enumIndex++;
                    results = true;
                }
                else
                {
                    // Past the end, the index is parked at Count, so MoveNext keeps returning
                    // false until Reset.
                    this.m_enumIndex = this.m_tableSyncCriteriaSets.Count;
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return results;
        }

        /// <summary>
        /// Resets the enumerator position.
        /// </summary>
        public void Reset()
        {
            try
            {
                this.m_enumIndex = -1;
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion

        /// <summary>
        /// Gets the index of the specified table name.
        /// </summary>
        /// <param name="tableName">The name of the table to check the index of.</param>
        /// <returns>The index of the specified item, or -1 if it does not exist.</returns>
        public int IndexOf(string tableName)
        {
            int intResults = -1;
            try
            {
                for (int count = 0; count < this.m_tableSyncCriteriaSets.Count; count++)
                {
                    ITable table = ((ITableSyncCriteria)this.m_tableSyncCriteriaSets[count]).table;
                    // The key is the dataset name without the user prefix, so tableName must be
                    // given in that form. For duplicates, the last match wins.
                    if (WorkspaceUtilities.GetDatasetLessUser((IDataset)table) == tableName)
                    {
                        intResults = count;
                    }
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return intResults;
        }

        /// <summary>
        /// Gets the table sync criteria at the specified index.
        /// </summary>
        /// <param name="index">The sync criteria's index.</param>
        /// <returns>The table sync criteria at the index.</returns>
        public ITableSyncCriteria GetTableSyncCriteria(int index)
        {
            // No range check is made here. An invalid index throws to the caller.
            return (ITableSyncCriteria)(this.m_tableSyncCriteriaSets[index]);
        }

        /// <summary>
        /// Adds the specified <see cref="ITableSyncCriteria"/> Item to the collection.
        /// If an item with the same name already exists, no new item will be added.
        /// </summary>
        /// <param name="tableSyncCriteria">The <see cref="ITableSyncCriteria"/> to add to the collection.</param>
        /// <returns>true if the item was added, false if it already existed.</returns>
        public bool AddTableSyncCriteria(ITableSyncCriteria tableSyncCriteria)
        {
            bool results = false;
            try
            {
                bool exists = false;
                for (int count = 0; count < this.m_tableSyncCriteriaSets.Count; count++)
                {
                    ITable table = ((ITableSyncCriteria)this.m_tableSyncCriteriaSets[count]).table;
                    // Tables from different users or workspaces that share a base name count as
                    // duplicates, so the later one is refused.
                    if (WorkspaceUtilities.GetDatasetLessUser((IDataset)table) == WorkspaceUtilities.GetDatasetLessUser((IDataset)tableSyncCriteria.table))
                    {
                        exists=true;
                    }
                }
                if (!exists)
                {
                    // Inserting at Count appends, which keeps insertion order.
                    this.m_tableSyncCriteriaSets.Insert(this.m_tableSyncCriteriaSets.Count, tableSyncCriteria);
                    results = true;
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return results;
        }

        /// <summary>
        /// Removes the specified <see cref="ITableSyncCriteria"/> Item from the collection.
        /// </summary>
        /// <param name="tableName">The name of the table to remove.</param>
        /// <returns>True if the TableData is removed, false if it is not found.</returns>
        public bool RemoveTableSyncCriteria(string tableName)
        {
            bool results = false;
            try
            {
                for (int count = 0; count < this.m_tableSyncCriteriaSets.Count; count++)
                {
                    ITable table = ((ITableSyncCriteria)this.m_tableSyncCriteriaSets[count]).table;
                    if (WorkspaceUtilities.GetDatasetLessUser((IDataset)table) == tableName)
                    {
                        // After a removal the loop index still advances, so the item that slid
                        // into this slot is skipped.
                        this.m_tableSyncCriteriaSets.Remove(this.m_tableSyncCriteriaSets[count]);
                        results = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return results;
        }

        /// <summary>
        /// Replaces the <see cref="ITableSyncCriteria"/> Item in the collection based on the key of the criteria that is
        /// currently present.
        /// </summary>
        /// <param name="tableSyncCriteria">The <see cref="ITableSyncCriteria"/> to update or replace in the collection.</param>
        /// <returns>True on success, false if the specified criteria does not exist in this collection.</returns>
        public bool ReplaceTableSyncCriteria(ITableSyncCriteria tableSyncCriteria)
        {
            bool results = false;
            try
            {
                for (int count = 0; count < this.m_tableSyncCriteriaSets.Count; count++)
                {
                    ITable table = ((ITableSyncCriteria)this.m_tableSyncCriteriaSets[count]).table;
                    if (WorkspaceUtilities.GetDatasetLessUser((IDataset)table) == WorkspaceUtilities.GetDatasetLessUser((IDataset)tableSyncCriteria.table))
                    {
                        // The replacement goes into the same slot, so the order and uniqueness of
                        // keys are kept.
                        this.m_tableSyncCriteriaSets[count] = tableSyncCriteria;
                        results = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return results;
        }

        #region Enumerator
        /// <summary>
        /// Enumerator class used by the <see cref="TableSyncCriteriaCollection"/>.
        /// </summary>
        public class TableSyncCriteriaEnumerator : System.Collections.IEnumerator
        {
            private TableSyncCriteriaCollection m_tableSyncCriteriaCollection;
            private int m_index = -1;
            /// <summary>
            /// Constructor for the <see cref="TableSyncCriteriaEnumerator"/> class
            /// </summary>
            /// <param name="tableSyncCriteriaCollection">The collection that is being enumerated.</param>
            public TableSyncCriteriaEnumerator(TableSyncCriteriaCollection tableSyncCriteriaCollection)
            {
                try
                {
                    this.m_tableSyncCriteriaCollection = tableSyncCriteriaCollection;
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }

            /// <summary>
            /// The non-generic Current returns the same item as the typed Current, or null
            /// when out of range.
            /// </summary>
            Object System.Collections.IEnumerator.Current
            {
                get { return this.Current; }
            }

            /// <summary>
            /// Gets the current item in the enumerable <see cref="TableSyncCriteriaCollection"/>.
            /// </summary>
            public ITableSyncCriteria Current
            {
                get { return (this.m_index >= 0 && this.m_index < this.m_tableSyncCriteriaCollection.Count) ? this.m_tableSyncCriteriaCollection.GetTableSyncCriteria(this.m_index) : null; }
            }

            /// <summary>
            /// Moves the enumerator to the next position.  If there is no next position, returns false.
            /// </summary>
            /// <returns>True on success, false on failure.</returns>
            public bool MoveNext()
            {
                if (this.m_index < this.m_tableSyncCriteriaCollection.Count - 1)
                {
                    this.m_index++;
                    return true;
                }
                this.m_index = this.m_tableSyncCriteriaCollection.Count;
                return false;
            }

            /// <summary>
            /// Resets this enumerator's position in the <see cref="TableSyncCriteriaCollection"/>.
            /// </summary>
            public void Reset()
            {
                try
                {
                    this.m_index = -1;
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }
        }
        #endregion
    }
}
