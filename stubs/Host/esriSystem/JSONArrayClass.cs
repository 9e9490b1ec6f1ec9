// Stand-in for the host's JSONArray coclass (system library): builds a JSON array item by item.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("8E0A2C4D-6F1B-4D39-A5C7-0A2C4D6F8B15")]
    public class JSONArrayClass : IJSONArray, JSONArray
    {
        private readonly List<object> m_items = new List<object>();

        public void AddDoubleEx(double Value, int precision) { m_items.Add(Math.Round(Value, precision)); }
        public void AddJSONObject(IJSONObject Value) { m_items.Add(Value); }
        public void AddJSONArray(IJSONArray Value) { m_items.Add(Value); }

        public string ToJSONString(IPropertySet props)
        {
            return "[" + string.Join(",", m_items.Select(JSONObjectClass.Value)) + "]";
        }
    }
}
