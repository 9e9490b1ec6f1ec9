/*
 * Writes AIXM feature containers into one table, through a buffered insert cursor for new rows and
 * direct row updates for existing ones. InitCursor must run first. After that, GetRow supplies a
 * row, WriteRow stores or inserts it, Flush pushes buffered inserts, and Shutdown releases the COM
 * objects. A container named as the embedded delete marker deletes earlier rows for its client key
 * and yields no row.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.AIXM;
namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    internal class AixmBaselineUpdateCursor : IAixmCursor
    {
        private const string _c_embeddedDeleteMarker = "embedded_delete";

        private ITable _table = null;
        private ICursor _insertCursor = null;
        private IRowBuffer _rowBuffer = null;

        #region IAixmCursor Members

        public void InitCursor(ITable table, esriDatasetType datasetType, bool fileGDB)
        {
            _table = table;
            //Use a feature buffer from a feature class, so Geometry can be set
            if (datasetType == esriDatasetType.esriDTFeatureClass)
            {
                _rowBuffer = (table as IFeatureClass).CreateFeatureBuffer();
            }
            else
            {
                _rowBuffer = table.CreateRowBuffer();
            }
            ITableWrite tableWrite = table as ITableWrite;
            // The insert cursor is buffered, so inserted rows reach the table on Flush.
            _insertCursor = tableWrite.InsertRows(true);
        }

        public IRowBuffer GetRow(AIXMFeatureContainer feature)
        {
            // A delete marker removes the rows written under its client key before they are
            // written again, and returns no buffer.
            if (feature.ElementName == _c_embeddedDeleteMarker)
            {
                _table.DeleteSearchedRows(AixmUpdateCursor.GetClientKeyFilter(feature.UID));
                return null;
            }
            if (feature.ExistingFeatureObjectid > 0)
            {
                //return table row for update
                return _table.GetRow(feature.ExistingFeatureObjectid);
            }
            else
            {
                // The same buffer is reused for every new feature, so each editable field is reset
                // to DBNull to keep the previous feature's values out. A field that rejects the
                // value keeps its old one.
                object val = DBNull.Value;
                for (int i = 0; i < _rowBuffer.Fields.FieldCount; i++)
                {
                    try
                    {
                        if (_rowBuffer.Fields.get_Field(i).Editable)
                            _rowBuffer.set_Value(i, val);
                    }
                    catch (Exception)
                    {
                    }
                }
                return _rowBuffer;
            }
        }

        public void WriteRow(IRowBuffer row, AIXMFeatureContainer feature)
        {
            //If there is an existing row store the updates
            if (feature.ExistingFeatureObjectid > 0)
            {
                IRow updateRow = row as IRow;
                updateRow.Store();
                Marshal.ReleaseComObject(row);
            }
            else
            {
                _insertCursor.InsertRow(row);
            }
        }

        public void Flush()
        {
            _insertCursor.Flush();
        }

        public void Shutdown()
        {
            // Nothing is flushed here, so Flush must come before Shutdown for any pending inserts.
            Marshal.ReleaseComObject(_insertCursor);
            Marshal.ReleaseComObject(_rowBuffer);
            Marshal.ReleaseComObject(_table);
        }

        #endregion
    }
}
