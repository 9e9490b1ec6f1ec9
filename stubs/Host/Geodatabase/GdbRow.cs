// Stand-in for the host's row, object and row buffer objects (geodatabase): the values of one row of a
// GdbTable, read when fetched and written back by Store(); a buffer (CreateRowBuffer) has no stored row. Storing and
// deleting tell the class extension (GdbTable.ObjectEvent).
using System;
using System.Data;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbRow : IRow, IObject, IRowBuffer, IRowSubtypes, IRowEdit, IRowChanges
    {
        public GdbTable Owner { get; private set; }
        internal object[] Values;
        private bool[] m_changed;
        private readonly int m_oid = -1;
        private DataRow m_row;
        private bool m_deleted;
        /// <summary>Made by CreateRow and not stored yet: its first Store creates the object.</summary>
        internal bool Created;

        /// <summary>A fetched row.</summary>
        public GdbRow(GdbTable owner, DataRow dr)
        {
            Owner = owner;
            m_row = dr;
            Values = dr.ItemArray;
            m_changed = new bool[Values.Length];
            m_oid = OIDOf(owner, dr);
        }

        /// <summary>A row buffer.</summary>
        public GdbRow(GdbTable owner, object[] values)
        {
            Owner = owner;
            Values = values;
            m_changed = new bool[Values.Length];
        }

        /// <summary>The row fetched again (see GdbTable.FetchRow): false when it was deleted; the stored values
        /// are taken unless values were set and not stored.</summary>
        internal bool Refetch(DataRow dr)
        {
            if (m_deleted || m_row == null) return false;
            m_row = dr;
            if (Array.IndexOf(m_changed, true) < 0)
            {
                Values = dr.ItemArray;
                m_changed = new bool[Values.Length];
            }
            return true;
        }

        public static int OIDOf(GdbTable table, DataRow dr)
        {
            int i = table.Def.OIDIndex;
            return i >= 0 && !(dr[i] is DBNull) ? (int)dr[i] : -1;
        }

        public bool IsBuffer { get { return m_row == null; } }
        internal bool Changed(int i) { return m_changed[i]; }

        private void Widen()
        {
            // A field added after the row was fetched.
            int n = Owner.Def.Fields.Count;
            if (Values.Length >= n) return;
            object[] v = new object[n];
            bool[] c = new bool[n];
            Array.Copy(Values, v, Values.Length);
            Array.Copy(m_changed, c, m_changed.Length);
            for (int i = Values.Length; i < n; i++) v[i] = DBNull.Value;
            Values = v;
            m_changed = c;
        }

        private void CheckIndex(int Index)
        {
            Widen();
            if (Index < 0 || Index >= Values.Length)
                throw new COMException("The field index is out of range: " + Index, unchecked((int)0x80040653));
        }

        public object get_Value(int Index)
        {
            CheckIndex(Index);
            // A blob stream is handed out as a new stream of its bytes, read from the start, as the host does.
            ESRI.ArcGIS.esriSystem.MemoryBlobStreamClass blob = Values[Index] as ESRI.ArcGIS.esriSystem.MemoryBlobStreamClass;
            if (blob != null)
            {
                ESRI.ArcGIS.esriSystem.MemoryBlobStreamClass copy = new ESRI.ArcGIS.esriSystem.MemoryBlobStreamClass();
                copy.ImportFromVariant(blob.Stream.ToArray());
                return copy;
            }
            return Values[Index] ?? DBNull.Value;
        }

        public void set_Value(int Index, object Value)
        {
            CheckIndex(Index);
            FieldClass f = Owner.Def.Fields[Index];
            if (f.Type == esriFieldType.esriFieldTypeOID) return;
            Values[Index] = GdbClassDef.ToColumnValue(f, Value);
            m_changed[Index] = true;
        }

        /// <summary>IRowChanges: a value set since the row was fetched or stored that differs from the stored one
        /// (any value set on a row not stored yet).</summary>
        public bool get_ValueChanged(int Index)
        {
            CheckIndex(Index);
            if (!m_changed[Index]) return false;
            DataRow dr = StoredRow();
            if (dr == null || Index >= dr.ItemArray.Length) return true;
            return !Equals(dr[Index], Values[Index] ?? DBNull.Value);
        }

        public IFields Fields { get { return Owner.Fields; } }
        public bool HasOID { get { return Owner.HasOID; } }
        public int OID { get { return m_oid; } }
        public ITable Table { get { return Owner; } }
        public IObjectClass Class { get { return Owner; } }

        /// <summary>The stored row now (found again by OID: an undo may have replaced it).</summary>
        internal DataRow StoredRow()
        {
            if (m_row == null) return null;
            if (m_oid >= 0) return Owner.FindDataRow(m_oid);
            return m_row.RowState == DataRowState.Detached || m_row.RowState == DataRowState.Deleted ? null : m_row;
        }

        public void Store()
        {
            if (m_row == null)
            {
                throw new COMException("A row buffer cannot be stored; insert it with a cursor.", unchecked((int)0x80040951));
            }
            DataRow dr = StoredRow();
            if (dr == null || m_deleted) throw new COMException("The row was deleted.", unchecked((int)0x80040950));
            Widen();
            Owner.UpdateDataRow(dr, (object[])Values.Clone());
            m_row = dr;
            Array.Clear(m_changed, 0, m_changed.Length);
            bool created = Created;
            Created = false;
            Owner.ObjectEvent(this, created, false);
        }

        public void Delete()
        {
            DataRow dr = StoredRow();
            if (dr == null) throw new COMException("The row was deleted.", unchecked((int)0x80040950));
            Owner.ObjectEvent(this, false, true);
            Owner.DeleteDataRow(dr);
            m_deleted = true;
        }

        /// <summary>Deletes the rows of a set.</summary>
        public void DeleteSet(ESRI.ArcGIS.esriSystem.ISet Set)
        {
            Set.Reset();
            for (object o = Set.Next(); o != null; o = Set.Next()) ((IRow)o).Delete();
        }

        public int SubtypeCode
        {
            get
            {
                int i = Owner.SubtypeFieldIndex;
                return i >= 0 && !(get_Value(i) is DBNull) ? Convert.ToInt32(get_Value(i)) : Owner.Def.DefaultSubtypeCode;
            }
            set
            {
                int i = Owner.SubtypeFieldIndex;
                if (i < 0) throw new COMException("The class has no subtypes.", unchecked((int)0x80040511));
                set_Value(i, value);
            }
        }

        /// <summary>Sets every field with a default value (of the row's subtype) to that value.</summary>
        public void InitDefaultValues()
        {
            int code = SubtypeCode;
            for (int i = 0; i < Owner.Def.Fields.Count; i++)
            {
                FieldClass f = Owner.Def.Fields[i];
                if (f.Type == esriFieldType.esriFieldTypeOID || f.Type == esriFieldType.esriFieldTypeGeometry) continue;
                object dv = Owner.HasSubtype ? Owner.get_DefaultValue(code, f.Name) : f.DefaultValue;
                if (dv != null && !(dv is DBNull)) set_Value(i, dv);
            }
        }
    }
}
