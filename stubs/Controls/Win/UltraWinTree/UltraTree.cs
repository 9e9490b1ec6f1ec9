// Stand-in for the control suite's tree control: a WinForms tree view whose nodes are UltraTreeNodes, with the suite's
// node collections, active and selected nodes, update state, node lookup by key or point, and its check and expand
// events carrying the node.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public class UltraTree : TreeView, System.ComponentModel.ISupportInitialize
    {
        /// <summary>The designer brackets the settings with BeginInit/EndInit; nothing is deferred here.</summary>
        public void BeginInit() { }
        public void EndInit() { }

        private readonly SelectedNodesCollection m_selectedNodes = new SelectedNodesCollection();
        private int m_iUpdating;

        public UltraTree()
        {
            Override = new Override();
            UseOsThemes = DefaultableBoolean.Default;
        }

        public new TreeNodesCollection Nodes { get { return new TreeNodesCollection(base.Nodes); } }

        public SelectedNodesCollection SelectedNodes { get { return m_selectedNodes; } }

        public UltraTreeNode ActiveNode
        {
            get { return SelectedNode as UltraTreeNode; }
            set { SelectedNode = value; }
        }

        public Override Override { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public Color ImageTransparentColor { get; set; }
        public Color NodeConnectorColor { get; set; }

        /// <summary>The element of the tree's surface (the node parts under a point through ElementFromPoint).</summary>
        public UIElement UIElement { get { return new UIElement(this, ClientRectangle); } }

        public bool IsUpdating { get { return m_iUpdating > 0; } }

        public new void BeginUpdate()
        {
            m_iUpdating++;
            base.BeginUpdate();
        }

        public new void EndUpdate()
        {
            if (m_iUpdating > 0)
                m_iUpdating--;
            base.EndUpdate();
        }

        public UltraTreeNode GetNodeFromPoint(int x, int y)
        {
            return GetNodeAt(x, y) as UltraTreeNode;
        }

        public UltraTreeNode GetNodeByKey(string key)
        {
            TreeNode[] found = base.Nodes.Find(key, true);
            return found.Length > 0 ? found[0] as UltraTreeNode : null;
        }

        /// <summary>A node's check state changed (by the user or by code).</summary>
        public new event AfterNodeChangedEventHandler AfterCheck;

        internal void RaiseAfterCheck(UltraTreeNode node)
        {
            AfterNodeChangedEventHandler handler = AfterCheck;
            if (handler != null)
                handler(this, new NodeEventArgs(node));
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            UltraTreeNode node = e.Node as UltraTreeNode;
            if (node != null && e.Action != TreeViewAction.Unknown)
                node.CheckedState = node.Checked ? CheckState.Checked : CheckState.Unchecked;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            m_selectedNodes.Clear();
            UltraTreeNode node = e.Node as UltraTreeNode;
            if (node != null)
                m_selectedNodes.Add(node);
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            UltraTreeNode node = e.Node as UltraTreeNode;
            if (node != null)
                OnAfterExpand(new NodeEventArgs(node));
        }

        /// <summary>A node was expanded.</summary>
        protected virtual void OnAfterExpand(NodeEventArgs e)
        {
        }
    }
}
