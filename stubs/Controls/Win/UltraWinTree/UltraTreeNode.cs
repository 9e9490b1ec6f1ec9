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
    }
}
