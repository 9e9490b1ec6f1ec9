using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
    /// <summary>
    /// This class holds a table name together with the field criteria used
    /// to determine whether data is the same or different.
    /// </summary>
    public class TableData : FieldSyncCriteria, ITableData
    {
        /// <summary>
        /// TableData pairs a table name with the inherited field criteria. The collection uses the
        /// name as its unique key.
        /// </summary>
        private string m_tableName;

        /// <summary>
        /// Default constructor for the <see cref="TableData"/> class
        /// </summary>
        public TableData() : this ("")
        {
        }

        /// <summary>
        /// Constructor for the <see cref="TableData"/> class which takes a Table Name
        /// </summary>
        /// <param name="tableName">The table name</param>
        public TableData(string tableName)
        {
            this.m_tableName = tableName;
        }

        /// <summary>
        /// The name of the table for the data currently present in this class
        /// </summary>
        public string TableName
        {
            get { return this.m_tableName; }
            set {
                try
                {
                    this.m_tableName = value;
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }
        }
    }
}
