// Stand-in for the host's QueryFilter coclass (geodatabase): a where clause, sub fields and a postfix clause.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("3A7E9C51-0B4D-4F28-86E3-5C9A1D7F3B40")]
    public class QueryFilterClass : QueryFilter, IQueryFilter, IQueryFilter2, IQueryFilterDefinition, IClone, IQueryFilterDefinition3
    {
        private readonly Dictionary<string, ISpatialReference> m_outputSR = new Dictionary<string, ISpatialReference>(StringComparer.OrdinalIgnoreCase);

        public QueryFilterClass()
        {
            SubFields = "*";
            WhereClause = "";
        }

        public string WhereClause { get; set; }
        public string SubFields { get; set; }
        public string PostfixClause { get; set; }
        /// <summary>IQueryFilterDefinition3: kept; the store's searches give every row (callers remove repeats).</summary>
        public string PrefixClause { get; set; }

        public ISpatialReference get_OutputSpatialReference(string FieldName)
        {
            ISpatialReference sr;
            return m_outputSR.TryGetValue(FieldName ?? "", out sr) ? sr : null;
        }

        public void set_OutputSpatialReference(string FieldName, ISpatialReference sr)
        {
            m_outputSR[FieldName ?? ""] = sr;
        }

        /// <summary>Adds a field to the sub fields ("*" stays all fields).</summary>
        public void AddField(string SubField)
        {
            if (string.IsNullOrEmpty(SubFields) || SubFields == "*") { SubFields = SubField; return; }
            foreach (string f in SubFields.Split(','))
                if (string.Equals(f.Trim(), SubField, StringComparison.OrdinalIgnoreCase)) return;
            SubFields += "," + SubField;
        }

        public virtual IClone Clone()
        {
            QueryFilterClass c = new QueryFilterClass();
            c.Assign(this);
            return c;
        }

        public virtual void Assign(IClone src)
        {
            IQueryFilter q = (IQueryFilter)src;
            WhereClause = q.WhereClause;
            SubFields = q.SubFields;
            IQueryFilterDefinition d = src as IQueryFilterDefinition;
            if (d != null) PostfixClause = d.PostfixClause;
        }

        public bool IsEqual(IClone other)
        {
            IQueryFilter q = other as IQueryFilter;
            return q != null && q.WhereClause == WhereClause && q.SubFields == SubFields;
        }

        public bool IsIdentical(IClone other)
        {
            return ReferenceEquals(this, other);
        }
    }
}
