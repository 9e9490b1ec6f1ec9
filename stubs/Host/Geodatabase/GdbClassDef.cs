// Stand-in for the host's table and feature class storage (geodatabase): the schema of one class of a
// GdbStore (fields, OID and shape fields, geometry, subtypes, ids), shared by all versions; each version
// holds the rows in a DataTable whose columns follow the fields one to one.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbClassDef
    {
        public string Name;
        public bool IsFeatureClass;
        public int ID;
        public string AliasName;
        public string DatasetName;
        public readonly List<FieldClass> Fields = new List<FieldClass>();
        public string OIDFieldName;
        public string ShapeFieldName;
        public esriFeatureType FeatureType = esriFeatureType.esriFTSimple;
        public string CLSID;
        public string EXTCLSID;
        public string ConfigKeyword;
        public string SubtypeFieldName;
        public int DefaultSubtypeCode;
        public readonly SortedDictionary<int, GdbSubtype> Subtypes = new SortedDictionary<int, GdbSubtype>();
        public bool Versioned;
        public string VersionedViewName;
        public int NextOID = 1;
        /// <summary>Set when this class holds the rows of an attributed (or many-to-many) relationship class.</summary>
        public string RelationshipName;
        /// <summary>The representation class of a feature class (GdbRepresentationWorkspaceExtension), and its rule ID field.</summary>
        public string RepresentationName;
        public string RuleIDFieldName;

        public GdbClassDef(string name, bool isFeatureClass)
        {
            Name = name;
            IsFeatureClass = isFeatureClass;
            AliasName = name;
        }

        public int FindField(string name)
        {
            if (name == null) return -1;
            for (int i = 0; i < Fields.Count; i++)
                if (string.Equals(Fields[i].Name, name, StringComparison.OrdinalIgnoreCase)) return i;
            // A qualified name ("TABLE.FIELD", "OWNER.TABLE.FIELD") finds its field.
            string bare = GdbStore.Unqualified(name);
            if (bare != name)
            {
                for (int i = 0; i < Fields.Count; i++)
                    if (string.Equals(Fields[i].Name, bare, StringComparison.OrdinalIgnoreCase)) return i;
                // Query results name their fields "TABLE.FIELD": "OWNER.TABLE.FIELD" finds them too.
                string[] parts = name.Split('.');
                if (parts.Length > 2)
                {
                    string two = parts[parts.Length - 2] + "." + parts[parts.Length - 1];
                    for (int i = 0; i < Fields.Count; i++)
                        if (string.Equals(Fields[i].Name, two, StringComparison.OrdinalIgnoreCase)) return i;
                }
            }
            // ... and a bare "FIELD" finds the one "TABLE.FIELD" ending with it.
            int found = -1;
            for (int i = 0; i < Fields.Count; i++)
            {
                if (Fields[i].Name.EndsWith("." + bare, StringComparison.OrdinalIgnoreCase))
                {
                    if (found >= 0) return -1;
                    found = i;
                }
            }
            return found;
        }

        public int OIDIndex { get { return FindField(OIDFieldName); } }
        public int ShapeIndex { get { return FindField(ShapeFieldName); } }

        public IGeometryDef GeometryDef
        {
            get
            {
                int i = ShapeIndex;
                return i >= 0 ? Fields[i].GeometryDef : null;
            }
        }

        public esriGeometryType ShapeType
        {
            get
            {
                IGeometryDef g = GeometryDef;
                return g != null ? g.GeometryType : esriGeometryType.esriGeometryNull;
            }
        }

        public ISpatialReference SpatialReference
        {
            get
            {
                IGeometryDef g = GeometryDef;
                return g != null ? g.SpatialReference : null;
            }
        }

        public static Type ColumnType(esriFieldType t)
        {
            switch (t)
            {
                case esriFieldType.esriFieldTypeOID:
                case esriFieldType.esriFieldTypeInteger: return typeof(int);
                case esriFieldType.esriFieldTypeSmallInteger: return typeof(short);
                case esriFieldType.esriFieldTypeSingle: return typeof(float);
                case esriFieldType.esriFieldTypeDouble: return typeof(double);
                case esriFieldType.esriFieldTypeDate: return typeof(DateTime);
                case esriFieldType.esriFieldTypeString:
                case esriFieldType.esriFieldTypeGUID:
                case esriFieldType.esriFieldTypeGlobalID:
                case esriFieldType.esriFieldTypeXML: return typeof(string);
                default: return typeof(object);
            }
        }

        /// <summary>A value converted to the field's column type (as the host converts a variant); null gives DBNull.</summary>
        public static object ToColumnValue(IField f, object v)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            try
            {
                switch (f.Type)
                {
                    case esriFieldType.esriFieldTypeOID:
                    case esriFieldType.esriFieldTypeInteger:
                        if (v is string && ((string)v).Trim() == "") return DBNull.Value;
                        return Convert.ToInt32(v, CultureInfo.InvariantCulture);
                    case esriFieldType.esriFieldTypeSmallInteger:
                        if (v is string && ((string)v).Trim() == "") return DBNull.Value;
                        return Convert.ToInt16(v, CultureInfo.InvariantCulture);
                    case esriFieldType.esriFieldTypeSingle:
                        if (v is string && ((string)v).Trim() == "") return DBNull.Value;
                        return Convert.ToSingle(v, CultureInfo.InvariantCulture);
                    case esriFieldType.esriFieldTypeDouble:
                        if (v is string && ((string)v).Trim() == "") return DBNull.Value;
                        return Convert.ToDouble(v, CultureInfo.InvariantCulture);
                    case esriFieldType.esriFieldTypeDate:
                        if (v is string) return DateTime.Parse((string)v, CultureInfo.CurrentCulture);
                        return Convert.ToDateTime(v, CultureInfo.InvariantCulture);
                    case esriFieldType.esriFieldTypeString:
                    case esriFieldType.esriFieldTypeGUID:
                    case esriFieldType.esriFieldTypeGlobalID:
                    case esriFieldType.esriFieldTypeXML:
                        if (v is Guid) return ((Guid)v).ToString("B").ToUpperInvariant();
                        if (v is IUID) return Convert.ToString(((IUID)v).Value, CultureInfo.InvariantCulture);
                        return Convert.ToString(v, CultureInfo.InvariantCulture);
                    default:
                        return v;
                }
            }
            catch (Exception e)
            {
                throw new COMException("The value type is incompatible with the field type. [" + f.Name + "] " + e.Message, unchecked((int)0x80040952));
            }
        }

        public DataTable NewDataTable(bool caseSensitive)
        {
            DataTable t = new DataTable(Name);
            t.CaseSensitive = caseSensitive;
            t.Locale = CultureInfo.InvariantCulture;
            foreach (FieldClass f in Fields) t.Columns.Add(f.Name, ColumnType(f.Type));
            int oid = OIDIndex;
            if (oid >= 0) t.PrimaryKey = new[] { t.Columns[oid] };
            return t;
        }

        public XElement ToXml()
        {
            XElement e = new XElement("Class",
                new XAttribute("name", Name), new XAttribute("featureClass", IsFeatureClass), new XAttribute("id", ID),
                new XAttribute("nextOid", NextOID), new XAttribute("featureType", FeatureType.ToString()));
            Add(e, "alias", AliasName); Add(e, "dataset", DatasetName); Add(e, "oidField", OIDFieldName);
            Add(e, "shapeField", ShapeFieldName); Add(e, "clsid", CLSID); Add(e, "extclsid", EXTCLSID);
            Add(e, "representation", RepresentationName); Add(e, "ruleIDField", RuleIDFieldName);
            Add(e, "configKeyword", ConfigKeyword); Add(e, "subtypeField", SubtypeFieldName);
            Add(e, "relationship", RelationshipName); Add(e, "versionedView", VersionedViewName);
            if (SubtypeFieldName != null) e.Add(new XAttribute("defaultSubtype", DefaultSubtypeCode));
            if (Versioned) e.Add(new XAttribute("versioned", true));
            foreach (FieldClass f in Fields)
            {
                XElement fe = new XElement("Field", new XAttribute("name", f.Name), new XAttribute("type", f.Type.ToString()),
                    new XAttribute("length", f.Length), new XAttribute("precision", f.Precision), new XAttribute("scale", f.Scale),
                    new XAttribute("nullable", f.IsNullable), new XAttribute("required", f.Required), new XAttribute("editable", f.Editable));
                Add(fe, "alias", f.AliasName);
                if (f.Domain != null) Add(fe, "domain", f.Domain.Name);
                if (f.DefaultValue != null && !(f.DefaultValue is DBNull)) Add(fe, "default", Convert.ToString(f.DefaultValue, CultureInfo.InvariantCulture));
                if (f.GeometryDef != null)
                {
                    IGeometryDef g = f.GeometryDef;
                    fe.Add(new XAttribute("geometryType", g.GeometryType.ToString()), new XAttribute("hasZ", g.HasZ), new XAttribute("hasM", g.HasM));
                    Add(fe, "spatialReference", GdbGeometryText.WriteSpatialReference(g.SpatialReference));
                }
                e.Add(fe);
            }
            foreach (GdbSubtype s in Subtypes.Values)
            {
                XElement se = new XElement("Subtype", new XAttribute("code", s.Code), new XAttribute("name", s.Name ?? ""));
                foreach (string fn in s.DomainNames.Keys.Union(s.DefaultValues.Keys, StringComparer.OrdinalIgnoreCase))
                {
                    XElement fi = new XElement("FieldInfo", new XAttribute("field", fn));
                    string dn;
                    if (s.DomainNames.TryGetValue(fn, out dn) && dn != null) fi.Add(new XAttribute("domain", dn));
                    object dv;
                    if (s.DefaultValues.TryGetValue(fn, out dv) && dv != null && !(dv is DBNull))
                        fi.Add(new XAttribute("default", Convert.ToString(dv, CultureInfo.InvariantCulture)));
                    se.Add(fi);
                }
                e.Add(se);
            }
            return e;
        }

        private static void Add(XElement e, string name, string value)
        {
            if (value != null) e.Add(new XAttribute(name, value));
        }

        public static GdbClassDef FromXml(XElement e, GdbStore store)
        {
            GdbClassDef c = new GdbClassDef((string)e.Attribute("name"), (bool)e.Attribute("featureClass"));
            c.ID = (int)e.Attribute("id");
            c.NextOID = (int?)e.Attribute("nextOid") ?? 1;
            c.FeatureType = (esriFeatureType)Enum.Parse(typeof(esriFeatureType), (string)e.Attribute("featureType") ?? "esriFTSimple");
            c.AliasName = (string)e.Attribute("alias") ?? c.Name;
            c.DatasetName = (string)e.Attribute("dataset");
            c.OIDFieldName = (string)e.Attribute("oidField");
            c.ShapeFieldName = (string)e.Attribute("shapeField");
            c.CLSID = (string)e.Attribute("clsid");
            c.EXTCLSID = (string)e.Attribute("extclsid");
            c.RepresentationName = (string)e.Attribute("representation");
            c.RuleIDFieldName = (string)e.Attribute("ruleIDField");
            c.ConfigKeyword = (string)e.Attribute("configKeyword");
            c.SubtypeFieldName = (string)e.Attribute("subtypeField");
            c.RelationshipName = (string)e.Attribute("relationship");
            c.VersionedViewName = (string)e.Attribute("versionedView");
            c.DefaultSubtypeCode = (int?)e.Attribute("defaultSubtype") ?? 0;
            c.Versioned = (bool?)e.Attribute("versioned") ?? false;
            foreach (XElement fe in e.Elements("Field"))
            {
                FieldClass f = new FieldClass();
                f.Name = (string)fe.Attribute("name");
                f.Type = (esriFieldType)Enum.Parse(typeof(esriFieldType), (string)fe.Attribute("type"));
                f.Length = (int)fe.Attribute("length");
                f.Precision = (int)fe.Attribute("precision");
                f.Scale = (int)fe.Attribute("scale");
                f.IsNullable = (bool)fe.Attribute("nullable");
                f.Required = (bool)fe.Attribute("required");
                f.Editable = (bool)fe.Attribute("editable");
                f.AliasName = (string)fe.Attribute("alias") ?? f.Name;
                string dn = (string)fe.Attribute("domain");
                IDomain d;
                if (dn != null && store.Domains.TryGetValue(dn, out d)) f.Domain = d;
                string dv = (string)fe.Attribute("default");
                if (dv != null) f.DefaultValue = ToColumnValue(f, dv);
                if (fe.Attribute("geometryType") != null)
                {
                    GeometryDefClass g = new GeometryDefClass();
                    g.GeometryType = (esriGeometryType)Enum.Parse(typeof(esriGeometryType), (string)fe.Attribute("geometryType"));
                    g.HasZ = (bool)fe.Attribute("hasZ");
                    g.HasM = (bool)fe.Attribute("hasM");
                    g.SpatialReference = GdbGeometryText.ReadSpatialReference((string)fe.Attribute("spatialReference"));
                    f.GeometryDef = g;
                }
                c.Fields.Add(f);
            }
            foreach (XElement se in e.Elements("Subtype"))
            {
                GdbSubtype s = new GdbSubtype((int)se.Attribute("code"), (string)se.Attribute("name"));
                foreach (XElement fi in se.Elements("FieldInfo"))
                {
                    string fn = (string)fi.Attribute("field");
                    if (fi.Attribute("domain") != null) s.DomainNames[fn] = (string)fi.Attribute("domain");
                    if (fi.Attribute("default") != null)
                    {
                        int idx = c.FindField(fn);
                        s.DefaultValues[fn] = idx >= 0 ? ToColumnValue(c.Fields[idx], (string)fi.Attribute("default")) : (string)fi.Attribute("default");
                    }
                }
                c.Subtypes[s.Code] = s;
            }
            return c;
        }
    }
}
