// Stand-in for the host's AnnotationVBScriptEngine coclass (carto): the label-expression engine. It reads the
// [FIELD] names of an expression and evaluates its plain form (fields, "text" literals, vbNewLine joined by &
// or +); an advanced expression's "FindLabel = ..." line is evaluated the same way.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("86E0A10A-904D-4F81-8867-026AE6D291DA")]
    public class AnnotationVBScriptEngineClass : IAnnotationExpressionEngine
    {
        public string Name { get { return "VBScript"; } }

        public IAnnotationExpressionParser SetExpression(string ExpressionName, string Expression)
        {
            return new Parser(Expression ?? "");
        }

        public IAnnotationExpressionParser SetCode(string Code, string FunctionName)
        {
            string code = Code ?? "";
            // Only the first "FindLabel = ..." line is evaluated, and only as a plain expression,
            // so If blocks, variables and other statements in the function are not run, whereas
            // the host runs the whole function as VBScript.
            Match m = Regex.Match(code, @"^\s*" + Regex.Escape(FunctionName ?? "FindLabel") + @"\s*=\s*(.+)$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match head = Regex.Match(code, @"Function\s+\w+\s*\(([^)]*)\)", RegexOptions.IgnoreCase);
            Parser p = new Parser(m.Success ? m.Groups[1].Value.Trim() : "");
            if (head.Success)
            {
                // The function's parameters name the fields it reads; its body names them as parameters.
                List<string> fields = new List<string>();
                foreach (Match f in Regex.Matches(head.Groups[1].Value, @"\[([^\]]+)\]")) fields.Add(f.Groups[1].Value);
                p.Attributes = fields;
                for (int i = 0; i < fields.Count; i++) p.ParameterNames.Add(fields[i].Replace(".", "_"));
            }
            return p;
        }

        private class Parser : IAnnotationExpressionParser
        {
            private readonly string m_expression;
            public List<string> Attributes;
            public readonly List<string> ParameterNames = new List<string>();
            private readonly string m_error = "";

            public Parser(string expression)
            {
                m_expression = expression;
                Attributes = new List<string>();
                foreach (Match f in Regex.Matches(expression, @"\[([^\]]+)\]"))
                    if (!Attributes.Contains(f.Groups[1].Value)) Attributes.Add(f.Groups[1].Value);
                if (expression.Split('"').Length % 2 == 0) m_error = "Unterminated string constant";
                else if (expression.Split('[').Length != expression.Split(']').Length) m_error = "Expected ']'";
            }

            public int AttributeCount { get { return Attributes.Count; } }
            public string get_Attribute(int Index) { return Attributes[Index]; }

            public void LastError(ref int line, ref int start, ref string error)
            {
                error = m_error;
                line = m_error.Length > 0 ? 1 : 0;
                start = 0;
            }

            public string FindLabel(IFeature obj)
            {
                StringBuilder sb = new StringBuilder();
                // Any other word, such as a function name, keyword or number, adds nothing, so
                // UCase([NAME]) gives the raw field value, unlike the host's VBScript evaluation.
                foreach (Match t in Regex.Matches(m_expression, "\"((?:[^\"]|\"\")*)\"|\\[([^\\]]+)\\]|(\\w+)"))
                {
                    if (t.Groups[1].Success) sb.Append(t.Groups[1].Value.Replace("\"\"", "\""));
                    else if (t.Groups[2].Success) sb.Append(ValueOf(obj, t.Groups[2].Value));
                    else
                    {
                        string w = t.Groups[3].Value;
                        if (w.Equals("vbNewLine", StringComparison.OrdinalIgnoreCase) || w.Equals("vbCrLf", StringComparison.OrdinalIgnoreCase)) sb.Append(Environment.NewLine);
                        else if (w.Equals("vbLf", StringComparison.OrdinalIgnoreCase)) sb.Append("\n");
                        else
                        {
                            int k = ParameterNames.FindIndex(n => n.Equals(w, StringComparison.OrdinalIgnoreCase));
                            if (k >= 0) sb.Append(ValueOf(obj, Attributes[k]));
                        }
                    }
                }
                return sb.ToString();
            }

            private static string ValueOf(IFeature f, string field)
            {
                int i = f.Fields.FindField(field);
                if (i < 0) return "";
                object v = f.get_Value(i);
                return v == null || v is DBNull ? "" : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
