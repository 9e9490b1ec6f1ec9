// Stand-in for the control suite's UI element of a tree node's text.
using System.Drawing;

namespace Infragistics.Win.UltraWinTree
{
    public class NodeTextUIElement : UIElement
    {
        public NodeTextUIElement(UltraTree tree, Rectangle rect) : base(tree, rect)
        {
        }
    }
}
