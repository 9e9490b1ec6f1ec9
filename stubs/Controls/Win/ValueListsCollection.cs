// Stand-in for the control suite's value lists of a grid layout, by key.
using System;
using System.Collections.Generic;

namespace Infragistics.Win
{
    public class ValueListsCollection
    {
        private readonly List<ValueList> m_lists = new List<ValueList>();

        public int Count { get { return m_lists.Count; } }

        public ValueList this[int index] { get { return m_lists[index]; } }

        /// <summary>
        /// A missing key gives null here, where the suite's collection throws.
        /// </summary>
        public ValueList this[string key] { get { return m_lists.Find(v => string.Equals(v.Key, key, StringComparison.OrdinalIgnoreCase)); } }

        public ValueList Add(string key)
        {
            ValueList list = new ValueList();
            list.Key = key;
            m_lists.Add(list);
            return list;
        }

        public bool Exists(string key)
        {
            return this[key] != null;
        }
    }
}
