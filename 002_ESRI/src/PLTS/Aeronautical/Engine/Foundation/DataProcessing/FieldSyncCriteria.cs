using System;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
	/// <summary>
	///   This class provides synchronization criteria for included and excluded field names. Included field names are
	///   specific field names that are compared during a synchronization check or are synchronized when
	///   performing a synchronization update. This collection overrides the ExcludedFieldNames and is hierarchichal
	///   in nature in that TableName and then FieldName is specified therefore providing the general location of TableName
	///   where to look for FieldName. Excluded field names provide FieldNames that are not compared during a
	///   synchronization check or are not synchronized when performing a synchronization update. This collection
	///   is over ridden by the IncludedFieldNames and is hierarchichal in nature in the TableName and then FieldName is 
	///   specified providing the general location of TableName where to look for FieldName.
	/// </summary>
	/// <seealso cref="IFieldSyncCriteria">IFieldSyncCriteria</seealso>
	public class FieldSyncCriteria : IFieldSyncCriteria
	{
		/// <summary>
		/// Included and excluded names are kept disjoint by the Add methods below. Writing straight
		/// to these collections through the interface properties skips that rule.
		/// </summary>
		private FieldCollection m_includedFields = new FieldCollection();
		private FieldCollection m_excludedFields = new FieldCollection();

		public FieldSyncCriteria()
		{
		}

    #region IFieldSyncCriteria Members

    /// <summary>
    ///   The FieldCollection that include field names
    /// </summary>
    /// <seealso cref="IFieldCollection">IFieldCollection</seealso>
    IFieldCollection IFieldSyncCriteria.IncludedFieldNames
    {
      get { return m_includedFields; }
    }

    /// <summary>
    ///   The FieldCollection that exclude field names.
    /// </summary>    
    /// <seealso cref="IFieldCollection">IFieldCollection</seealso>
    IFieldCollection IFieldSyncCriteria.ExcludedFieldNames
    {
      get { return m_excludedFields; }
    }

    /// <summary>
    /// Add includedField to Included Field Collection
    /// </summary>
    /// <param name="field">String</param>
    /// <returns>Boolean</returns>
    public bool AddIncludedFieldName(string field)
    {
      // add field to included fields  
      bool bRet = m_includedFields.AddField(field);

      // Only a successful add clears the name from the excluded list, so a field is never in both
      // lists at once. When the add fails, as for a duplicate, the excluded list is left as it
      // was.
      if (bRet)
      {
        // remove from excluded if in excluded
        m_excludedFields.RemoveField(field);
      }
      return bRet;
    }

    /// <summary>
    /// Add excludedField to Excluded Field Collection
    /// </summary>
    /// <param name="field">String</param>
    /// <returns>Boolean</returns>
    public bool AddExcludedFieldName(string field)
    {
      // add field to excluded fields  
      bool bRet = m_excludedFields.AddField(field);

      // Mirror of AddIncludedFieldName: a successful exclude takes the name out of the included
      // list, so the last add decides which list the field is in.
      if (bRet)
      {
        // remove from included if in included
        m_includedFields.RemoveField(field);
      }
      return bRet;
    }

    /// <summary>
    /// Remove included field name
    /// </summary>
    /// <param name="field">string</param>
    /// <returns>Boolean</returns>
    public bool RemoveIncludedFieldName(string field)
    {
      return m_includedFields.RemoveField(field);
    }

    /// <summary>
    /// Remove excluded field name
    /// </summary>
    /// <param name="field">string</param>
    /// <returns>Boolean</returns>
    public bool RemoveExcludedFieldName(string field)
    {
      return m_excludedFields.RemoveField(field);
    }

    /// <summary>
    /// Get index of Included field name
    /// </summary>
    /// <param name="field">string</param>
    /// <returns>Integer</returns>
    public int IndexOfIncludedFieldName(string field)
    {
      return m_includedFields.IndexOf(field);
    }

    /// <summary>
    /// Get index of Excluded field name
    /// </summary>
    /// <param name="field">string</param>
    /// <returns>Integer</returns>
    public int IndexOfExcludedFieldName(string field)
    {
      return m_excludedFields.IndexOf(field);
    }

    /// <summary>
    /// Get include field name
    /// </summary>
    /// <param name="index">int</param>
    /// <returns>String</returns>
    public string GetIncludedFieldName(int index)
    {
      return m_includedFields.GetField(index);
    }

    /// <summary>
    /// Get excluded field name
    /// </summary>
    /// <param name="index">int</param>
    /// <returns>String</returns>
    public string GetExcludedFieldName(int index)
    {
      return m_excludedFields.GetField(index);
    }
    #endregion
  }
}
