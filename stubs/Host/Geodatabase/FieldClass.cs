// Stand-in for the host's Field coclass (geodatabase): a field definition.
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("4A3C1E5B-7D9F-4B21-8C64-2E8A1F0D3B57")]
    public class FieldClass : Field, IField, IFieldEdit, IFieldEdit2, IClone
    {
        private string m_alias;

        public FieldClass()
        {
            IsNullable = true;
            Editable = true;
        }

        public string Name { get; set; }

        public string AliasName
        {
            get { return m_alias ?? Name; }
            set { m_alias = value; }
        }

        public esriFieldType Type { get; set; }
        public int Length { get; set; }
        public int Precision { get; set; }
        public int Scale { get; set; }
        public bool IsNullable { get; set; }
        public bool Required { get; set; }
        public bool Editable { get; set; }
        public bool DomainFixed { get; set; }
        public IDomain Domain { get; set; }
        public object DefaultValue { get; set; }
        public IGeometryDef GeometryDef { get; set; }

        public string Name_2 { set { Name = value; } }
        public string AliasName_2 { set { AliasName = value; } }
        public esriFieldType Type_2 { set { Type = value; } }
        public int Length_2 { set { Length = value; } }
        public int Precision_2 { set { Precision = value; } }
        public int Scale_2 { set { Scale = value; } }
        public bool IsNullable_2 { set { IsNullable = value; } }
        public bool Required_2 { set { Required = value; } }
        public bool Editable_2 { set { Editable = value; } }
        public bool DomainFixed_2 { set { DomainFixed = value; } }
        public IDomain Domain_2 { set { Domain = value; } }
        public object DefaultValue_2 { set { DefaultValue = value; } }
        public IGeometryDef GeometryDef_2 { set { GeometryDef = value; } }

        public int VarType
        {
            get
            {
                switch (Type)
                {
                    case esriFieldType.esriFieldTypeSmallInteger: return 2;
                    case esriFieldType.esriFieldTypeOID:
                    case esriFieldType.esriFieldTypeInteger: return 3;
                    case esriFieldType.esriFieldTypeSingle: return 4;
                    case esriFieldType.esriFieldTypeDouble: return 5;
                    case esriFieldType.esriFieldTypeDate: return 7;
                    case esriFieldType.esriFieldTypeString:
                    case esriFieldType.esriFieldTypeGUID:
                    case esriFieldType.esriFieldTypeGlobalID:
                    case esriFieldType.esriFieldTypeXML: return 8;
                    default: return 13;
                }
            }
        }

        /// <summary>True when the value fits the field: its type, nullability, length and domain.</summary>
        public bool CheckValue(object Value)
        {
            if (Value == null || Value is DBNull) return IsNullable;
            try
            {
                object v = GdbClassDef.ToColumnValue(this, Value);
                if (v is string && Length > 0 && ((string)v).Length > Length) return false;
                return Domain == null || Domain.MemberOf(v);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Whether a domain of one field type can be given to a field of another.</summary>
        public static bool DomainFits(esriFieldType field, esriFieldType domain)
        {
            if (field == domain) return true;
            bool num(esriFieldType t) => t == esriFieldType.esriFieldTypeSmallInteger || t == esriFieldType.esriFieldTypeInteger || t == esriFieldType.esriFieldTypeSingle || t == esriFieldType.esriFieldTypeDouble;
            return num(field) && num(domain);
        }

        public static FieldClass Make(string name, esriFieldType type, int length)
        {
            FieldClass f = new FieldClass();
            f.Name = name;
            f.Type = type;
            f.Length = length;
            if (type == esriFieldType.esriFieldTypeOID)
            {
                f.IsNullable = false;
                f.Required = true;
                f.Editable = false;
            }
            return f;
        }

        public static FieldClass CopyOf(IField f)
        {
            FieldClass c = new FieldClass();
            c.Name = f.Name;
            c.m_alias = f.AliasName;
            c.Type = f.Type;
            c.Length = f.Length;
            c.Precision = f.Precision;
            c.Scale = f.Scale;
            c.IsNullable = f.IsNullable;
            c.Required = f.Required;
            c.Editable = f.Editable;
            c.DomainFixed = f.DomainFixed;
            c.Domain = f.Domain;
            c.DefaultValue = f.DefaultValue;
            c.GeometryDef = f.GeometryDef is IClone ? (IGeometryDef)((IClone)f.GeometryDef).Clone() : f.GeometryDef;
            if (c.Type == esriFieldType.esriFieldTypeOID)
            {
                c.IsNullable = false;
                c.Required = true;
                c.Editable = false;
            }
            if (c.Type == esriFieldType.esriFieldTypeString && c.Length <= 0) c.Length = 255;
            return c;
        }

        public IClone Clone()
        {
            return CopyOf(this);
        }

        public void Assign(IClone src)
        {
            FieldClass c = CopyOf((IField)src);
            Name = c.Name; m_alias = c.m_alias; Type = c.Type; Length = c.Length; Precision = c.Precision; Scale = c.Scale;
            IsNullable = c.IsNullable; Required = c.Required; Editable = c.Editable; DomainFixed = c.DomainFixed;
            Domain = c.Domain; DefaultValue = c.DefaultValue; GeometryDef = c.GeometryDef;
        }

        public bool IsEqual(IClone other)
        {
            IField f = other as IField;
            return f != null && string.Equals(f.Name, Name, StringComparison.OrdinalIgnoreCase) && f.Type == Type && f.Length == Length;
        }

        public bool IsIdentical(IClone other)
        {
            return ReferenceEquals(this, other);
        }
    }
}
