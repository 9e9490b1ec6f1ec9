using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
    /// <summary>
    /// In order to use the <see cref="SyncTables"/> you must have a collection
    /// of these criteria calsses which populate it with a list of what is to
    /// be compared, a table that holds the source "reference" data, and a list
    /// of the key fields that are to be used to index the data for rapid sorted access.
    /// </summary>
    public class TableSyncCriteria : FieldSyncCriteria, ITableSyncCriteria
    {
        /// <summary>
        /// The referenced table is also the collection key, by dataset name without the user
        /// prefix.
        /// </summary>
        private ITable m_table;

        /// <summary>
        /// Constructor for the <see cref="TableSyncCriteria"/> class
        /// </summary>
        public TableSyncCriteria()
        {
        }

        /// <summary>
        /// The table that holds the source "reference" data for this Table Sync Criteria class
        /// </summary>
        public ITable table
        {
            get { return this.m_table; }
            set {
                try
                {
                    this.m_table = value;
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }
        }
    }
}
