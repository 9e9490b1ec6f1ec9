using System;
using System.Collections.Generic;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// Builds the filter that finds destination rows matching a source record's value, optionally
    /// combined with a fixed condition.
    /// </summary>
    public class AeroUIElementRelationShip : IAeroUIElementRelationShip
    {
        /// <summary>
        /// Constant query appended to the relationship query
        /// </summary>
        protected string m_sConstantQuery;
        /// <summary>
        /// Source Table For Relationship
        /// </summary>
        public IAeroUIElementTable SourceTable { get; set; }
        /// <summary>
        ///  Destination Table for ReleationShip
        /// </summary>
        public IAeroUIElementTable DestinationTable { get; set; }
        /// <summary>
        /// Source Field to Find RelationShip
        /// </summary>
        public IAeroUIElementField SourceField { get; set; }
        /// <summary>
        /// Destination Field to Find RelationShip
        /// </summary>
        public IAeroUIElementField DestinationField { get; set; }
        /// <summary>
        /// SQLQuery - Used to find Distination RelationShip
        /// </summary>
        public String SQLQuery { get; set; }
        /// <summary>
        /// PostFixClause that is added at the end of a SQLQuery
        /// (Ex: PostFix Clause : "ORDER BY Name")
        /// </summary>
        public String PostFixClause { get; set; }
        /// <summary>
        /// Constructor
        /// </summary>
        protected AeroUIElementRelationShip() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="oSourceTable"></param>
        /// <param name="oDestinationTable"></param>
        /// <param name="sourceField"></param>
        /// <param name="destinationField"></param>
        /// <param name="sConstantQuery"></param>
        public AeroUIElementRelationShip(IAeroUIElementTable oSourceTable, IAeroUIElementTable oDestinationTable, IAeroUIElementField sourceField, IAeroUIElementField destinationField, string sConstantQuery = null)
        {
            this.SourceTable = oSourceTable;
            this.DestinationTable = oDestinationTable;

            this.SourceField = sourceField;
            this.DestinationField = destinationField;

            m_sConstantQuery = sConstantQuery;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="oSourceTable"></param>
        /// <param name="oDestinationTable"></param>
        /// <param name="sourceFieldName"></param>
        /// <param name="destinationFieldName"></param>
        /// <param name="sConstantQuery"></param>
        public AeroUIElementRelationShip(IAeroUIElementTable oSourceTable, IAeroUIElementTable oDestinationTable, String sourceFieldName, String destinationFieldName, string sConstantQuery = null)
        {
            this.SourceTable = oSourceTable;
            this.DestinationTable = oDestinationTable;

            // The fields are resolved by name at construction, so the tables must already contain
            // them or the relationship holds null fields.
            this.SourceField = this.SourceTable.GetField(sourceFieldName);
            this.DestinationField = this.DestinationTable.GetField(destinationFieldName);
            m_sConstantQuery = sConstantQuery;
        }

        /// <summary>
        /// Initializes the Attributes Of Destination Table
        /// </summary>
        /// <param name="oSourceData"></param>
        public virtual void Initialize(AeroElementData oSourceData, List<IAeroUIElementTable> ipTables, IWorkspace ipWorkspace)
        {
            this.SetupQuery(oSourceData);

        }
        protected void SetupQuery(AeroElementData oSourceData)
        {
            AeroFieldData sourceFeild = oSourceData.GetFieldData(this.SourceField.Name);

            if (sourceFeild != null)
            {
                // The original value is used, not the edited one. A DBNull value gives the text
                // "", which produces a query such as "NAME = ''".
                if (sourceFeild.FieldValue != null)
                {
                    if (this.DestinationField.FieldType == aeroUIElementFieldType.aeroUIEFTString)
                    {
                        // Single quotes are doubled so that values like O'Hare stay inside the SQL
                        // string literal.
                        this.SQLQuery = string.Format("{0} = '{1}'", this.DestinationField.Name, sourceFeild.FieldValue.ToString().Replace("'", "''"));
                    }
                    else
                    {
                        // Numeric values are inserted without quotes. The example value 12 gives
                        // "ID = 12".
                        this.SQLQuery = sourceFeild.FieldValue is DBNull ? string.Format("{0} IS NULL", this.DestinationField.Name) : string.Format("{0} = {1}", this.DestinationField.Name, sourceFeild.FieldValue.ToString());
                    }
                }
            }
            // The fixed condition is joined with AND when a field condition exists, and stands
            // alone otherwise.
            if (!string.IsNullOrEmpty(m_sConstantQuery))
                this.SQLQuery += (string.IsNullOrEmpty(this.SQLQuery) ? "" : " AND ") + m_sConstantQuery;
        }
    }
}
