/*
 * Reads one table's rows through a geodatabase cursor and turns each row into an export feature.
 * Each feature gets the row's own values, then the records each relationship query finds for it,
 * and then passes through each export logic in order. NextFeature is called repeatedly until it
 * returns null. The cursor is opened once in the constructor and released when it runs out. Shape
 * copies of related features are stored separately and named by a running counter shared by all
 * rows of the table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// A cursor over the rows of one table to export. Each row gives a feature with its values and
    /// the records of its relationships: a relationship query names related tables, the fields to
    /// take and a where clause whose "{field}" tokens are filled from the row; its special keys
    /// copy a record value under a second key. The export logic is then applied in order; a logic
    /// that returns null leaves the row out.
    /// </summary>
    internal class AIXMExportTable
    {
        private readonly IAeroQualifiedName _qualifiedName;
        private readonly List<AIXMExportRelationshipQuery> _relationships;
        private readonly List<IAIXMExportLogic> _logic;
        private readonly List<string> _errors;
        private readonly ICursor _cursor;
        /// <summary>
        /// Counts the shapes stored over the life of this object, so each SubShapes key is unique
        /// across rows. For example, the third related shape gets the key "2".
        /// </summary>
        private int _subShapeCount;

        public AIXMExportTableDefinition TableDefinition { get; private set; }

        public AIXMExportTable(IFeatureWorkspace workspace, AIXMExportTableDefinition definition, List<AIXMExportRelationshipQuery> relationships, List<IAIXMExportLogic> logic, List<string> errors)
        {
            TableDefinition = definition;
            _relationships = relationships ?? new List<AIXMExportRelationshipQuery>();
            _logic = logic;
            _errors = errors;
            _qualifiedName = new AeroQualifiedName(workspace as IWorkspace);

            ITable table = _qualifiedName.GetTable(definition.Name);
            // When the table is missing, the error goes into the shared list and the cursor stays
            // null, so NextFeature returns null at once.
            if (table == null)
            {
                _errors.Add(string.Format("Unable to find table {0}.", definition.Name));
                return;
            }

            IQueryFilter filter = new QueryFilterClass();
            filter.WhereClause = definition.WhereClause ?? "";
            // Recycling is off, so each row returned is a separate object.
            _cursor = table.Search(filter, false);
        }

        public AIXMExportFeature NextFeature()
        {
            if (_cursor == null)
                return null;

            // A row that a logic drops is skipped, so one call may read many rows before it
            // returns.
            for (IRow row = _cursor.NextRow(); row != null; row = _cursor.NextRow())
            {
                Dictionary<string, string> data = GetValues(row, null);
                AIXMExportFeatureSupplement supplement = new AIXMExportFeatureSupplement();
                foreach (AIXMExportRelationshipQuery query in _relationships)
                {
                    AddRelatedRecords(query, data, supplement);
                }

                AIXMExportFeature feature = new AIXMExportFeature(TableDefinition.Name, data, supplement);
                foreach (IAIXMExportLogic logic in _logic)
                {
                    // Each logic receives the previous logic's result, and a null ends the chain
                    // for this row.
                    feature = logic.ProcessFeature(feature, row, supplement);
                    if (feature == null)
                        break;
                }
                if (feature != null)
                    return feature;
            }
            // This is reached only when no row is left.
            Marshal.ReleaseComObject(_cursor);
            return null;
        }

        private void AddRelatedRecords(AIXMExportRelationshipQuery query, Dictionary<string, string> data, AIXMExportFeatureSupplement supplement)
        {
            // Each "{field}" token is replaced by the row's value of that lower-cased field, with
            // single quotes doubled. For example, "id = '{code}'" with code A'B becomes "id =
            // 'A''B'". Tokens that match no field stay as written.
            string where = query.Query;
            foreach (KeyValuePair<string, string> value in data)
            {
                where = where.Replace("{" + value.Key + "}", value.Value.Replace("'", "''"));
            }

            foreach (string tableName in query.Tables)
            {
                ITable table = _qualifiedName.GetTable(tableName);
                if (table == null)
                {
                    _errors.Add(string.Format("Unable to find related table {0} of {1}.", tableName, query.MainTable));
                    continue;
                }

                IQueryFilter filter = new QueryFilterClass();
                filter.WhereClause = where;
                ICursor cursor = table.Search(filter, false);
                for (IRow related = cursor.NextRow(); related != null; related = cursor.NextRow())
                {
                    // Related values are keyed "table.field" in lower case and limited to
                    // SubFields when it lists any.
                    Dictionary<string, string> record = GetValues(related, tableName.ToLower() + ".", query.SubFields);
                    // A special key copies a present value to a second key, overwriting any value
                    // already there.
                    foreach (KeyValuePair<string, string> specialKey in query.SpecialKeys)
                    {
                        string value;
                        if (record.TryGetValue(specialKey.Key.ToLower(), out value))
                            record[specialKey.Value.ToLower()] = value;
                    }

                    IFeature relatedFeature = related as IFeature;
                    // Only related features with a non-empty shape add a sub-shape, and the record
                    // names that shape by its counter key under "shape".
                    if (relatedFeature != null && relatedFeature.Shape != null && !relatedFeature.Shape.IsEmpty)
                    {
                        string shapeKey = (_subShapeCount++).ToString(CultureInfo.InvariantCulture);
                        supplement.SubShapes[shapeKey] = relatedFeature.ShapeCopy;
                        record["shape"] = shapeKey;
                    }
                    supplement.Data.Add(record);
                }
                Marshal.ReleaseComObject(cursor);
            }
        }

        /// <summary>
        /// The row's values as text by lower-cased field name (with the prefix), for the given
        /// fields or all of them; the shape is left out.
        /// </summary>
        private static Dictionary<string, string> GetValues(IRow row, string prefix, List<string> fields = null)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            for (int i = 0; i < row.Fields.FieldCount; i++)
            {
                IField field = row.Fields.get_Field(i);
                if (field.Type == esriFieldType.esriFieldTypeGeometry)
                    continue;
                // A null or empty field list takes all fields.
                if (fields != null && fields.Count > 0 && !fields.Exists(f => f.ToLower() == field.Name.ToLower()))
                    continue;

                object value = row.get_Value(i);
                string text;
                // Nulls become empty text, dates follow the pattern yyyy-MM-ddTHH:mm:ss, and other
                // values are converted with the invariant culture.
                if (value == null || value is DBNull)
                    text = "";
                else if (value is DateTime)
                    text = ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                else
                    text = Convert.ToString(value, CultureInfo.InvariantCulture);
                values[(prefix ?? "") + field.Name.ToLower()] = text;
            }
            return values;
        }
    }
}
