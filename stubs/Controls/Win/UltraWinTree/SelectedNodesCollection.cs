// Stand-in for the control suite's collection of the selected nodes of a tree.
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinTree
{
    public class SelectedNodesCollection
    {
        private readonly List<UltraTreeNode> m_nodes = new List<UltraTreeNode>();

        public int Count { get { return m_nodes.Count; } }

        public UltraTreeNode this[int index] { get { return m_nodes[index]; } }

        /// <summary>Unselects every node.</summary>
        public void Clear()
        {
            foreach (UltraTreeNode node in m_nodes.ToArray())
                node.Selected = false;
            m_nodes.Clear();
        }

        internal void Add(UltraTreeNode node)
        {
            if (!m_nodes.Contains(node))
                m_nodes.Add(node);
        }

        internal void Remove(UltraTreeNode node)
        {
            m_nodes.Remove(node);
        }

        internal bool Contains(UltraTreeNode node)
        {
            return m_nodes.Contains(node);
        }
    }
}
