// Stand-in for the control suite's tree node: a WinForms tree node with a key.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public class UltraTreeNode : TreeNode
    {
        public UltraTreeNode()
        {
        }

        public UltraTreeNode(string key, string text) : base(text)
        {
            Name = key;
        }

        /// <summary>The key of the node.</summary>
        public string Key
        {
            get { return Name; }
            set { Name = value; }
        }
    

        private CheckState m_checkState = CheckState.Unchecked;
        private Override m_override;
        private readonly ImagesCollection m_leftImages = new ImagesCollection();
        private readonly ImagesCollection m_rightImages = new ImagesCollection();

        /// <summary>The child nodes.</summary>
        public new TreeNodesCollection Nodes { get { return new TreeNodesCollection(base.Nodes); } }

        public new UltraTreeNode Parent { get { return base.Parent as UltraTreeNode; } }

        /// <summary>The tree the node is in.</summary>
        public UltraTree Control { get { return TreeView as UltraTree; } }

        /// <summary>The top node of the node's branch.</summary>
        public UltraTreeNode RootNode
        {
            get
            {
                UltraTreeNode node = this;
                while (node.Parent != null)
                    node = node.Parent;
                return node;
            }
        }

        public bool HasNodes { get { return base.Nodes.Count > 0; } }

        public bool Expanded
        {
            get { return IsExpanded; }
            set { if (value) Expand(); else Collapse(); }
        }

        public void BringIntoView()
        {
            EnsureVisible();
        }

        public void CollapseAll()
        {
            Collapse(false);
        }

        /// <summary>True while the node is among its tree's selected nodes.</summary>
        public bool Selected
        {
            get { return Control != null && Control.SelectedNodes.Contains(this); }
            set
            {
                UltraTree tree = Control;
                if (tree == null)
                    return;
                if (value)
                {
                    tree.SelectedNodes.Add(this);
                    tree.SelectedNode = this;
                }
                else
                {
                    tree.SelectedNodes.Remove(this);
                }
            }
        }

        /// <summary>The node's check state (indeterminate included); a change raises the tree's AfterCheck.</summary>
        public CheckState CheckedState
        {
            get { return m_checkState; }
            set
            {
                if (m_checkState == value)
                    return;
                m_checkState = value;
                Checked = value == CheckState.Checked;
                if (Control != null)
                    Control.RaiseAfterCheck(this);
            }
        }

        public Override Override
        {
            get { return m_override ?? (m_override = new Override()); }
            set { m_override = value; }
        }

        public ImagesCollection LeftImages { get { return m_leftImages; } }
        public ImagesCollection RightImages { get { return m_rightImages; } }

        /// <summary>Whether the node is shown (held; the WinForms tree shows every node).</summary>
        public bool Visible { get; set; } = true;

        /// <summary>Releases what the node holds (derived nodes release theirs, then call this).</summary>
        protected virtual void OnDispose()
        {
        }

        public void Dispose()
        {
            OnDispose();
        }
    }
}
