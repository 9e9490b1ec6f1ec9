// Stand-in for the host's RangeDomain coclass (geodatabase): the minimum and maximum values of a field.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("9C4E7A13-2F8B-4D60-A5C9-3E1B7D5F2A84")]
    public class RangeDomainClass : RangeDomain, IDomain, IRangeDomain, IClone, ISchemaLock
    {
        private object m_min;
        private object m_max;

        public RangeDomainClass()
        {
            FieldType = esriFieldType.esriFieldTypeDouble;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public esriFieldType FieldType { get; set; }
        public esriDomainType Type { get { return esriDomainType.esriDTRange; } }
        public string Owner { get; set; }
        public int DomainID { get; set; }

        public object MinValue
        {
            get { return m_min; }
            set { m_min = value; }
        }

        public object MaxValue
        {
            get { return m_max; }
            set { m_max = value; }
        }

        public bool MemberOf(object Value)
        {
            if (Value == null || Value is DBNull) return false;
            if (m_min is DateTime || m_max is DateTime)
            {
                DateTime d = Convert.ToDateTime(Value, CultureInfo.InvariantCulture);
                return (m_min == null || d >= Convert.ToDateTime(m_min, CultureInfo.InvariantCulture)) && (m_max == null || d <= Convert.ToDateTime(m_max, CultureInfo.InvariantCulture));
            }
            double v = Convert.ToDouble(Value, CultureInfo.InvariantCulture);
            return (m_min == null || v >= Convert.ToDouble(m_min, CultureInfo.InvariantCulture)) && (m_max == null || v <= Convert.ToDouble(m_max, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// This stub takes and releases no lock because the body is empty, whereas the host's
        /// ISchemaLock implementation changes the schema lock it is given.
        /// </summary>
        public void ChangeSchemaLock(esriSchemaLock schemaLock)
        {
        }

        public IClone Clone()
        {
            RangeDomainClass c = new RangeDomainClass();
            c.Assign(this);
            return c;
        }

        public void Assign(IClone src)
        {
            RangeDomainClass d = (RangeDomainClass)src;
            Name = d.Name; Description = d.Description; FieldType = d.FieldType; Owner = d.Owner; DomainID = d.DomainID;
            m_min = d.m_min;
            m_max = d.m_max;
        }

        public bool IsEqual(IClone other)
        {
            RangeDomainClass d = other as RangeDomainClass;
            return d != null && d.Name == Name && d.FieldType == FieldType && Equals(d.m_min, m_min) && Equals(d.m_max, m_max);
        }

        public bool IsIdentical(IClone other)
        {
            return ReferenceEquals(this, other);
        }
    }
}
