using System;
using System.Collections;
using System.Collections.Generic;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
    /// <summary>
    /// A collection of TableData items
    /// </summary>
    public class TableDataCollection : ITableDataCollection, IEnumerable
    {
        /// <summary>
        /// Items keep insertion order and are unique by TableName, which AddTableData enforces.
        /// </summary>
        private ArrayList m_tableDataSets;
        /// <summary>
        /// A value of -1 means before the first item. This position is used by the collection's own
        /// MoveNext, Current and Reset; each enumerator made from it keeps its own position.
        /// </summary>
        private int m_enumIndex = -1;
   
        /// <summary>
        /// Constructor for the <see cref="TableDataCollection"/> class, which defaults to an empty collection.
        /// </summary>
        public TableDataCollection()
        {
            m_tableDataSets = new ArrayList();
        }

        /// <summary>
        /// The count of the number of TableData items that are in the collection
        /// </summary>
        public int Count
        {
            get{return this.m_tableDataSets.Count;}
        }

        /// <summary>
        /// Returns the current <see cref="ITableData"/> object in the 
        /// current <see cref="TableDataCollection"/> which is used in 
        /// iterating through the collection.
        /// </summary>
        public ITableData Current
        {
            get { 
                ITableData results = null;
                try
                {
                    // Outside the range 0..Count-1, Current returns null instead of throwing. This
                    // covers before the first MoveNext and after the end.
                    if (this.m_enumIndex >= 0 && this.m_enumIndex < this.m_tableDataSets.Count)
                    {
                        results = (ITableData)this.m_tableDataSets[m_enumIndex];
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
        /// Moves the current enumerator position to the next position in the 
        /// current <see cref="TableDataCollection"/>.
        /// </summary>
        /// <returns>True if a next position exists, false if no next position exists.</returns>
        public bool MoveNext()
        {
            bool results = false;
            try
            {
                // At the end, the index is parked at Count. Further MoveNext calls keep returning
                // false until Reset.
                if (this.m_enumIndex < this.m_tableDataSets.Count - 1)
                {
                    this.m_enumIndex++;
                    results = true;
                }
                else
                {
                    this.m_enumIndex = this.m_tableDataSets.Count;
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return results;
        }

        /// <summary>
        /// Resets the enumeration position of this collection to zero.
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

        /// <summary>
        /// Gets the enumerator for this collection.
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Each new enumerator starts before the first item with its own position.
            return new TableDataEnumerator(this);
        }

        /// <summary>
        /// Gets the enumerator for this collection.
        /// </summary>
        /// <returns></returns>
        public TableDataEnumerator GetEnumerator()
        {
            return new TableDataEnumerator(this);
        }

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
                // Names are compared exactly and case-sensitively. If duplicates got in, the last
                // match is returned.
                for (int count = 0; count < this.m_tableDataSets.Count; count++)
                {
                    if (((ITableData)this.m_tableDataSets[count]).TableName == tableName)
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
        /// Gets the <see cref="ITableData"/> at the specified index.
        /// </summary>
        /// <param name="index">The index of the item.</param>
        /// <returns>The table data at the index.</returns>
        public ITableData GetTableData(int index)
        {
            // No range check is made here. An index outside 0..Count-1 throws
            // ArgumentOutOfRangeException to the caller.
            return (ITableData)(this.m_tableDataSets[index]);
        }

        /// <summary>
        /// Adds the specified <see cref="ITableData"/> item to the collection.
        /// If an item with the same table name already exists, no new item will be added.
        /// </summary>
        /// <param name="tableData">The <see cref="ITableData"/> to add to the collection.</param>
        /// <returns>true if the item was added, false if it already existed.</returns>
        public bool AddTableData(ITableData tableData)
        {
            bool results = false;
            try
            {
                bool exists = false;
                for (int count = 0; count < this.m_tableDataSets.Count; count++)
                {
                    // A null tableData throws here. The exception is handled below and the method
                    // returns false.
                    if (((ITableData)this.m_tableDataSets[count]).TableName == tableData.TableName)
                    {
                        exists = true;
                    }
                }
                if (!exists)
                {
                    // Inserting at Count is an append.
                    this.m_tableDataSets.Insert(this.m_tableDataSets.Count, tableData);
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
        /// Removes the <see cref="ITableData"/> item with the specified table name from the collection.
        /// </summary>
        /// <param name="tableName">The name of the table to remove.</param>
        /// <returns>True if the TableData is removed, false if it is not found.</returns>
        public bool RemoveTableData(string tableName)
        {
            bool results = false;
            try
            {
                for (int count = 0; count < this.m_tableDataSets.Count; count++)
                {
                    if (((ITableData)this.m_tableDataSets[count]).TableName == tableName)
                    {
                        // Remove takes the first equal element and the loop index then moves on,
                        // so an item that slides into the removed slot is not checked.
                        this.m_tableDataSets.Remove(this.m_tableDataSets[count]);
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
        /// Replaces the <see cref="ITableData"/> item in the collection that has the same table name.
        /// </summary>
        /// <param name="tableData">The <see cref="ITableData"/> to replace in the collection.</param>
        /// <returns>True on success, false if no item with that table name exists in this collection.</returns>
        public bool ReplaceTableData(ITableData tableData)
        {
            bool results = false;
            try
            {
                for (int count = 0; count < this.m_tableDataSets.Count; count++)
                {
                    if (((ITableData)this.m_tableDataSets[count]).TableName == tableData.TableName)
                    {
                        // Replacement keeps the item's position, and the new item carries the same
                        // name, so keys stay unique.
                        this.m_tableDataSets[count] = tableData;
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
        /// Enumerator class used by the <see cref="TableDataCollection"/>.
        /// </summary>
        public class TableDataEnumerator : System.Collections.IEnumerator
        {
            /// <summary>
            /// The collection being enumerated. Each enumerator keeps its own index into it.
            /// </summary>
            private TableDataCollection m_tableDataCollection;

            /// <summary>
            /// A value of -1 means before the first item.
            /// </summary>
            private int m_index = -1;

            /// <summary>
            /// Constructor for the <see cref="TableDataEnumerator"/> class, which is used to
            /// move through a TableDataCollection.
            /// </summary>
            /// <param name="tableDataCollection">The <see cref="TableDataCollection"/> to be enumerated over.</param>
            public TableDataEnumerator(TableDataCollection tableDataCollection)
            {
                try
                {
                    this.m_tableDataCollection = tableDataCollection;
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }

            /// <summary>
            /// Gets the current <see cref="ITableData"/> position in the <see cref="TableDataCollection"/>.
            /// </summary>
            Object System.Collections.IEnumerator.Current
            {
                get { return this.Current; }
            }

            /// <summary>
            /// Gets the current <see cref="ITableData"/> position in the <see cref="TableDataCollection"/>.
            /// </summary>
            public ITableData Current
            {
                get
                {
                    if (this.m_index >= 0 && this.m_index < this.m_tableDataCollection.Count)
                    {
                        return this.m_tableDataCollection.GetTableData(this.m_index);
                    }
                    return null;
                }
            }

            /// <summary>
            /// Moves the enumerator to the next position in the <see cref="TableDataCollection"/>.
            /// </summary>
            /// <returns>True if there are more positions, false if the enumerator is at the last positon.</returns>
            public bool MoveNext()
            {
                if (this.m_index < this.m_tableDataCollection.Count - 1)
                {
                    this.m_index++;
                    return true;
                }
                this.m_index = this.m_tableDataCollection.Count;
                return false;
            }

            /// <summary>
            /// Resets the position of the enumerator to zero.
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
    }
}
