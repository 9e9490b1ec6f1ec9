/*
 * Bulk-insert implementation of IAixmCursor. It opens a buffered insert cursor on a table and
 * reuses a single row buffer for every feature. When the target is a file-geodatabase feature
 * class that supports IFeatureClassLoad, load-only mode is switched on. Shutdown releases the COM
 * objects and switches load-only mode back off.
 */
using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>Insert cursor which provides an interface for performing insert operations 
    /// on tables. Implements the IAixmCursor interface.</summary>
    internal class AixmInsertCursor : IAixmCursor
    {
        private IRowBuffer _rowBuffer;
        private ICursor _cursor;
        private IFeatureClassLoad _featureClassLoad;

        public void InitCursor(ITable table, esriDatasetType datasetType, bool fileGDB)
        {
            if (datasetType == esriDatasetType.esriDTFeatureClass)
            {
                _featureClassLoad = table as IFeatureClassLoad;
                // Load-only mode is enabled only for file geodatabases, and only when the table
                // supports IFeatureClassLoad.
                if (_featureClassLoad != null && fileGDB)
                {
                    _featureClassLoad.LoadOnlyMode = true;
                }
                _rowBuffer = (table as IFeatureClass).CreateFeatureBuffer();
            }
            else
            {
                _rowBuffer = table.CreateRowBuffer();
            }
            ITableWrite twrite = table as ITableWrite;
            // Buffered inserts hold rows until Flush or Shutdown.
            _cursor = twrite.InsertRows(true);
        }

        public IRowBuffer GetRow(AIXMFeatureContainer feature)
        {
            // The same buffer is reused for every row, so each editable field is reset to DBNull
            // first so values from the previous feature are not carried over. Fields that reject
            // the write are skipped.
            object value = System.DBNull.Value;

            for (int i = 0; i < _rowBuffer.Fields.FieldCount; i++)
            {
                try
                {
                    if (_rowBuffer.Fields.get_Field(i).Editable)
                    {
                        _rowBuffer.set_Value(i, value);
                    }
                }
                catch (System.Exception) { }    // not all fields are writeable
            }
            return _rowBuffer;
        }

        public void WriteRow(IRowBuffer row, AIXMFeatureContainer feature)
        {
            _cursor.InsertRow(row);
        }

        public void Flush()
        {
            _cursor.Flush();
        }

        public void Shutdown() 
        {
            Marshal.ReleaseComObject(_cursor);
            Marshal.ReleaseComObject(_rowBuffer);

            // Must reset load only mode *after* cursor is released
            if (_featureClassLoad != null && _featureClassLoad.LoadOnlyMode)
            {
                _featureClassLoad.LoadOnlyMode = false;
                Marshal.ReleaseComObject(_featureClassLoad);
            }
        }
    }
}
