// Stand-in for the host's IWorkspace.ExecuteSQL (geodatabase): runs the plain statements the code sends
// to a GdbStore: UPDATE t SET a = v[, ...] [WHERE ...], DELETE FROM t [WHERE ...],
// INSERT INTO t (a, ...) VALUES (v, ...), and COMMIT (a no-op: the store has no transactions).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace ESRI.ArcGIS.Geodatabase
{
    public static class GdbSql
    {
        public static void Execute(GdbWorkspace ws, string sql)
        {
            string s = (sql ?? "").Trim().TrimEnd(';').Trim();
            Match m;
            if (Regex.IsMatch(s, @"^COMMIT$", RegexOptions.IgnoreCase)) return;
            if ((m = Regex.Match(s, @"^UPDATE\s+(\S+)\s+SET\s+(.+?)(?:\s+WHERE\s+(.+))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline)).Success)
            {
                GdbTable t = (GdbTable)ws.OpenTable(m.Groups[1].Value.Trim('"'));
                List<KeyValuePair<int, object>> sets = new List<KeyValuePair<int, object>>();
                foreach (string a in SplitTop(m.Groups[2].Value))
                {
                    int eq = a.IndexOf('=');
                    if (eq < 0) throw Bad(sql);
                    int fi = t.FindField(a.Substring(0, eq).Trim().Trim('"', '[', ']'));
                    if (fi < 0) throw Bad(sql);
                    sets.Add(new KeyValuePair<int, object>(fi, GdbClassDef.ToColumnValue(t.Def.Fields[fi], Literal(a.Substring(eq + 1).Trim()))));
                }
                foreach (DataRow r in GdbWhere.Select(t, m.Groups[3].Success ? m.Groups[3].Value : null, null))
                {
                    object[] vals = r.ItemArray;
                    foreach (KeyValuePair<int, object> kv in sets) vals[kv.Key] = kv.Value;
                    t.UpdateDataRow(r, vals);
                }
                if (!ws.Version.Editing) ws.Store.Save();
                return;
            }
            if ((m = Regex.Match(s, @"^DELETE\s+FROM\s+(\S+)(?:\s+WHERE\s+(.+))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline)).Success)
            {
                GdbTable t = (GdbTable)ws.OpenTable(m.Groups[1].Value.Trim('"'));
                foreach (DataRow r in GdbWhere.Select(t, m.Groups[2].Success ? m.Groups[2].Value : null, null)) t.DeleteDataRow(r);
                if (!ws.Version.Editing) ws.Store.Save();
                return;
            }
            if ((m = Regex.Match(s, @"^INSERT\s+INTO\s+(\S+)\s*\((.+?)\)\s*VALUES\s*\((.+)\)$", RegexOptions.IgnoreCase | RegexOptions.Singleline)).Success)
            {
                GdbTable t = (GdbTable)ws.OpenTable(m.Groups[1].Value.Trim('"'));
                List<string> cols = SplitTop(m.Groups[2].Value);
                List<string> vals = SplitTop(m.Groups[3].Value);
                if (cols.Count != vals.Count) throw Bad(sql);
                object[] row = t.DefaultValues();
                for (int i = 0; i < cols.Count; i++)
                {
                    int fi = t.FindField(cols[i].Trim().Trim('"', '[', ']'));
                    if (fi < 0) throw Bad(sql);
                    row[fi] = GdbClassDef.ToColumnValue(t.Def.Fields[fi], Literal(vals[i].Trim()));
                }
                t.InsertDataRow(row);
                if (!ws.Version.Editing) ws.Store.Save();
                return;
            }
            // Any other statement fails here, whereas an enterprise geodatabase's ExecuteSQL hands
            // the statement to its database to run.
            throw Bad(sql);
        }

        private static COMException Bad(string sql)
        {
            return new COMException("An invalid SQL statement was used: " + sql, unchecked((int)0x80040358));
        }

        private static object Literal(string v)
        {
            if (v.Equals("NULL", StringComparison.OrdinalIgnoreCase)) return null;
            if (v.Length >= 2 && v[0] == '\'' && v[v.Length - 1] == '\'') return v.Substring(1, v.Length - 2).Replace("''", "'");
            double d;
            if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            // Only NULL, a quoted string or a number is taken as a value, so a column name, a
            // function or an expression such as a + 1 throws here, where a database would evaluate
            // it.
            throw new COMException("Unsupported value in SQL: " + v, unchecked((int)0x80040358));
        }

        /// <summary>Splits at commas outside quotes and parentheses.</summary>
        private static List<string> SplitTop(string s)
        {
            List<string> parts = new List<string>();
            int depth = 0, start = 0;
            bool quote = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\'') quote = !quote;
                else if (!quote && c == '(') depth++;
                else if (!quote && c == ')') depth--;
                else if (!quote && depth == 0 && c == ',')
                {
                    parts.Add(s.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(s.Substring(start));
            return parts;
        }
    }
}
