// Stand-in for the host's JSONObject coclass (system library): builds a JSON object member by member.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("3C5E7A9B-1D2F-4B64-86A8-5E7A9B1D3F20")]
    public class JSONObjectClass : IJSONObject, JSONObject
    {
        private readonly List<KeyValuePair<string, object>> m_members = new List<KeyValuePair<string, object>>();

        private void Set(string name, object value)
        {
            int i = m_members.FindIndex(kv => kv.Key == name);
            if (i >= 0) m_members[i] = new KeyValuePair<string, object>(name, value);
            else m_members.Add(new KeyValuePair<string, object>(name, value));
        }

        public void AddString(string Name, string Value) { Set(Name, Value); }
        public void AddDouble(string Name, double Value) { Set(Name, Value); }
        public void AddDoubleEx(string Name, double Value, int precision) { Set(Name, Math.Round(Value, precision)); }
        public void AddBoolean(string Name, bool Value) { Set(Name, Value); }
        public void AddJSONObject(string Name, IJSONObject Value) { Set(Name, Value); }
        public void AddJSONArray(string Name, IJSONArray Value) { Set(Name, Value); }

        public string ToJSONString(IPropertySet props)
        {
            return "{" + string.Join(",", m_members.Select(kv => Quote(kv.Key) + ":" + Value(kv.Value))) + "}";
        }

        internal static string Value(object v)
        {
            if (v == null) return "null";
            if (v is string) return Quote((string)v);
            if (v is bool) return (bool)v ? "true" : "false";
            if (v is double) return ((double)v).ToString("R", CultureInfo.InvariantCulture);
            if (v is IJSONObject) return ((IJSONObject)v).ToJSONString(null);
            if (v is IJSONArray) return ((IJSONArray)v).ToJSONString(null);
            return Quote(Convert.ToString(v, CultureInfo.InvariantCulture));
        }

        internal static string Quote(string s)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }
    }
}
