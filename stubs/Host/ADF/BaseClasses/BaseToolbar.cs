// Stand-in for the host's BaseToolbar base class (ADF): an IToolBarDef whose items a derived toolbar adds
// in its constructor (AddItem by ProgID or "{CLSID}", BeginGroup starts a group at the next item).
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.ADF.BaseClasses
{
    public abstract class BaseToolbar : IToolBarDef
    {
        private readonly List<KeyValuePair<string, int>> m_items = new List<KeyValuePair<string, int>>();
        private readonly List<bool> m_groups = new List<bool>();
        private bool m_beginGroup;

        protected void AddItem(string itemID) { AddItem(itemID, 0); }

        protected void AddItem(string itemID, int subType)
        {
            m_items.Add(new KeyValuePair<string, int>(itemID, subType));
            m_groups.Add(m_beginGroup);
            m_beginGroup = false;
        }

        protected void BeginGroup() { m_beginGroup = true; }

        public virtual string Caption { get { return Name; } }
        public abstract string Name { get; }
        public int ItemCount { get { return m_items.Count; } }

        public void GetItemInfo(int pos, IItemDef itemDef)
        {
            itemDef.ID = m_items[pos].Key;
            itemDef.SubType = m_items[pos].Value;
            itemDef.Group = m_groups[pos];
        }
    }
}
