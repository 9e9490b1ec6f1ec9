using System;

using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
  /// <summary>
  ///   This class is for the criteria sets to be used when performing various actions on TableDataSets.
  /// </summary>
  /// <seealso cref="ISyncCriteria">ISyncCriteria</seealso>
  public class SyncCriteria : ISyncCriteria
  {
    /// <summary>
    /// As with field names, a table is kept out of both lists at once only when it is added through
    /// AddIncludedTableData or AddExcludedTableData.
    /// </summary>
    private TableDataCollection m_includedTableDataSets;
    private TableDataCollection m_excludedTableDataSets;

    /// <summary>
    ///   Initializes an instance of SyncCriteria class.
    /// </summary>
    public SyncCriteria()
    {
      m_includedTableDataSets = new TableDataCollection();
      m_excludedTableDataSets = new TableDataCollection();
    }


    #region ISyncCriteria Members

    /// <summary>
    ///   The TableDataCollection that include TableData
    /// </summary>
    /// <seealso cref="ITableDataCollection">ITableDataCollection</seealso>
    public ITableDataCollection IncludedTableDataSets
    {
      get
      {
        return m_includedTableDataSets;
      }
    }

    /// <summary>
    ///   The TableDataCollection that exclude TableData
    /// </summary>
    /// <seealso cref="ITableDataCollection">ITableDataCollection</seealso>
    public ITableDataCollection ExcludedTableDataSets
    {
      get
      {
        return m_excludedTableDataSets;
      }
    }

    /// <summary>
    /// Add tableData to IncludedTableDataSets collection
    /// </summary>
    /// <param name="tableData">ITableData</param>
    /// <returns>Boolean</returns>
    public bool AddIncludedTableData(ITableData tableData)
    {
      //add tableData to the included TableData collection
      bool bRet = m_includedTableDataSets.AddTableData(tableData);

      // Only a successful add removes the same table name from the excluded list. The last add for
      // a name decides which list it ends up in.
      if (bRet)
      {
        //remove tableData from the excluded TableData collection if its there
        m_excludedTableDataSets.RemoveTableData(tableData.TableName);
      }

      return bRet;
    }

    /// <summary>
    /// Add tableData to ExcludedTableDataSets collection
    /// </summary>
    /// <param name="tableData">ITableData</param>
    /// <returns>Boolean</returns>
    public bool AddExcludedTableData(ITableData tableData)
    {
      //add tableData to the excluded TableData collection
      bool bRet = m_excludedTableDataSets.AddTableData(tableData);

      if (bRet)
      {
        //remove tableData from the included TableData collection if its there
        m_includedTableDataSets.RemoveTableData(tableData.TableName);
      }

      return bRet;
    }

    /// <summary>
    /// Remove tableData of specified name from the IncludedDataset if name specified exists
    /// </summary>
    /// <param name="tableName">string</param>
    /// <returns>Boolean</returns>
    public bool RemoveIncludedTableData(string tableName)
    {
      //Remove TableName from included TableData Collection
      return m_includedTableDataSets.RemoveTableData(tableName);
    }

    /// <summary>
    /// Remove tableData of specified name from the ExcludedDataset if name specified exists
    /// </summary>
    /// <param name="tableName">string</param>
    /// <returns>Boolean</returns>
    public bool RemoveExcludedTableData(string tableName)
    {
      //Remove TableName from excluded TableData Collection
      return m_excludedTableDataSets.RemoveTableData(tableName);
    }

    /// <summary>
    /// Replace the specified tableData
    /// </summary>
    /// <param name="tableData">ITableData</param>
    /// <returns>Boolean</returns>
    public bool ReplaceIncludedTableData(ITableData tableData)
    {
      return m_includedTableDataSets.ReplaceTableData(tableData);
    }

    /// <summary>
    /// Replace the specified tableData 
    /// </summary>
    /// <param name="tableData">ITableData</param>
    /// <returns>Boolean</returns>
    public bool ReplaceExcludedTableData(ITableData tableData)
    {
      return m_excludedTableDataSets.ReplaceTableData(tableData);
    }

    /// <summary>
    /// Get index of included TableData
    /// </summary>
    /// <param name="tableName">string</param>
    /// <returns>Integer</returns>
    public int IndexOfIncludedTableData(string tableName)
    {
      return m_includedTableDataSets.IndexOf(tableName);
    }

    /// <summary>
    /// Get index of excluded TableData
    /// </summary>
    /// <param name="tableName">string</param>
    /// <returns>Integer</returns>
    public int IndexOfExcludedTableData(string tableName)
    {
      return m_excludedTableDataSets.IndexOf(tableName);
    }

    /// <summary>
    /// Get include TableData
    /// </summary>
    /// <param name="index">int</param>
    /// <returns>ITableData</returns>
    public ITableData GetIncludedTableData(int index)
    {
      return m_includedTableDataSets.GetTableData(index);
    }

    /// <summary>
    /// Get excluded TableData
    /// </summary>
    /// <param name="index">int</param>
    /// <returns>ITableData</returns>
    public ITableData GetExcludedTableData(int index)
    {
      return m_excludedTableDataSets.GetTableData(index);
    }
    #endregion
  }
}
