// Stand-in for the host's RepresentationRules coclass (geodatabase): named representation rules by ID, in the order
// they were added (Add gives the next ID).
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Display;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("188F8E1F-2A9A-47B7-9426-AAE9EF9B2092")]
    public class RepresentationRulesClass : IRepresentationRules
    {
        private readonly List<int> m_ids = new List<int>();
        private readonly Dictionary<int, IRepresentationRule> m_rules = new Dictionary<int, IRepresentationRule>();
        private readonly Dictionary<int, string> m_names = new Dictionary<int, string>();
        private int m_next;

        public int Add(IRepresentationRule Rule)
        {
            int id = m_ids.Count == 0 ? 1 : m_ids[m_ids.Count - 1] + 1;
            m_ids.Add(id);
            m_rules[id] = Rule;
            return id;
        }

        /// <summary>A rule under a given ID (as a stored representation class holds it).</summary>
        internal void Put(int ID, IRepresentationRule Rule, string name)
        {
            if (!m_rules.ContainsKey(ID)) m_ids.Add(ID);
            m_rules[ID] = Rule;
            m_names[ID] = name;
        }

        public string get_Name(int ID) { string name; return m_names.TryGetValue(ID, out name) ? name : ""; }
        public void set_Name(int ID, string name) { m_names[ID] = name; }

        public void Reset() { m_next = 0; }

        /// <summary>The next rule and its ID; a null rule (ID -1) past the last.</summary>
        public void Next(out int ID, out IRepresentationRule Rule)
        {
            if (m_next < m_ids.Count)
            {
                ID = m_ids[m_next++];
                Rule = m_rules[ID];
                return;
            }
            ID = -1;
            Rule = null;
        }
    }
}
