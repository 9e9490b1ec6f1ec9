// Stand-in for the control suite's UI element of a tree node's selectable area (its image).
using System.Drawing;

namespace Infragistics.Win.UltraWinTree
{
    public class NodeSelectableAreaUIElement : UIElement
    {
        public NodeSelectableAreaUIElement(UltraTree tree, Rectangle rect) : base(tree, rect)
        {
        }
    }
}
