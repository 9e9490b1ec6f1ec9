// Stand-in for the host's cursors (geodatabase): search, update and insert cursors (ICursor and
// IFeatureCursor) over the rows a GdbTable query selected when the cursor was opened.
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbCursor : ICursor, IFeatureCursor
    {
        public enum Mode { Search, Update, Insert }

        private readonly GdbTable m_table;
        private readonly List<DataRow> m_rows;
        private readonly Mode m_mode;
        private int m_next;
        private GdbRow m_current;

        public GdbCursor(GdbTable table, List<DataRow> rows, Mode mode)
        {
            m_table = table;
            m_rows = rows;
            m_mode = mode;
        }

        public IFields Fields { get { return m_table.Fields; } }

        public int FindField(string Name)
        {
            return m_table.FindField(Name);
        }

        public IRow NextRow()
        {
            while (m_next < m_rows.Count)
            {
                DataRow dr = m_rows[m_next++];
                if (dr.RowState == DataRowState.Detached || dr.RowState == DataRowState.Deleted) continue;
                m_current = m_table.FetchRow(dr);
                return m_current;
            }
            m_current = null;
            return null;
        }

        public IFeature NextFeature()
        {
            return (IFeature)NextRow();
        }

        public object InsertRow(IRowBuffer buffer)
        {
            if (m_mode != Mode.Insert) throw new COMException("Not an insert cursor.", unchecked((int)0x80040955));
            GdbRow b = buffer as GdbRow;
            object[] vals = m_table.DefaultValues();
            if (b != null)
            {
                for (int i = 0; i < vals.Length && i < b.Values.Length; i++) vals[i] = b.Values[i];
            }
            else if (buffer != null)
            {
                for (int i = 0; i < vals.Length; i++) vals[i] = GdbClassDef.ToColumnValue(m_table.Def.Fields[i], buffer.get_Value(i));
            }
            // The row is written to the table at once, even when the cursor was opened with
            // buffering; in ArcObjects a buffered insert cursor may hold rows until Flush.
            DataRow dr = m_table.InsertDataRow(vals);
            return GdbRow.OIDOf(m_table, dr);
        }

        public object InsertFeature(IFeatureBuffer buffer)
        {
            return InsertRow(buffer);
        }

        public void UpdateRow(IRow Row)
        {
            if (m_mode != Mode.Update) throw new COMException("Not an update cursor.", unchecked((int)0x80040955));
            Row.Store();
        }

        public void UpdateFeature(IFeature Feature)
        {
            UpdateRow(Feature);
        }

        public void DeleteRow()
        {
            if (m_mode != Mode.Update) throw new COMException("Not an update cursor.", unchecked((int)0x80040955));
            if (m_current == null) throw new COMException("The cursor has no current row.", unchecked((int)0x80040956));
            m_current.Delete();
        }

        public void DeleteFeature()
        {
            DeleteRow();
        }

        /// <summary>Writes buffered inserts: here it saves the store file when no edit session is running.</summary>
        public void Flush()
        {
            if (!m_table.Workspace.Version.Editing && m_table.Store.Dirty) m_table.Store.Save();
        }
    }
}
