// Stand-in for the vendor framework's BSTRArray coclass: a list of strings.
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class BSTRArrayClass : IBSTRArray
    {
        private readonly List<string> m_strings = new List<string>();

        public int Count { get { return m_strings.Count; } }
        public string GetString(int Index) { return m_strings[Index]; }
        public void Add(string Value) { m_strings.Add(Value); }
        public void AddString(string Value) { m_strings.Add(Value); }
    }
}
