// Stand-in for the host's query definitions (geodatabase): "SELECT SubFields FROM Tables WHERE ..." over
// one or more tables of a GdbStore. Tables are joined on the column equalities of the where clause
// (hash join), then the whole where clause filters the joined rows; result fields are "TABLE.FIELD"; sub fields
// "DISTINCT(..)" give each combination of values once.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbQueryDef : IQueryDef, IQueryDef2
    {
        private readonly GdbWorkspace m_workspace;

        public GdbQueryDef(GdbWorkspace workspace)
        {
            m_workspace = workspace;
            SubFields = "*";
        }

        public string Tables { get; set; }
        public string SubFields { get; set; }
        public string WhereClause { get; set; }

        /// <summary>Evaluates the query; a recycling cursor is not needed by the stand-in, so both kinds return fresh rows.</summary>
        public ICursor Evaluate2(bool Recycling) { return Evaluate(); }

        public ICursor Evaluate()
        {
            List<GdbTable> tables = (Tables ?? "").Split(',').Select(t => t.Trim()).Where(t => t.Length > 0)
                .Select(t => (GdbTable)m_workspace.OpenTable(t)).ToList();
            if (tables.Count == 0) throw new COMException("The query names no table.", unchecked((int)0x80040358));

            // The joined table: every field of every table, named TABLE.FIELD.
            GdbClassDef joined = new GdbClassDef("QueryDef", false);
            List<int> offsets = new List<int>();
            foreach (GdbTable t in tables)
            {
                offsets.Add(joined.Fields.Count);
                foreach (FieldClass f in t.Def.Fields)
                {
                    FieldClass c = FieldClass.CopyOf(f);
                    c.Name = t.Def.Name + "." + f.Name;
                    if (c.Type == esriFieldType.esriFieldTypeOID) c.Type = esriFieldType.esriFieldTypeInteger;
                    joined.Fields.Add(c);
                }
            }
            DataTable data = joined.NewDataTable(m_workspace.Store.CaseSensitive);
            GdbTable joinedTable = new GdbTable(m_workspace, joined, data);

            List<object[]> tuples = tables[0].Data.Rows.Cast<DataRow>().Select(r => Widen(r.ItemArray, joined.Fields.Count, 0)).ToList();
            for (int ti = 1; ti < tables.Count; ti++)
            {
                GdbTable t = tables[ti];
                int off = offsets[ti];
                // An equality "X.a = Y.b" between a joined column and a column of this table.
                int left = -1, right = -1;
                foreach (Match m in Regex.Matches(WhereClause ?? "", @"([\w.""\[\]]+)\s*=\s*([\w.""\[\]]+)"))
                {
                    int a = joined.FindField(m.Groups[1].Value.Replace("\"", "").Trim('[', ']'));
                    int b = joined.FindField(m.Groups[2].Value.Replace("\"", "").Trim('[', ']'));
                    if (a < 0 || b < 0) continue;
                    if (a >= off && a < off + t.Def.Fields.Count && b < off) { left = b; right = a - off; break; }
                    if (b >= off && b < off + t.Def.Fields.Count && a < off) { left = a; right = b - off; break; }
                }
                List<object[]> next = new List<object[]>();
                if (left >= 0)
                {
                    ILookup<string, DataRow> index = t.Data.Rows.Cast<DataRow>().Where(r => !(r[right] is DBNull)).ToLookup(r => Key(r[right]));
                    foreach (object[] tuple in tuples.Where(x => !(x[left] is DBNull)))
                        foreach (DataRow r in index[Key(tuple[left])])
                            next.Add(Join(tuple, r.ItemArray, off));
                }
                else
                {
                    foreach (object[] tuple in tuples)
                        foreach (DataRow r in t.Data.Rows)
                            next.Add(Join(tuple, r.ItemArray, off));
                }
                tuples = next;
            }
            data.BeginLoadData();
            foreach (object[] tuple in tuples) data.Rows.Add(tuple);
            data.EndLoadData();

            List<DataRow> rows = GdbWhere.Select(joinedTable, WhereClause, null);

            // The result: the sub fields asked for, in their order.
            if (string.IsNullOrWhiteSpace(SubFields) || SubFields.Trim() == "*") return new GdbCursor(joinedTable, rows, GdbCursor.Mode.Search);
            List<int> pick = new List<int>();
            GdbClassDef result = new GdbClassDef("QueryDef", false);
            // "DISTINCT(a, b)" or "DISTINCT a, b": each combination of values once.
            string subFields = SubFields.Trim();
            Match distinct = Regex.Match(subFields, @"^DISTINCT\s*(\((?<f>.*)\)|\s(?<f>.*))$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (distinct.Success) subFields = distinct.Groups["f"].Value;
            foreach (string sf in subFields.Split(','))
            {
                int i = joined.FindField(sf.Trim().Replace("\"", ""));
                if (i < 0) throw new COMException("Field not found in query: " + sf.Trim(), unchecked((int)0x80040653));
                pick.Add(i);
                result.Fields.Add(joined.Fields[i]);
            }
            DataTable rdata = result.NewDataTable(m_workspace.Store.CaseSensitive);
            HashSet<string> seen = new HashSet<string>();
            foreach (DataRow r in rows)
            {
                object[] values = pick.Select(i => r[i]).ToArray();
                if (distinct.Success && !seen.Add(string.Join("\u0001", values.Select(Key)))) continue;
                rdata.Rows.Add(values);
            }
            GdbTable resultTable = new GdbTable(m_workspace, result, rdata);
            return new GdbCursor(resultTable, rdata.Rows.Cast<DataRow>().ToList(), GdbCursor.Mode.Search);
        }

        private static object[] Widen(object[] values, int n, int offset)
        {
            object[] v = new object[n];
            for (int i = 0; i < n; i++) v[i] = DBNull.Value;
            Array.Copy(values, 0, v, offset, values.Length);
            return v;
        }

        private static object[] Join(object[] tuple, object[] values, int offset)
        {
            object[] v = (object[])tuple.Clone();
            Array.Copy(values, 0, v, offset, values.Length);
            return v;
        }

        private static string Key(object v)
        {
            if (v == null || v is DBNull) return "\u0000null";
            if (v is string) return "s" + v;
            if (v is IConvertible && !(v is DateTime)) return "n" + Convert.ToDouble(v, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            return "o" + v;
        }
    }
}
