// Stand-in for the host's CodedValueDomain coclass (geodatabase): codes (values of the domain's field
// type) with their names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("1E6C8A42-B5D3-4F97-A0E1-6C2B8D4F9A17")]
    public class CodedValueDomainClass : CodedValueDomain, IDomain, ICodedValueDomain, ICodedValueDomain2, IClone, ISchemaLock
    {
        private readonly List<KeyValuePair<object, string>> m_codes = new List<KeyValuePair<object, string>>();

        public CodedValueDomainClass()
        {
            FieldType = esriFieldType.esriFieldTypeString;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public esriFieldType FieldType { get; set; }
        public esriDomainType Type { get { return esriDomainType.esriDTCodedValue; } }
        public string Owner { get; set; }
        public int DomainID { get; set; }

        /// <summary>A value in the domain's field type (as stored in a field of that type).</summary>
        internal static object Typed(esriFieldType t, object v)
        {
            FieldClass f = FieldClass.Make("value", t, 0);
            return GdbClassDef.ToColumnValue(f, v);
        }

        private static bool SameValue(object a, object b)
        {
            if (a is string || b is string) return string.Equals(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
            try { return Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture); }
            catch (Exception) { return Equals(a, b); }
        }

        public bool MemberOf(object Value)
        {
            return m_codes.Any(c => SameValue(c.Key, Value));
        }

        public int CodeCount { get { return m_codes.Count; } }
        public string get_Name(int Index) { return m_codes[Index].Value; }
        public object get_Value(int Index) { return m_codes[Index].Key; }

        public void AddCode(object Value, string Name)
        {
            object v = Typed(FieldType, Value);
            if (v is DBNull) throw new COMException("A code value is required.", unchecked((int)0x80040366));
            if (MemberOf(v)) throw new COMException("The code already exists in domain " + this.Name + ": " + Value, unchecked((int)0x80040367));
            m_codes.Add(new KeyValuePair<object, string>(v, Name));
        }

        public void DeleteCode(object Value)
        {
            m_codes.RemoveAll(c => SameValue(c.Key, Value));
        }

        public void SortByName(bool Descending)
        {
            List<KeyValuePair<object, string>> s = m_codes.OrderBy(c => c.Value, StringComparer.CurrentCulture).ToList();
            if (Descending) s.Reverse();
            m_codes.Clear();
            m_codes.AddRange(s);
        }

        public void SortByValue(bool Descending)
        {
            List<KeyValuePair<object, string>> s = m_codes.OrderBy(c => c.Key).ToList();
            if (Descending) s.Reverse();
            m_codes.Clear();
            m_codes.AddRange(s);
        }

        /// <summary>
        /// This stub takes and releases no lock, unlike ArcObjects, where this call changes the
        /// schema lock held on the domain.
        /// </summary>
        public void ChangeSchemaLock(esriSchemaLock schemaLock)
        {
        }

        public IClone Clone()
        {
            CodedValueDomainClass c = new CodedValueDomainClass();
            c.Assign(this);
            return c;
        }

        public void Assign(IClone src)
        {
            CodedValueDomainClass d = (CodedValueDomainClass)src;
            Name = d.Name; Description = d.Description; FieldType = d.FieldType; Owner = d.Owner; DomainID = d.DomainID;
            m_codes.Clear();
            m_codes.AddRange(d.m_codes);
        }

        public bool IsEqual(IClone other)
        {
            CodedValueDomainClass d = other as CodedValueDomainClass;
            return d != null && d.Name == Name && d.FieldType == FieldType && d.m_codes.Count == m_codes.Count
                && m_codes.Zip(d.m_codes, (a, b) => SameValue(a.Key, b.Key) && a.Value == b.Value).All(x => x);
        }

        public bool IsIdentical(IClone other)
        {
            return ReferenceEquals(this, other);
        }
    }
}
