using System;
using System.Windows.Forms;

using ESRI.Production.Nautical.Properties;

using Infragistics.Win.UltraWinTree;

namespace ESRI.Production.Nautical.Dialogs
{
	/// <summary>
	/// Tree whose check boxes cascade to child nodes and show a mixed state on parents.
	/// </summary>
	internal class CheckBoxTree : UltraTree
	{
		private ContextMenu m_mnuSelect;

		private bool m_bCheckboxOp;

		public CheckBoxTree()
		{
			// This call is required by the designer.
			InitializeComponent();

			m_bCheckboxOp = false;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			m_mnuSelect = new ContextMenu();

			m_mnuSelect.MenuItems.Add(Resources.CheckBoxTreeMenuSelectAll, new EventHandler(Menu_SelectAll));
			m_mnuSelect.MenuItems.Add(Resources.CheckBoxTreeMenuClearAll, new EventHandler(Menu_ClearAll));
            m_mnuSelect.MenuItems.Add(Resources.CheckBoxTreeMenuExpandAll, new EventHandler(Menu_ExpandAll));
            m_mnuSelect.MenuItems.Add(Resources.CheckBoxTreeMenuCollapseAll, new EventHandler(Menu_CollapseAll));

			Infragistics.Win.UltraWinTree.Override uto = new Override();
            uto.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.Standard;
            uto.Sort = Infragistics.Win.UltraWinTree.SortType.None;
			Override = uto;

			ContextMenu = m_mnuSelect;

			this.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(Tree_AfterCheck);
		}
		#endregion

		private void Tree_AfterCheck(object sender, NodeEventArgs e)
		{
			if(m_bCheckboxOp == true)
				return;
			
			// Setting CheckedState on descendants and parents raises AfterCheck again; the flag
			// makes those nested events return at once so only the user's change drives the
			// cascade.
			m_bCheckboxOp = true;

			UltraTreeNode node = e.TreeNode;

			// Now check all of its children
			CheckAllDescendants(node);

			// And check if its parent (because of check, it could be all of its siblings too)
			CheckIndeterminate(node.Parent);

			m_bCheckboxOp = false;
		}

		// For context menu
		private void Menu_SelectAll(object sender, EventArgs e)
		{
			// Only root nodes are set; each change raises AfterCheck, which cascades to their
			// descendants.
			foreach(UltraTreeNode node in Nodes)
			{
				node.CheckedState = CheckState.Checked;
			}
		}

		// For context menu
		private void Menu_ClearAll(object sender, EventArgs e)
		{
			foreach(UltraTreeNode node in Nodes)
			{
				node.CheckedState = CheckState.Unchecked;
			}
		}

        private void Menu_ExpandAll(object sender, EventArgs e)
        {
            foreach (UltraTreeNode node in Nodes)
            {
                node.ExpandAll();
            }
        }

        private void Menu_CollapseAll(object sender, EventArgs e)
        {
            foreach (UltraTreeNode node in Nodes)
            {
                node.CollapseAll();
            }
        }


        private void CheckAllDescendants(UltraTreeNode pNode)
		{
			if(pNode == null || pNode.HasNodes == false)
				return;

			foreach(UltraTreeNode child in pNode.Nodes)
			{
				// Children copy the parent's state, so a parent set to Indeterminate passes
				// Indeterminate down as well.
				child.CheckedState = pNode.CheckedState;
				CheckAllDescendants(child);
			}
		}

		// Checks if this node should be indeterminate or not
		private void CheckIndeterminate(UltraTreeNode pNode)
		{
			if(pNode == null || pNode.HasNodes == false)
				return;

			int cnt = pNode.GetNodeCount(false);
			// Set its check state to be the check state of its first child
			CheckState cs = pNode.Nodes[0].CheckedState;
			// Parent is first set to its first child's state and only switched to Indeterminate if
			// a later child differs; a parent with one child always matches it.
			pNode.CheckedState = cs;
			
			// Now loop through rest of children to verify all match
			// If not, set this node to be indeterminate
			for(int i=1; i < cnt; i++)
			{
				if(pNode.Nodes[i].CheckedState != cs)
				{
					pNode.CheckedState = CheckState.Indeterminate;
					break;
				}
			}

			// Now we recurse up the tree and verify
			CheckIndeterminate(pNode.Parent);
		}
	}
}
