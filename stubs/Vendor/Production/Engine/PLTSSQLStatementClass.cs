// Stand-in for the vendor framework's PLTSSQLStatement coclass: the tables and where clause of a query, persisted
// to a stream (as product library rows store them).
using System;
using System.Collections.Generic;
using System.IO;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Engine
{
    public class PLTSSQLStatementClass : IPLTSSQLStatement, IPersistStream, IClone
    {
        private readonly List<string> m_tables = new List<string>();

        public string WhereClause { get; set; }
        public int TableCount { get { return m_tables.Count; } }
        public string get_Table(int Index) { return m_tables[Index]; }
        public void AddTable(string TableName) { m_tables.Add(TableName); }

        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void IsDirty() { }
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }

        /// <summary>
        /// Load and Save both cast the stream to MemoryBlobStreamClass, so any other IStream throws
        /// InvalidCastException here, whereas the COM IPersistStream contract lets Load and Save
        /// work on any stream.
        /// </summary>
        public void Load(IStream pstm)
        {
            BinaryReader reader = new BinaryReader(((MemoryBlobStreamClass)pstm).Stream);
            m_tables.Clear();
            int iCount = reader.ReadInt32();
            for (int i = 0; i < iCount; i++)
                m_tables.Add(reader.ReadString());
            WhereClause = reader.ReadString();
        }

        public void Save(IStream pstm, int fClearDirty)
        {
            BinaryWriter writer = new BinaryWriter(((MemoryBlobStreamClass)pstm).Stream);
            writer.Write(m_tables.Count);
            foreach (string sTable in m_tables)
                writer.Write(sTable);
            writer.Write(WhereClause ?? "");
            writer.Flush();
        }

        public IClone Clone()
        {
            PLTSSQLStatementClass clone = new PLTSSQLStatementClass();
            clone.Assign(this);
            return clone;
        }

        public void Assign(IClone src)
        {
            PLTSSQLStatementClass other = (PLTSSQLStatementClass)src;
            m_tables.Clear();
            m_tables.AddRange(other.m_tables);
            WhereClause = other.WhereClause;
        }

        public bool IsEqual(IClone other)
        {
            PLTSSQLStatementClass statement = other as PLTSSQLStatementClass;
            return statement != null && statement.WhereClause == WhereClause && string.Join(",", statement.m_tables) == string.Join(",", m_tables);
        }

        public bool IsIdentical(IClone other) { return ReferenceEquals(this, other); }
    }
}
