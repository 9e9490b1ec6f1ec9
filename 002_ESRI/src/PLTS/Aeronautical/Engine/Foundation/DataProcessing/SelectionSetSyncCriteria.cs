using System;

using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
	/// <summary>
	///   This class provides synchronization criteria for included and excluded selection sets. Selection sets are
	///   compared during a synchronization check or are synchronized when performing a synchronization update. This collection overrides 
	///   the ExcludedSelectionSets and is hierarchichal in nature in that TableName and then FieldName is specified 
	///   therefore providing the general location of TableName where to look for SelectionSet. Excluded
	///   selection sets provide SelectionSets that are not compared during a synchronization check or are not
	///   synchronized when performing a synchronization update. This collection is over ridden by the
	///   IncludedSelectionSet and is hierarchichal in nature in the TableName and then FieldName is 
	///   specified providing the general location of TableName where to look for SelectionSet.
	/// </summary>
	public class SelectionSetSyncCriteria : FieldSyncCriteria, ISelectionSetSyncCriteria
	{
		/// <summary>
		/// The table this criteria applies to comes from SelectionSet.Target. The collection uses
		/// it as the key, so set this before adding the criteria to a
		/// SelectionSetSyncCriteriaCollection.
		/// </summary>
		private ISelectionSet m_selectionSet;

		public SelectionSetSyncCriteria()
		{
		}
    #region ISelectionSetSyncCriteria Members

    /// <summary>
    ///   ISelectionSet.
    /// </summary>
    /// <seealso cref="ISelectionSet">ISelectionSet</seealso>
    public ISelectionSet SelectionSet
    {
      get { return m_selectionSet; }
      // Assigning a reference cannot throw, so the catch never runs. Null is accepted, but the
      // collection methods later read SelectionSet.Target, so a null set fails there.
      set { try { m_selectionSet = value; } catch (Exception err) { ExceptionHandler.HandleException(this.GetType().Namespace, err); } }
    }
    #endregion
  }
}
