// Stand-in for the host's PropertySet coclass (system library): named values, names compared without case.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("5E7A9C1B-3D2F-4A86-B0C4-8E6A2D4F1B39")]
    public class PropertySetClass : PropertySet, IPropertySet, IPropertySet2, IClone, IPersistStream
    {
        private readonly List<KeyValuePair<string, object>> m_items = new List<KeyValuePair<string, object>>();

        private int IndexOf(string name)
        {
            return m_items.FindIndex(kv => string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase));
        }

        public int Count { get { return m_items.Count; } }

        /// <summary>The value of a property; a COMException when there is none (as the host's).</summary>
        public object GetProperty(string Name)
        {
            int i = IndexOf(Name);
            if (i < 0) throw new COMException("The property was not found: " + Name, unchecked((int)0x80040208));
            return m_items[i].Value;
        }

        public void SetProperty(string Name, object Value)
        {
            int i = IndexOf(Name);
            if (i < 0) m_items.Add(new KeyValuePair<string, object>(Name, Value));
            else m_items[i] = new KeyValuePair<string, object>(m_items[i].Key, Value);
        }

        public void GetAllProperties(out object names, out object values)
        {
            // The names are strings (callers read them as object[] and as string[]).
            names = m_items.Select(kv => kv.Key).ToArray();
            values = m_items.Select(kv => kv.Value).ToArray();
        }

        public void GetProperties(object names, out object values)
        {
            IEnumerable<object> n = names is string ? new object[] { names } : ((System.Collections.IEnumerable)names).Cast<object>();
            values = n.Select(x => { int i = IndexOf(Convert.ToString(x)); return i >= 0 ? m_items[i].Value : null; }).ToArray();
        }

        public void SetProperties(object names, object values)
        {
            object[] n = names is string ? new object[] { names } : ((System.Collections.IEnumerable)names).Cast<object>().ToArray();
            object[] v = names is string ? new object[] { values } : ((System.Collections.IEnumerable)values).Cast<object>().ToArray();
            for (int i = 0; i < n.Length; i++) SetProperty(Convert.ToString(n[i]), v[i]);
        }

        public void RemoveProperty(string Name)
        {
            int i = IndexOf(Name);
            if (i >= 0) m_items.RemoveAt(i);
        }

        public bool IsEqual(IPropertySet PropertySet)
        {
            if (PropertySet == null || PropertySet.Count != Count) return false;
            foreach (KeyValuePair<string, object> kv in m_items)
            {
                object other;
                try { other = PropertySet.GetProperty(kv.Key); } catch (COMException) { return false; }
                if (!Equals(Convert.ToString(other), Convert.ToString(kv.Value))) return false;
            }
            return true;
        }

        public IClone Clone()
        {
            PropertySetClass c = new PropertySetClass();
            c.m_items.AddRange(m_items);
            return c;
        }

        public void Assign(IClone src)
        {
            PropertySetClass p = (PropertySetClass)src;
            m_items.Clear();
            m_items.AddRange(p.m_items);
        }

        public bool IsEqual(IClone other)
        {
            return IsEqual(other as IPropertySet);
        }

        public bool IsIdentical(IClone other)
        {
            return ReferenceEquals(this, other);
        }

        // ---- IPersistStream: the names and their simple values (text, numbers, booleans, dates) ----
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void IsDirty() { }
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }

        public void Save(IStream pstm, int fClearDirty)
        {
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(((MemoryBlobStreamClass)pstm).Stream);
            writer.Write(m_items.Count);
            foreach (KeyValuePair<string, object> item in m_items)
            {
                writer.Write(item.Key);
                writer.Write(item.Value == null ? "" : item.Value.GetType().FullName);
                writer.Write(item.Value == null ? "" : Convert.ToString(item.Value, System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.Flush();
        }

        public void Load(IStream pstm)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(((MemoryBlobStreamClass)pstm).Stream);
            m_items.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                string typeName = reader.ReadString();
                string text = reader.ReadString();
                object value = typeName.Length == 0 ? null
                    : typeName == typeof(DBNull).FullName ? DBNull.Value
                    : Convert.ChangeType(text, Type.GetType(typeName), System.Globalization.CultureInfo.InvariantCulture);
                m_items.Add(new KeyValuePair<string, object>(name, value));
            }
        }
    }
}
