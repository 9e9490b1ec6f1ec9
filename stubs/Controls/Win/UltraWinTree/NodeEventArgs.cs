// Stand-in for the control suite's tree node event arguments.
using System;

namespace Infragistics.Win.UltraWinTree
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(UltraTreeNode node)
        {
            TreeNode = node;
        }

        /// <summary>The node the event is about.</summary>
        public UltraTreeNode TreeNode { get; private set; }
    }
}
