/*
 * Row-by-row implementation of IAixmCursor that edits a table in place. GetRow locates an existing
 * row for changed or withdrawn features, creates a row for new or snapshot features, and performs
 * embedded deletes immediately, returning null for them. WriteRow then stores the row or deletes
 * withdrawn rows. Lookups use gfid first, then client key, then a known object id.
 */
using ESRI.ArcGIS.Geodatabase;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>Update cursor which provides an interface for performing select, insert, update, 
    /// and delete operations on tables. Implements the IAixmCursor interface.</summary>
    internal class AixmUpdateCursor : IAixmCursor
    {
        private const string _c_clientKey = "clientkey_id";
        private const string _c_gfidKey = "gfid";
        private const string _c_firstMemberFieldName = "firstmember_id";
        private const string _c_secondMemberFieldName = "secondmember_id";
        private const string _c_embeddedDeleteMarker = "embedded_delete";
        private const string _navaidSystemTableName = "navaidsystem";
        private const string _airspaceAssociationTableName = "airspaceassociation";

        private bool _containsGfid;
        private bool _containsClientKey;
        private ITable _table;
        
        public void InitCursor(ITable table, esriDatasetType datasetType, bool fileGDB)
        {
            _table = table;
            // Recorded once so lookups by client key or gfid are attempted only when the table has
            // those fields.
            _containsClientKey = (table.FindField(_c_clientKey) >= 0);
            _containsGfid = (_table.FindField(_c_gfidKey) >= 0);
        }

        public IRowBuffer GetRow(AIXMFeatureContainer feature)
        {
            // Embedded-delete markers are executed here and return no row. Navaid system and other
            // gfid-bearing tables delete by gfid. Association tables delete by first or second
            // member, including rows whose member is null. Anything else deletes by the feature
            // UID as client key.
            if ((feature.Update == UpdateType.Changed || feature.Update == UpdateType.Withdrawn) && feature.ElementName == _c_embeddedDeleteMarker)
            {
                if (feature.TableName == _navaidSystemTableName && feature.FieldData.ContainsKey(_c_gfidKey) && _containsGfid)
                {
                    string guid = feature.FieldData[_c_gfidKey];
                    _table.DeleteSearchedRows(GetGuidFilter(guid, _c_gfidKey));
                }
                else if (feature.TableName == _airspaceAssociationTableName && feature.FieldData.ContainsKey(_c_gfidKey))
                {
                    string guid = feature.FieldData[_c_gfidKey];
                    _table.DeleteSearchedRows(GetGuidFilter(guid, _c_firstMemberFieldName, true));
                    _table.DeleteSearchedRows(GetGuidFilter(guid, _c_secondMemberFieldName, true));
                }
                else if (feature.FieldData.ContainsKey(_c_gfidKey) && _containsGfid)
                {
                    _table.DeleteSearchedRows(GetGuidFilter(feature.FieldData[_c_gfidKey], _c_gfidKey));
                } 
                else
                {
                    _table.DeleteSearchedRows(GetClientKeyFilter(feature.UID));
                }
                return null;
            }
            else if (feature.Update == UpdateType.Changed || feature.Update == UpdateType.Withdrawn)
            {
                IRowBuffer rowBuffer = null;

                if (feature.FieldData.ContainsKey(_c_gfidKey) && _containsGfid)
                {
                    string guid = feature.FieldData[_c_gfidKey];
                    ICursor searchCursor = _table.Search(GetGuidFilter(guid, _c_gfidKey, false), false);
                    rowBuffer = searchCursor.NextRow();
                    Marshal.ReleaseComObject(searchCursor);
                }

                if (rowBuffer == null && feature.FieldData.ContainsKey(_c_clientKey) && _containsClientKey)
                {
                    // A non-empty OldClientKey takes priority, so a feature whose key changed
                    // still finds its stored row.
                    string clientKey = string.IsNullOrEmpty(feature.OldClientKey) ? feature.FieldData[_c_clientKey] : feature.OldClientKey;

                    ICursor searchCursor = _table.Search(GetClientKeyFilter(clientKey), false);
                    rowBuffer = searchCursor.NextRow();
                    Marshal.ReleaseComObject(searchCursor);
                }

                // The object id is the last fallback; a value of -1 or below means no existing row
                // is known.
                if (rowBuffer == null && feature.ExistingFeatureObjectid > -1)
                {
                    rowBuffer = _table.GetRow(feature.ExistingFeatureObjectid); 
                }
                return rowBuffer;
            }
            else if (feature.Update == UpdateType.New || feature.Update == UpdateType.Snapshot)
            {
                return _table.CreateRow();
            }
            return null;
        }

        public void WriteRow(IRowBuffer row, AIXMFeatureContainer feature)
        {
            if (feature.Update == UpdateType.Withdrawn)
            {
                // When an object id is known and a row was found, only that row is deleted.
                // Otherwise every row matching the client key is deleted.
                if (feature.ExistingFeatureObjectid > -1 && row != null)
                {
                    IRow toBeDeleted = _table.GetRow(feature.ExistingFeatureObjectid);
                    toBeDeleted.Delete();
                    Marshal.ReleaseComObject(toBeDeleted);
                }

                else if (feature.FieldData.ContainsKey(_c_clientKey))
                {
                    string clientKey = feature.FieldData[_c_clientKey];
                    IQueryFilter filter = GetClientKeyFilter(clientKey);
                    ICursor cur = _table.Update(filter, false);
                    IRow r = cur.NextRow();
                    while (r != null)
                    {
                        r.Delete();
                        Marshal.ReleaseComObject(r);
                        r = null;
                        r = cur.NextRow();
                    }
                    Marshal.ReleaseComObject(cur);
                    cur = null;
                }

                else
                {
                    throw new KeyNotFoundException("Could not delete feature. No client key (UID) specified.");
                }
            }
            else
            {
                (row as IRow).Store();
                // Rows are stored directly to the table, which is why Flush has nothing to do.
                Marshal.ReleaseComObject(row);
            }
        }

        public void Flush()
        {

        }

        public void Shutdown()
        {
            Marshal.ReleaseComObject(_table);
        }

        private IQueryFilter GetGuidFilter(string gfid, string field, bool orNull = false)
        {
            IQueryFilter filter = new QueryFilter();
            // Example: field firstmember_id, gfid X and orNull true give "firstmember_id = 'X' OR
            // firstmember_id IS NULL".
            filter.WhereClause = orNull ? string.Format("{0} = '{1}' OR {0} IS NULL", field, EscapeLiteral(gfid)) : string.Format("{0} = '{1}'", field, EscapeLiteral(gfid));
            return filter;
        }

        internal static IQueryFilter GetClientKeyFilter(string clientKey)
        {
            IQueryFilter filter = new QueryFilter();
            filter.WhereClause = string.Format("{0} = '{1}'", _c_clientKey, EscapeLiteral(clientKey));
            return filter;
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes for SQL string literals; for example O'Neil becomes O''Neil.
            // Null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
