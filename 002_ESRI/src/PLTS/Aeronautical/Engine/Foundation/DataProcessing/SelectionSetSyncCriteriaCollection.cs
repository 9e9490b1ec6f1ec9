using System;
using System.Collections;

using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
	/// <summary>
	///   This SelectionSetsyncCriteriaCollection class provides a List of SelectionSetSynccriteria.
	/// </summary>
	public class SelectionSetSyncCriteriaCollection : ISelectionSetSyncCriteriaCollection, IEnumerable
	{
		private ArrayList m_selectionSetSyncCriteriaSets;
		/// <summary>
		/// The enumeration cursor used by the collection's own Current, MoveNext and Reset members.
		/// Enumerators from GetEnumerator keep their own position and do not use it.
		/// </summary>
		private int m_enumIndex = -1;

		/// <summary>
		///   Initializes a new instance of the <see cref="SelectionSetSyncCriteriaCollection"/> class.
		/// </summary>
		public SelectionSetSyncCriteriaCollection()
		{
      try
      {
        m_selectionSetSyncCriteriaSets = new ArrayList();
      }
      catch (Exception err)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, err);
      }
		}

		// Explicit interface member implementation:
		#region ISelectionSetSyncCriteriaCollection Members

		/// <summary>
		///   The number of selection sets.
		/// </summary>
		/// <value>Count Specified as an Int</value>
		/// <seealso cref="ISelectionSetSyncCriteriaCollection.Count">ISelectionSetSyncCriteriaCollection.Count</seealso>
		public int Count
		{
			get 
			{ 
				return m_selectionSetSyncCriteriaSets.Count; 
			}
		}

		/// <summary>
		/// Each new enumerator keeps its own position and starts before the first item.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return new SelectionSetSyncCriteriaEnumerator (this);
		}

		/// <summary>
		///   Returns the GetEnumerator
		/// </summary>
		/// <returns>SelectionSetSyncCriteriaEnumerator</returns>
		/// <seealso cref="ISelectionSetSyncCriteriaCollection.GetEnumerator">ISelectionSetSyncCriteriaCollection.GetEnumerator</seealso>
		public SelectionSetSyncCriteriaEnumerator GetEnumerator()
		{
			return new SelectionSetSyncCriteriaEnumerator (this);
		}

		/// <summary>
		///   Returns the Current SelectionSetSyncCriteria
		/// </summary>
		/// <value>SelectionSetSyncCriteria</value>
		/// <seealso cref="ISelectionSetSyncCriteriaCollection.Current">The property to retrieve the current entry in the SelectionSetSyncCriteriaSets found in the SelectionSetSyncCriteriacollection.</seealso>
		public ISelectionSetSyncCriteria Current
		{
			get 
			{ 
				ISelectionSetSyncCriteria selectionSetSyncCriteria = null; 
        try
        {
          // Before the first MoveNext (-1) or after the end (Count), Current returns null instead
          // of throwing.
          if(m_enumIndex >= 0 && m_enumIndex < m_selectionSetSyncCriteriaSets.Count)
          {
            selectionSetSyncCriteria = (ISelectionSetSyncCriteria)m_selectionSetSyncCriteriaSets[m_enumIndex];  
          }
        }
        catch(Exception err)
        {
          ExceptionHandler.HandleException(this.GetType().Namespace, err);
        }
		
				return selectionSetSyncCriteria;
        
			}
		}


		/// <summary>
		///   Moves the GetEnumerator to the new entry in the SelectionSetSyncCriteria.
		/// </summary>
		/// <returns>Boolean</returns>
		public bool MoveNext()
		{
			bool retVal = false;
      try
      {
        // The cursor advances only while a next item exists. Once past the end it is pinned at
        // Count, so further calls keep returning false. For example, with 2 items the cursor moves
        // -1, 0, 1, then stays at 2.
        if(m_enumIndex < (m_selectionSetSyncCriteriaSets.Count - 1))
        {
          m_enumIndex++;
          retVal = true;
        }
        else
        {
          m_enumIndex = m_selectionSetSyncCriteriaSets.Count;
        }
      }
      catch(Exception err)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, err);
      }

			return retVal;
		}

		/// <summary>
		///   Resets the Enumerator to -1
		/// </summary>
		public void Reset()
		{
      try
      {
        m_enumIndex = -1;
      }
      catch(Exception err)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, err);
      }
		}

		/// <summary>
		///   returns the index number of the selectionSet synccriteria
		/// </summary>
		/// <param name="tableName">SelectionSet Sync Criteria table name</param>
		/// <returns>Index</returns>
		/// <seealso cref="ISelectionSetSyncCriteriaCollection.IndexOf">ISelectionSetSyncCriteriaCollection.IndexOf</seealso>
		public int IndexOf(string tableName)
		{
			int index = -1;
      try
      {
        // The loop does not stop on a match, so the last match wins. Since
        // AddSelectionSetSyncCriteria rejects duplicates, at most one entry normally matches. An
        // empty list returns -1.
        for (int i = 0; i < m_selectionSetSyncCriteriaSets.Count; i++)
        {
          ISelectionSet selectionSet = ((ISelectionSetSyncCriteria)m_selectionSetSyncCriteriaSets[i]).SelectionSet;
          // Tables are compared by GetDatasetLessUser of the selection set's target dataset, not
          // by object identity, so the same table from another selection counts as the same key.
          if (WorkspaceUtilities.GetDatasetLessUser((IDataset)selectionSet.Target) == tableName)
          {
            index = i;
          }
        }
      }
      catch (Exception err)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, err);
      }

			return index;
		}

		/// <summary>
		///   returns the SelectionSetSync in specified index
		/// </summary>
		/// <param name="index">The index value</param>
		/// <returns>SelectionSetSyncCriteria</returns>
		/// <seealso cref="ISelectionSetSyncCriteriaCollection.GetSelectionSetSyncCriteria">ISelectionSetSyncCriteriaCollection.GetSelectionSetSyncCriteria</seealso>
		public ISelectionSetSyncCriteria GetSelectionSetSyncCriteria(int index)
		{
			// There is no try/catch here, unlike the other members. An out-of-range index throws
			// ArgumentOutOfRangeException from ArrayList.
			return (ISelectionSetSyncCriteria)m_selectionSetSyncCriteriaSets[index];
		}
		
		/// <summary>
		///   adds the SelectionSetSynccriteria to list of selection sets.
		/// </summary>
		/// <param name="selectionSetSyncCriteria">List of selection sets</param>
		/// <returns>boolean</returns>
		/// <seealso cref="ISelectionSetSyncCriteriaCollection.AddSelectionSetSyncCriteria">ISelectionSetSyncCriteriaCollection.AddSelectionSetSyncCriteria</seealso>
		public bool AddSelectionSetSyncCriteria(ISelectionSetSyncCriteria selectionSetSyncCriteria)
		{
			bool retVal = false;
      try
      {
        bool bFound = false;
        for (int i = 0; i < m_selectionSetSyncCriteriaSets.Count; i++)
        {
          ISelectionSet selectionSet = ((ISelectionSetSyncCriteria)m_selectionSetSyncCriteriaSets[i]).SelectionSet;

          // Duplicate check by table name. If the table is already present, the new criteria is
          // not added and the method returns false. Use ReplaceSelectionSetSyncCriteria to swap
          // it.
          if (WorkspaceUtilities.GetDatasetLessUser((IDataset)selectionSet.Target) == WorkspaceUtilities.GetDatasetLessUser((IDataset)selectionSetSyncCriteria.SelectionSet.Target))
          {
            bFound = true;
          }
        }

        if (!bFound)
        {
          // Inserting at Count appends, so items keep their order of addition.
          m_selectionSetSyncCriteriaSets.Insert(m_selectionSetSyncCriteriaSets.Count, selectionSetSyncCriteria);
          retVal = true;
        }
      }
      catch (Exception err)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, err);
      }
			return retVal;
		}

		/// <summary>
		///   removes the SelectionSetSynccriteria from list of selection sets.
		/// </summary>
		/// <param name="tableName">SelectionSet Sync criteria name</param>
		/// <returns>boolean</returns>
		/// <seealso cref="ISelectionSetSyncCriteriaCollection.RemoveSelectionSetSyncCriteria">ISelectionSetSyncCriteriaCollection.RemoveSelectionSetSyncCriteria</seealso>
		public bool RemoveSelectionSetSyncCriteria(string tableName)
		{
			bool retVal = false;
      try
      {
        // Removing inside a forward loop shifts the next item into slot i, which is then skipped.
        // This matters only if duplicates exist, and the add path prevents them.
        for (int i = 0; i < m_selectionSetSyncCriteriaSets.Count; i++)
        {
          ISelectionSet selectionSet = ((ISelectionSetSyncCriteria)m_selectionSetSyncCriteriaSets[i]).SelectionSet;

          if (WorkspaceUtilities.GetDatasetLessUser((IDataset)selectionSet.Target) == tableName)
          {
            m_selectionSetSyncCriteriaSets.Remove(m_selectionSetSyncCriteriaSets[i]);
            retVal = true;
          }
        }
      }
      catch (Exception err)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, err);
      }
			return retVal;
		}

		/// <summary>
		///   Replaces the new SelectionSetSynccriteria to list of selection sets.
		/// </summary>
		/// <param name="selectionSetSyncCriteria">SelectionSetSync Criteria to be replace</param>
		/// <returns>Boolean</returns>
		/// <seealso cref="ISelectionSetSyncCriteriaCollection.ReplaceSelectionSetSyncCriteria">ISelectionSetSyncCriteriaCollection.ReplaceSelectionSetSyncCriteria</seealso>
		public bool ReplaceSelectionSetSyncCriteria(ISelectionSetSyncCriteria selectionSetSyncCriteria)
		{
			bool retVal = false;
      try
      {
        for (int i = 0; i < m_selectionSetSyncCriteriaSets.Count; i++)
        {
          ISelectionSet selectionSet = ((ISelectionSetSyncCriteria)m_selectionSetSyncCriteriaSets[i]).SelectionSet;

          if (WorkspaceUtilities.GetDatasetLessUser((IDataset)selectionSet.Target) == WorkspaceUtilities.GetDatasetLessUser((IDataset)selectionSetSyncCriteria.SelectionSet.Target))
          {
            // Replaces in place at the same index, so order is kept. If no entry has that table
            // name, nothing is added and the method returns false.
            m_selectionSetSyncCriteriaSets[i] = selectionSetSyncCriteria;
            retVal = true;
          }
        }
      }
      catch (Exception err)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, err);
      }
			return retVal;
		}
		#endregion

		#region inner class SelectionSetSyncCriteriaEnumerator

		/// <summary>
		///   The SelectionSetSyncCriteriaEnumerator
		/// </summary>
		/// <seealso cref="SelectionSetSyncCriteriaEnumerator">SelectionSetSyncCriteriaEnumerator</seealso>
		public class SelectionSetSyncCriteriaEnumerator : IEnumerator
		{
			private SelectionSetSyncCriteriaCollection m_selectionSetSyncCriteriaCollection;
			private int m_index = -1;
			
			/// <summary>
			///   Initializes a GetEnumerator object
			/// </summary>
			/// <param name="selectionSetSyncCriteriaCollection">The List of SelectionSetSyncCriteriaCollection</param>
			public SelectionSetSyncCriteriaEnumerator (SelectionSetSyncCriteriaCollection selectionSetSyncCriteriaCollection)
			{
        try
        {
          m_selectionSetSyncCriteriaCollection = selectionSetSyncCriteriaCollection;
        }
        catch (Exception err)
        {
          ExceptionHandler.HandleException(this.GetType().Namespace, err);
        }
			}

			/// <summary>
			///   Gets an object from an Enumerator.
			/// </summary>
      object IEnumerator.Current
			{
				get 
				{ 
					return Current; 
				}
			}

			#region ISelectionSetSyncCriteria Members

			/// <summary>
			///   Retrieves the current entry in the SelectionSetSyncCriteriaSets found in the SelectionSetSyncCriteriacollection.
			/// </summary>
			/// <value>SelectionSetSyncCriteria</value>
			public ISelectionSetSyncCriteria Current
			{
				get 
				{ 
					// Reads the entry at this enumerator's own position. Before the first MoveNext
					// or after the end it returns null.
					if (m_index >= 0 && m_index < m_selectionSetSyncCriteriaCollection.Count)
					{
						return m_selectionSetSyncCriteriaCollection.GetSelectionSetSyncCriteria(m_index);
					}
					return null;
				}
			}

			/// <summary>
			///   Moves to the next entry.
			/// </summary>
			/// <returns>Boolean</returns>
			public bool MoveNext()
			{
				if (m_index < (m_selectionSetSyncCriteriaCollection.Count - 1))
				{
					m_index++;
					return true;
				}
				m_index = m_selectionSetSyncCriteriaCollection.Count;
				return false;
			}

			/// <summary>
			///   Resets the Enumerator to the next IsBeforeBegining position.
			/// </summary>
			public void Reset()
			{
        try
        {
          m_index = -1;
        }
        catch (Exception err)
        {
          ExceptionHandler.HandleException(this.GetType().Namespace, err);
        }
			}
      #endregion
    }
    #endregion
  }
}
