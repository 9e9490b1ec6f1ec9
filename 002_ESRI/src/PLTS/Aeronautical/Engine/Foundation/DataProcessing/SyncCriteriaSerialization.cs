/*
 * Converts a SyncCriteria to and from a tree of plain nested lists marked with XML serialization
 * attributes. PreSerialize walks the included and excluded table data collections, copies each
 * table's name and its included and excluded field names into TableSet entries, and stores the two
 * new lists on m_syncCriteriaSet. PostDeserialize reads m_syncCriteriaSet after it has been filled
 * from XML and rebuilds a fresh SyncCriteria from it. Every table data entry is cast to
 * IFieldSyncCriteria, so both directions expect table data objects to also carry field criteria.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml.Serialization;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
	/// <summary>
	/// Serializable form of the synchronization criteria.
	/// </summary>
	public class SyncCriteriaSerialization 
	{
		/// <summary>
		///   The SyncCriteriaSet Serializable Class
		/// </summary>
		public class SyncCriteriaSet 
		{
			/// <summary>
			/// Included Table Set List
			/// </summary>
			[XmlElement("IncludedTableSetList")] 
			public TableSetList m_includedTableSetList;
			/// <summary>
			/// Excluded Table Set List
			/// </summary>
			[XmlElement("ExcludedTableSetList")] 
			public TableSetList m_excludedTableSetList;
			
			/// <summary>
			/// Initializes an instance of SyncCriteriaSet class.
			/// </summary>
			public SyncCriteriaSet()
			{
				// The serializer builds this object through its default constructor and only sets
				// members found in the XML, so these empty lists stay in place when an element is
				// absent and PostDeserialize can still loop over them.
				m_includedTableSetList = new TableSetList();
				m_excludedTableSetList = new TableSetList();
			}

			/// <summary>
			///   The Serializable class
			/// </summary>
			public class TableSetList
			{
				/// <summary>
				/// Table Set List
				/// </summary>
				[XmlArray("TableSetList")] 
				[XmlArrayItemAttribute(typeof(TableSet))] 
				public ArrayList m_tableSetList;
				
				/// <summary>
				/// Initializes an instance of TableSetList class.
				/// </summary>
				public TableSetList()
				{
					// ArrayList is untyped, so the XmlArrayItemAttribute above names TableSet as
					// the item type the serializer reads and writes.
					m_tableSetList = new ArrayList();
				}

				/// <summary>
				///   The Serializable class
				/// </summary>
				public class TableSet 
				{

					/// <summary>
					/// The Table Name
					/// </summary>
					[XmlElement("TableName")] 
					public string m_tableName;
					/// <summary>
					/// Included Field List
					/// </summary>
					[XmlElement("IncludedFieldList")] 
					public FieldList m_includedFieldList;
					/// <summary>
					/// Excluded Field List
					/// </summary>
					[XmlElement("ExcludedFieldList")] 
					public FieldList m_excludedFieldList;
					
					/// <summary>
					/// Initializes an instance of TableSet class.
					/// </summary>
					public TableSet()
					{
						// The name stays null until PreSerialize or the XML sets it, while both
						// field lists start empty.
						m_tableName = null;
						m_includedFieldList = new FieldList();
						m_excludedFieldList = new FieldList();

					}

					/// <summary>
					///   The Serializable class
					/// </summary>
					public class FieldList
					{ 
						/// <summary>
						/// Field List
						/// </summary>
						[XmlArray("FieldList")] 
						[XmlArrayItemAttribute("Field")] 
						public StringCollection m_fieldList;

						/// <summary>
						/// Initializes an instance of FieldList class.
						/// </summary>
						public FieldList()
						{
							// Each string in this collection is written as a Field element inside
							// FieldList.
							m_fieldList = new StringCollection();
						}
					}
				}
			}
		}

		/// <summary>
		///   The SyncCriteriaSet property
		/// </summary>
		[XmlElement("SyncCriteriaSet")] 
		public SyncCriteriaSet m_syncCriteriaSet;
		/// <summary>
		/// Not serialized because it is private; PostDeserialize rebuilds it and returns it.
		/// </summary>
		private SyncCriteria m_syncCriteria;

		/// <summary>
		/// Initiailizes an instance of SyncCriteriaSerialization class
		/// </summary>
		public SyncCriteriaSerialization()
		{
			m_syncCriteriaSet = new SyncCriteriaSet();
			m_syncCriteria = new SyncCriteria();

		}
		#region Serialization Methods
		/// <summary>
		///   The PreSerialize Method that has as its parameter a SyncCriteria Object
		/// </summary>
		/// <param name="syncCriteria">SyncCriteria</param>
		public void PreSerialize(SyncCriteria syncCriteria)
		{
			// Any exception is passed to ExceptionHandler. Because the new lists are assigned only
			// at the end, a failure part way leaves m_syncCriteriaSet with its previous contents.
			try 
			{	
				SyncCriteriaSet.TableSetList includedTableSetList = new SyncCriteriaSet.TableSetList();

				syncCriteria.IncludedTableDataSets.Reset();
				foreach(ITableData tableData in (TableDataCollection)syncCriteria.IncludedTableDataSets)
				{
					// Throws InvalidCastException if a table data object does not implement
					// IFieldSyncCriteria, and that exception is caught below.
					IFieldSyncCriteria fieldSyncCriteria = (IFieldSyncCriteria)tableData;

					SyncCriteriaSet.TableSetList.TableSet.FieldList includedFieldList = 
						new SyncCriteriaSet.TableSetList.TableSet.FieldList ();

					fieldSyncCriteria.IncludedFieldNames.Reset();
					foreach(string includedField in (FieldCollection)fieldSyncCriteria.IncludedFieldNames)
					{
						includedFieldList.m_fieldList.Add(includedField);
					}

					SyncCriteriaSet.TableSetList.TableSet.FieldList excludedFieldList = 
						new SyncCriteriaSet.TableSetList.TableSet.FieldList ();

					fieldSyncCriteria.ExcludedFieldNames.Reset();
					foreach(string excludedField in (FieldCollection)fieldSyncCriteria.ExcludedFieldNames)
					{
						excludedFieldList.m_fieldList.Add(excludedField);
					}

					// One TableSet per table, holding its name and both field lists, in the same
					// order as the collection.
					SyncCriteriaSet.TableSetList.TableSet tableSet =  new SyncCriteriaSet.TableSetList.TableSet ();
					tableSet.m_tableName = tableData.TableName;
					tableSet.m_includedFieldList = includedFieldList;
					tableSet.m_excludedFieldList = excludedFieldList;
					includedTableSetList.m_tableSetList.Add(tableSet);
				
				}

				// Excluded tables are written with their own included and excluded field lists,
				// just like included tables.
				SyncCriteriaSet.TableSetList excludedTableSetList = new SyncCriteriaSet.TableSetList();

				syncCriteria.ExcludedTableDataSets.Reset();
				foreach(ITableData tableData in (TableDataCollection)syncCriteria.ExcludedTableDataSets)
				{
					IFieldSyncCriteria fieldSyncCriteria = (IFieldSyncCriteria)tableData;
					SyncCriteriaSet.TableSetList.TableSet.FieldList includedFieldList = 
						new SyncCriteriaSet.TableSetList.TableSet.FieldList ();

					fieldSyncCriteria.IncludedFieldNames.Reset();
					foreach(string includedField in (FieldCollection)fieldSyncCriteria.IncludedFieldNames)
					{
						includedFieldList.m_fieldList.Add(includedField);
					}

					SyncCriteriaSet.TableSetList.TableSet.FieldList excludedFieldList = 
						new SyncCriteriaSet.TableSetList.TableSet.FieldList ();

					fieldSyncCriteria.ExcludedFieldNames.Reset();
					foreach(string excludedField in (FieldCollection)fieldSyncCriteria.ExcludedFieldNames)
					{
						excludedFieldList.m_fieldList.Add(excludedField);
					}

					SyncCriteriaSet.TableSetList.TableSet tableSet =  new SyncCriteriaSet.TableSetList.TableSet ();
					tableSet.m_tableName = tableData.TableName;
					tableSet.m_includedFieldList = includedFieldList;
					tableSet.m_excludedFieldList = excludedFieldList;
					excludedTableSetList.m_tableSetList.Add(tableSet);
				}

				// Both lists are swapped in together only after both loops complete.
				m_syncCriteriaSet.m_includedTableSetList = includedTableSetList;
				m_syncCriteriaSet.m_excludedTableSetList = excludedTableSetList;
			}
      catch (Exception err)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, err);
      }
		}

		/// <summary>
		///   PostDeserialize Method
		/// </summary>
		/// <returns>SyncCriteria</returns>
		public SyncCriteria PostDeserialize()
		{
			// A new SyncCriteria on each call keeps repeated calls from adding onto results from
			// an earlier call.
			m_syncCriteria = new SyncCriteria();
			try 
			{
				foreach(SyncCriteriaSet.TableSetList.TableSet tableSet in m_syncCriteriaSet.m_includedTableSetList.m_tableSetList)
				{
					ITableData  tableData  = new TableData();
					tableData.TableName = tableSet.m_tableName;
					foreach(string includedField in tableSet.m_includedFieldList.m_fieldList)
					{
						((IFieldSyncCriteria)tableData).AddIncludedFieldName(includedField);
					}

					foreach(string excludedField in tableSet.m_excludedFieldList.m_fieldList)
					{
						((IFieldSyncCriteria)tableData).AddExcludedFieldName(excludedField);
					}

					// AddIncludedTableData removes an excluded entry of the same name only when
					// the add succeeds. At this point the excluded collection is still empty, so
					// nothing is removed here.
					m_syncCriteria.AddIncludedTableData(tableData);
				}

				foreach (SyncCriteriaSet.TableSetList.TableSet tableSet in m_syncCriteriaSet.m_excludedTableSetList.m_tableSetList)
				{
					ITableData  tableData  = new TableData();
					tableData.TableName = tableSet.m_tableName;
					foreach(string includedField in tableSet.m_includedFieldList.m_fieldList)
					{
						((IFieldSyncCriteria)tableData).AddIncludedFieldName(includedField);
					}

					foreach(string excludedField in tableSet.m_excludedFieldList.m_fieldList)
					{
						((IFieldSyncCriteria)tableData).AddExcludedFieldName(excludedField);
					}

					// This runs after every included table has been added. A successful add
					// removes any included entry with the same table name, so a name listed in
					// both XML lists ends up only in the excluded collection. For example, if
					// table A appears in both lists, A is included at 972 and then moved to
					// excluded here.
					m_syncCriteria.AddExcludedTableData(tableData);
				}
			}
      catch (Exception err)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, err);
      }
			// If an exception was handled, the criteria built up to that point is returned.
			return m_syncCriteria;
		}
		#endregion
	}
}
