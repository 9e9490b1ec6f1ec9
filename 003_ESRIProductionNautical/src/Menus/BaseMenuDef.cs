/*
 * Supplies a menu's caption, name and items to the host through IMenuDef, and answers each item
 * query from a list given to the constructor.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.Production.Nautical.Menus
{
    /// <summary>
    /// Base class for menus defined by a caption, a name and a list of items.
    /// </summary>
    public abstract class BaseMenuDef : IMenuDef
    {
        private IList<ItemDefInfo> m_ipItemDefInfos = new List<ItemDefInfo>();
        private string m_sCaption = "";
        private string m_sName = "";

        public BaseMenuDef(string caption, string name, IList<ItemDefInfo> itemDefInfos)
        {
            m_sCaption = caption;
            m_sName = name;
            // Keeps the caller's list reference, so a list shared by several menus is shared here
            // too.
            m_ipItemDefInfos = itemDefInfos;
        }

        #region IMenuDef Members

        public string Caption
        {
            get { return m_sCaption; }
        }

        /// <summary>
        /// pos indexes the list directly and must lie between zero and ItemCount minus one.
        /// </summary>
        public void GetItemInfo(int pos, IItemDef itemDef)
        {
            itemDef.Group = m_ipItemDefInfos[pos].Group;
            itemDef.ID = m_ipItemDefInfos[pos].ID;
            itemDef.SubType = m_ipItemDefInfos[pos].SubType;
        }

        public int ItemCount
        {
            get { return m_ipItemDefInfos.Count; }
        }

        public string Name
        {
            get { return m_sName; }
        }

        #endregion
    }
}
