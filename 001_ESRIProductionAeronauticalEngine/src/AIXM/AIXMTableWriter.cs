/*
 * Writes parsed feature containers into one geodatabase table. The constructor opens the table,
 * picks the write cursor for the message kind and indexes the field names in lower case.
 * WriteFeature asks the cursor for a row, converts each value to its field's type, sets the shape
 * and hands the row back. Any error on the feature, whether added here or earlier, keeps its row
 * unwritten.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Writes the feature containers of one table through the write cursor of the message kind:
    /// the field values are converted to the field types, the geometry goes into the shape.
    /// </summary>
    internal class AIXMTableWriter
    {
        /// <summary>
        /// Element name of features whose delete the cursor handles itself; for these, a missing
        /// row is neither an error nor a delete.
        /// </summary>
        private const string _c_embeddedDeleteMarker = "embedded_delete";

        private readonly IAixmCursor _cursor;
        private readonly Dictionary<string, int> _fieldIndexes = new Dictionary<string, int>();

        public ITable Table { get; private set; }

        public AIXMTableWriter(IAeroQualifiedName qualifiedName, string tableName, CursorType cursorType)
        {
            Table = qualifiedName.GetTable(tableName);
            IDataset dataset = Table as IDataset;
            bool fileGDB = dataset != null && dataset.Workspace.WorkspaceFactory is FileGDBWorkspaceFactoryClass;
            esriDatasetType datasetType = Table is IFeatureClass ? esriDatasetType.esriDTFeatureClass : esriDatasetType.esriDTTable;

            switch (cursorType)
            {
                // Snapshot and AIXM 5.1 insert messages only add rows; Update, AIXM51Update and
                // any other kind fall to the update cursor.
                case CursorType.Snapshot:
                case CursorType.AIXM51Insert:
                    _cursor = new AixmInsertCursor();
                    break;
                case CursorType.BaselineAsUpdate:
                    _cursor = new AixmBaselineUpdateCursor();
                    break;
                default:
                    _cursor = new AixmUpdateCursor();
                    break;
            }
            _cursor.InitCursor(Table, datasetType, fileGDB);

            IFields fields = Table.Fields;
            for (int i = 0; i < fields.FieldCount; i++)
            {
                // Lower-cased so message field names match in any case; if two fields differ only
                // in case, the later index wins.
                _fieldIndexes[fields.get_Field(i).Name.ToLower()] = i;
            }
        }

        public void WriteFeature(AIXMFeatureContainer feature)
        {
            IRowBuffer row = _cursor.GetRow(feature);
            if (row == null)
            {
                // Embedded deletes are done by the cursor itself; a withdrawn feature is deleted
                // by its client key.
                if (feature.Update == UpdateType.Withdrawn && feature.ElementName != _c_embeddedDeleteMarker)
                {
                    _cursor.WriteRow(null, feature);
                }
                else if (feature.ElementName != _c_embeddedDeleteMarker)
                {
                    // An embedded-delete feature with no row returns silently.
                    feature.Errors.Add("Unable to find the existing row of " + feature.UID + " in " + feature.TableName);
                }
                return;
            }

            // A withdrawn feature that has a row keeps that row's values and is written back
            // unchanged.
            if (feature.Update != UpdateType.Withdrawn)
            {
                foreach (KeyValuePair<string, string> value in feature.FieldData)
                {
                    int index;
                    if (!_fieldIndexes.TryGetValue(value.Key.ToLower(), out index))
                        continue;

                    IField field = row.Fields.get_Field(index);
                    if (!field.Editable)
                        continue;

                    try
                    {
                        row.set_Value(index, ConvertValue(value.Value, field));
                    }
                    catch (Exception)
                    {
                        // The loop goes on after a failed conversion, so every bad value of the
                        // feature is reported, and the row is then not written.
                        feature.Errors.Add(string.Format("Value {0} is not valid for field {1}", value.Value, field.Name));
                    }
                }

                IFeatureBuffer featureBuffer = row as IFeatureBuffer;
                // A null geometry leaves the shape as the cursor gave it.
                if (featureBuffer != null && feature.Geometry != null)
                {
                    featureBuffer.Shape = feature.Geometry;
                }
            }

            // Errors added before this writer, such as geometry parsing failures, also block the
            // write.
            if (feature.Errors.Count == 0)
            {
                _cursor.WriteRow(row, feature);
            }
        }

        public void Flush()
        {
            _cursor.Flush();
        }

        public void Shutdown()
        {
            _cursor.Shutdown();
        }

        private static object ConvertValue(string value, IField field)
        {
            if (string.IsNullOrEmpty(value))
                return DBNull.Value;

            switch (field.Type)
            {
                case esriFieldType.esriFieldTypeSmallInteger:
                    // Integers go through double so decimal text parses: "12.0" gives 12, "3.7"
                    // rounds to 4 and "2.5" to 2 (round half to even); out-of-range values throw
                    // and become a field error.
                    return Convert.ToInt16(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                case esriFieldType.esriFieldTypeInteger:
                    return Convert.ToInt32(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                case esriFieldType.esriFieldTypeSingle:
                    return Convert.ToSingle(value, CultureInfo.InvariantCulture);
                case esriFieldType.esriFieldTypeDouble:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case esriFieldType.esriFieldTypeDate:
                    // Text the invariant culture cannot read throws and becomes a field error.
                    return DateTime.Parse(value, CultureInfo.InvariantCulture);
                case esriFieldType.esriFieldTypeString:
                    // Text longer than a positive field length is cut: "ABCDEFG" in a length-5
                    // field becomes "ABCDE".
                    return (field.Length > 0 && value.Length > field.Length) ? value.Substring(0, field.Length) : value;
                default:
                    // Other types, GUID fields included, get the raw text.
                    return value;
            }
        }
    }
}
