// Stand-in for the control suite's tree node collection: the child nodes of a tree or of a node (over the WinForms
// tree node collection).
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly TreeNodeCollection m_nodes;

        public TreeNodesCollection(TreeNodeCollection nodes)
        {
            m_nodes = nodes;
        }

        /// <summary>The WinForms collection the nodes are in.</summary>
        public static implicit operator TreeNodeCollection(TreeNodesCollection nodes)
        {
            return nodes == null ? null : nodes.m_nodes;
        }

        public int Count { get { return m_nodes.Count; } }

        public UltraTreeNode this[int index] { get { return (UltraTreeNode)m_nodes[index]; } }

        public UltraTreeNode GetItem(int index) { return this[index]; }

        public UltraTreeNode Add(UltraTreeNode node)
        {
            m_nodes.Add(node);
            return node;
        }

        /// <summary>
        /// A key already used in the tree is accepted here, since WinForms node names may repeat,
        /// unlike the control suite's tree, whose node keys must be unique.
        /// </summary>
        public UltraTreeNode Add(string key, string text)
        {
            return Add(new UltraTreeNode(key, text));
        }

        public void AddRange(UltraTreeNode[] nodes)
        {
            m_nodes.AddRange(nodes);
        }

        public void Insert(int index, UltraTreeNode node)
        {
            m_nodes.Insert(index, node);
        }

        public void Remove(UltraTreeNode node)
        {
            m_nodes.Remove(node);
        }

        public void RemoveAt(int index)
        {
            m_nodes.RemoveAt(index);
        }

        public void Clear()
        {
            m_nodes.Clear();
        }

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            foreach (TreeNode node in m_nodes)
                yield return (UltraTreeNode)node;
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
