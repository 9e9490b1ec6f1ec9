// Stand-in for the host's SQL where clauses (geodatabase): translates the SQL the code writes into a
// System.Data.DataTable filter expression and selects the rows with DataTable.Select. Column names are
// bracketed ("x", [x], OWNER.TABLE.x), <> / != , BETWEEN, date literals and ORDER BY postfixes are
// rewritten; LIKE (with % _ wildcards and ESCAPE), UPPER/LOWER and IN (SELECT ...) subqueries are worked
// out in C# into temporary helper columns that the expression then tests.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace ESRI.ArcGIS.Geodatabase
{
    public static class GdbWhere
    {
        private enum K { Str, Ident, Quoted, Num, Op, Date }

        private class Tok
        {
            public K Kind;
            public string Text;
            public Tok(K k, string t) { Kind = k; Text = t; }
            public bool Is(string word) { return (Kind == K.Ident || Kind == K.Op) && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase); }
        }

        private static readonly HashSet<string> s_keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "AND", "OR", "NOT", "IN", "IS", "NULL", "LIKE", "BETWEEN", "TRUE", "FALSE", "ESCAPE", "SELECT", "FROM", "WHERE", "DISTINCT", "DATE", "TIMESTAMP" };

        /// <summary>The rows of a table a where clause selects, sorted by the postfix ORDER BY (else by OID).</summary>
        public static List<DataRow> Select(GdbTable table, string where, string postfix)
        {
            DataTable t = table.Data;
            string sort = Sort(table, postfix);
            if (string.IsNullOrWhiteSpace(where)) return t.Select("", sort).ToList();
            List<DataColumn> helpers = new List<DataColumn>();
            try
            {
                string expr = Translate(where, table, t, helpers);
                return t.Select(expr, sort).ToList();
            }
            catch (COMException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new COMException("An invalid SQL statement was used. [" + where + "] " + e.Message, unchecked((int)0x80040358));
            }
            finally
            {
                foreach (DataColumn c in helpers) t.Columns.Remove(c);
            }
        }

        /// <summary>
        /// Unlike a database, which promises no row order without ORDER BY, this stub sorts by the
        /// OID field whenever the postfix gives no usable ORDER BY term. Terms naming no field of
        /// the table are dropped here, where a database would reject the statement.
        /// </summary>
        private static string Sort(GdbTable table, string postfix)
        {
            if (!string.IsNullOrWhiteSpace(postfix))
            {
                Match m = Regex.Match(postfix, @"ORDER\s+BY\s+(.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (m.Success)
                {
                    List<string> parts = new List<string>();
                    foreach (string p in m.Groups[1].Value.Split(','))
                    {
                        string[] w = p.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (w.Length == 0) continue;
                        int i = table.Def.FindField(w[0].Trim('"', '[', ']'));
                        if (i < 0) continue;
                        // Only the first word of each term is read as a field and the second as
                        // its direction. A term that is an expression, which a database would sort
                        // by, is skipped or misread in this stub.
                        parts.Add("[" + table.Def.Fields[i].Name + "]" + (w.Length > 1 && w[1].Equals("DESC", StringComparison.OrdinalIgnoreCase) ? " DESC" : " ASC"));
                    }
                    if (parts.Count > 0) return string.Join(", ", parts);
                }
            }
            return table.Def.OIDIndex >= 0 ? "[" + table.Def.OIDFieldName + "] ASC" : "";
        }

        private static List<Tok> Tokenize(string s)
        {
            List<Tok> toks = new List<Tok>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '\'')
                {
                    StringBuilder sb = new StringBuilder();
                    i++;
                    while (i < s.Length)
                    {
                        if (s[i] == '\'' && i + 1 < s.Length && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; }
                        if (s[i] == '\'') { i++; break; }
                        sb.Append(s[i++]);
                    }
                    toks.Add(new Tok(K.Str, sb.ToString()));
                    continue;
                }
                if (c == '"' || c == '[')
                {
                    char end = c == '"' ? '"' : ']';
                    int j = s.IndexOf(end, i + 1);
                    if (j < 0) j = s.Length;
                    toks.Add(new Tok(K.Quoted, s.Substring(i + 1, j - i - 1)));
                    i = j + 1;
                    continue;
                }
                if (c == '#')
                {
                    int j = s.IndexOf('#', i + 1);
                    if (j < 0) j = s.Length;
                    toks.Add(new Tok(K.Date, s.Substring(i + 1, j - i - 1)));
                    i = j + 1;
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
                {
                    int j = i;
                    while (j < s.Length && (char.IsDigit(s[j]) || s[j] == '.' || s[j] == 'E' || s[j] == 'e' || ((s[j] == '-' || s[j] == '+') && (s[j - 1] == 'E' || s[j - 1] == 'e')))) j++;
                    toks.Add(new Tok(K.Num, s.Substring(i, j - i)));
                    i = j;
                    continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '$')
                {
                    int j = i;
                    while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '$' || s[j] == '.' || s[j] == '"')) j++;
                    toks.Add(new Tok(K.Ident, s.Substring(i, j - i).Replace("\"", "")));
                    i = j;
                    continue;
                }
                string two = i + 1 < s.Length ? s.Substring(i, 2) : "";
                if (two == "<>" || two == "<=" || two == ">=" || two == "!=" || two == "==")
                {
                    toks.Add(new Tok(K.Op, two == "!=" ? "<>" : two == "==" ? "=" : two));
                    i += 2;
                    continue;
                }
                toks.Add(new Tok(K.Op, c.ToString()));
                i++;
            }
            return toks;
        }

        /// <summary>A column index for an identifier (plain, quoted or qualified); -1 if none.</summary>
        private static int Column(GdbTable table, Tok tok)
        {
            if (tok.Kind != K.Ident && tok.Kind != K.Quoted) return -1;
            if (tok.Kind == K.Ident && s_keywords.Contains(tok.Text)) return -1;
            return table.Def.FindField(tok.Text);
        }

        /// <summary>A value operand that C# can work out per row: a column, or UPPER/LOWER of one.</summary>
        private class Operand
        {
            public int Column;
            public int Case; // 0 as is, 1 upper, -1 lower
            public int Length; // tokens taken

            public object Value(DataRow r)
            {
                object v = r[Column];
                if (Case != 0 && v is string) v = Case > 0 ? ((string)v).ToUpperInvariant() : ((string)v).ToLowerInvariant();
                return v;
            }
        }

        private static Operand ReadOperand(GdbTable table, List<Tok> toks, int i)
        {
            if (i >= toks.Count) return null;
            int c = Column(table, toks[i]);
            if (c >= 0 && !(i + 1 < toks.Count && toks[i + 1].Is("("))) return new Operand { Column = c, Length = 1 };
            if (toks[i].Kind == K.Ident && i + 3 < toks.Count && toks[i + 1].Is("(") && toks[i + 3].Is(")"))
            {
                string f = toks[i].Text.ToUpperInvariant();
                int cc = Column(table, toks[i + 2]);
                if (cc >= 0 && (f == "UPPER" || f == "UCASE")) return new Operand { Column = cc, Case = 1, Length = 4 };
                if (cc >= 0 && (f == "LOWER" || f == "LCASE")) return new Operand { Column = cc, Case = -1, Length = 4 };
            }
            return null;
        }

        private static string Helper(DataTable t, List<DataColumn> helpers, Type type, Func<DataRow, object> value)
        {
            DataColumn col = new DataColumn("__gdbwhere" + helpers.Count + "_" + Guid.NewGuid().ToString("N").Substring(0, 6), type);
            t.Columns.Add(col);
            helpers.Add(col);
            foreach (DataRow r in t.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;
                r[col] = value(r) ?? DBNull.Value;
            }
            return "[" + col.ColumnName + "]";
        }

        private static string Translate(string where, GdbTable table, DataTable t, List<DataColumn> helpers)
        {
            List<Tok> toks = Tokenize(where);
            List<string> outp = new List<string>();
            bool caseSensitive = t.CaseSensitive;
            bool access = table.Store.Kind == "PersonalGDB";
            int i = 0;
            while (i < toks.Count)
            {
                Tok tok = toks[i];
                Operand op = ReadOperand(table, toks, i);
                if (op != null)
                {
                    int j = i + op.Length;
                    bool not = j < toks.Count && toks[j].Is("NOT");
                    int k = not ? j + 1 : j;
                    // operand [NOT] LIKE 'pattern' [ESCAPE 'c']
                    if (k + 1 < toks.Count && toks[k].Is("LIKE") && toks[k + 1].Kind == K.Str)
                    {
                        string pattern = toks[k + 1].Text;
                        char? esc = null;
                        int next = k + 2;
                        if (next + 1 < toks.Count && toks[next].Is("ESCAPE") && toks[next + 1].Kind == K.Str && toks[next + 1].Text.Length > 0)
                        {
                            esc = toks[next + 1].Text[0];
                            next += 2;
                        }
                        Regex rx = LikeRegex(pattern, esc, access, caseSensitive || op.Case != 0 ? RegexOptions.None : RegexOptions.IgnoreCase);
                        Operand o = op;
                        string h = Helper(t, helpers, typeof(bool), r => { object v = o.Value(r); return v is DBNull ? (object)null : rx.IsMatch(Convert.ToString(v, CultureInfo.InvariantCulture)); });
                        outp.Add("(" + h + (not ? " = false)" : " = true)"));
                        i = next;
                        continue;
                    }
                    // operand [NOT] IN (SELECT field FROM table [WHERE ...])
                    if (k + 2 < toks.Count && toks[k].Is("IN") && toks[k + 1].Is("(") && toks[k + 2].Is("SELECT"))
                    {
                        int close = Matching(toks, k + 1);
                        HashSet<string> values = SubSelect(table, toks, k + 2, close, caseSensitive);
                        Operand o = op;
                        string h = Helper(t, helpers, typeof(bool), r => { object v = o.Value(r); return v is DBNull ? (object)null : values.Contains(Key(v, caseSensitive)); });
                        outp.Add("(" + h + (not ? " = false)" : " = true)"));
                        i = close + 1;
                        continue;
                    }
                    // operand BETWEEN a AND b
                    if (j + 3 < toks.Count && toks[j].Is("BETWEEN") && toks[j + 2].Is("AND"))
                    {
                        string x = OperandText(t, helpers, op);
                        outp.Add("(" + x + " >= " + Literal(toks[j + 1]) + " AND " + x + " <= " + Literal(toks[j + 3]) + ")");
                        i = j + 4;
                        continue;
                    }
                    outp.Add(OperandText(t, helpers, op));
                    i += op.Length;
                    continue;
                }
                if (tok.Kind == K.Ident && (tok.Is("DATE") || tok.Is("TIMESTAMP")) && i + 1 < toks.Count && toks[i + 1].Kind == K.Str)
                {
                    outp.Add(DateLiteral(toks[i + 1].Text));
                    i += 2;
                    continue;
                }
                if (tok.Kind == K.Ident && (tok.Is("CHAR_LENGTH") || tok.Is("LENGTH")))
                {
                    outp.Add("LEN");
                    i++;
                    continue;
                }
                outp.Add(Literal(tok));
                i++;
            }
            return string.Join(" ", outp);
        }

        private static string OperandText(DataTable t, List<DataColumn> helpers, Operand op)
        {
            if (op.Case == 0) return "[" + t.Columns[op.Column].ColumnName + "]";
            Operand o = op;
            return Helper(t, helpers, typeof(string), r => { object v = o.Value(r); return v is DBNull ? null : Convert.ToString(v, CultureInfo.InvariantCulture); });
        }

        private static string Literal(Tok tok)
        {
            switch (tok.Kind)
            {
                case K.Str: return "'" + tok.Text.Replace("'", "''") + "'";
                case K.Quoted: return "[" + tok.Text.Replace("]", "\\]") + "]";
                case K.Date: return DateLiteral(tok.Text);
                case K.Ident: return s_keywords.Contains(tok.Text) ? tok.Text.ToUpperInvariant() : tok.Text;
                default: return tok.Text;
            }
        }

        private static string DateLiteral(string text)
        {
            DateTime d;
            if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) d = DateTime.Parse(text, CultureInfo.CurrentCulture);
            return "#" + d.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
        }

        private static int Matching(List<Tok> toks, int open)
        {
            int depth = 0;
            for (int i = open; i < toks.Count; i++)
            {
                if (toks[i].Is("(")) depth++;
                else if (toks[i].Is(")") && --depth == 0) return i;
            }
            throw new COMException("Unbalanced parentheses in the where clause.", unchecked((int)0x80040358));
        }

        private static string Key(object v, bool caseSensitive)
        {
            if (v is string) return caseSensitive ? "s" + v : "s" + ((string)v).ToUpperInvariant();
            if (v is IConvertible && !(v is DateTime) && !(v is bool))
            {
                try { return "n" + Convert.ToDouble(v, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture); } catch (Exception) { }
            }
            return "o" + Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        /// <summary>The values of "SELECT [DISTINCT] field FROM table [WHERE ...]" (tokens from..to-1) in the same workspace.</summary>
        private static HashSet<string> SubSelect(GdbTable table, List<Tok> toks, int from, int to, bool caseSensitive)
        {
            int i = from + 1;
            if (toks[i].Is("DISTINCT")) i++;
            Tok field = toks[i++];
            // Only the shape "SELECT [DISTINCT] field FROM table [WHERE ...]" is taken here. A
            // subquery with an expression, several fields or a join raises an error in this stub,
            // where a database would run it.
            if (!toks[i].Is("FROM")) throw new COMException("Unsupported subquery in the where clause.", unchecked((int)0x80040358));
            Tok tableTok = toks[i + 1];
            GdbTable other = (GdbTable)table.Workspace.OpenTable(tableTok.Text);
            string innerWhere = null;
            if (i + 2 < to && toks[i + 2].Is("WHERE"))
                innerWhere = string.Join(" ", toks.Skip(i + 3).Take(to - i - 3).Select(Source));
            int fi = other.Def.FindField(field.Text);
            if (fi < 0) throw new COMException("Field not found in subquery: " + field.Text, unchecked((int)0x80040653));
            HashSet<string> values = new HashSet<string>();
            foreach (DataRow r in Select(other, innerWhere, null))
                if (!(r[fi] is DBNull)) values.Add(Key(r[fi], caseSensitive));
            return values;
        }

        /// <summary>A token back in SQL form (for a subquery's own where clause).</summary>
        private static string Source(Tok tok)
        {
            switch (tok.Kind)
            {
                case K.Str: return "'" + tok.Text.Replace("'", "''") + "'";
                case K.Quoted: return "\"" + tok.Text + "\"";
                case K.Date: return "#" + tok.Text + "#";
                default: return tok.Text;
            }
        }

        private static Regex LikeRegex(string pattern, char? esc, bool access, RegexOptions options)
        {
            StringBuilder sb = new StringBuilder("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (esc.HasValue && c == esc.Value && i + 1 < pattern.Length)
                {
                    sb.Append(Regex.Escape(pattern[++i].ToString()));
                    continue;
                }
                if (c == '%' || (access && c == '*')) sb.Append(".*");
                else if (c == '_' || (access && c == '?')) sb.Append('.');
                else sb.Append(Regex.Escape(c.ToString()));
            }
            sb.Append('$');
            return new Regex(sb.ToString(), options | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        }
    }
}
