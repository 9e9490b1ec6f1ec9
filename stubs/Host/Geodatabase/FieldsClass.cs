// Stand-in for the host's Fields coclass (geodatabase): an ordered field collection.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("2D8B6F1C-9E3A-4C75-B0D2-8A4E6C1F5B39")]
    public class FieldsClass : Fields, IFields, IFieldsEdit, IClone
    {
        private readonly List<IField> m_fields = new List<IField>();

        public FieldsClass()
        {
        }

        /// <summary>The fields of a class (the same field objects, in a list of its own).</summary>
        public FieldsClass(IEnumerable<FieldClass> fields)
        {
            m_fields.AddRange(fields);
        }

        public int FieldCount { get { return m_fields.Count; } }

        public int FieldCount_2
        {
            set
            {
                while (m_fields.Count > value) m_fields.RemoveAt(m_fields.Count - 1);
                while (m_fields.Count < value) m_fields.Add(null);
            }
        }

        public IField get_Field(int Index)
        {
            if (Index < 0 || Index >= m_fields.Count) throw new COMException("The field index is out of range: " + Index, unchecked((int)0x80040653));
            return m_fields[Index];
        }

        public void set_Field_2(int Index, IField Field)
        {
            m_fields[Index] = Field;
        }

        public int FindField(string Name)
        {
            if (Name == null) return -1;
            for (int i = 0; i < m_fields.Count; i++)
                if (m_fields[i] != null && string.Equals(m_fields[i].Name, Name, StringComparison.OrdinalIgnoreCase)) return i;
            string bare = GdbStore.Unqualified(Name);
            if (bare != Name) return FindField(bare);
            return -1;
        }

        public int FindFieldByAliasName(string Name)
        {
            for (int i = 0; i < m_fields.Count; i++)
                if (m_fields[i] != null && string.Equals(m_fields[i].AliasName, Name, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        public void AddField(IField Field)
        {
            m_fields.Add(Field);
        }

        public void DeleteField(IField Field)
        {
            int i = m_fields.IndexOf(Field);
            if (i < 0) i = FindField(Field.Name);
            if (i >= 0) m_fields.RemoveAt(i);
        }

        public void DeleteAllFields()
        {
            m_fields.Clear();
        }

        public IClone Clone()
        {
            FieldsClass c = new FieldsClass();
            foreach (IField f in m_fields) c.m_fields.Add(FieldClass.CopyOf(f));
            return c;
        }

        public void Assign(IClone src)
        {
            IFields f = (IFields)src;
            m_fields.Clear();
            for (int i = 0; i < f.FieldCount; i++) m_fields.Add(FieldClass.CopyOf(f.get_Field(i)));
        }

        public bool IsEqual(IClone other)
        {
            IFields f = other as IFields;
            if (f == null || f.FieldCount != FieldCount) return false;
            for (int i = 0; i < FieldCount; i++)
                if (!string.Equals(f.get_Field(i).Name, m_fields[i].Name, StringComparison.OrdinalIgnoreCase) || f.get_Field(i).Type != m_fields[i].Type) return false;
            return true;
        }

        public bool IsIdentical(IClone other)
        {
            return ReferenceEquals(this, other);
        }
    }
}
