// Stand-in for the control suite's UI element: a part of a control's surface (its rectangle), and the element found
// under a point (a tree's node text element where the point is on a node's text).
using System.Drawing;

namespace Infragistics.Win
{
    public class UIElement
    {
        public UIElement(System.Windows.Forms.Control control, Rectangle rect)
        {
            Control = control;
            Rect = rect;
        }

        public System.Windows.Forms.Control Control { get; private set; }

        public Rectangle Rect { get; private set; }

        public virtual UIElement ElementFromPoint(Point point)
        {
            UltraWinTree.UltraTree tree = Control as UltraWinTree.UltraTree;
            if (tree != null)
            {
                System.Windows.Forms.TreeViewHitTestInfo hit = tree.HitTest(point);
                if (hit.Node != null && hit.Location == System.Windows.Forms.TreeViewHitTestLocations.Label)
                    return new UltraWinTree.NodeTextUIElement(tree, hit.Node.Bounds);
                if (hit.Node != null && (hit.Location == System.Windows.Forms.TreeViewHitTestLocations.Image || hit.Location == System.Windows.Forms.TreeViewHitTestLocations.StateImage))
                    return new UltraWinTree.NodeSelectableAreaUIElement(tree, hit.Node.Bounds);
            }
            return Rect.Contains(point) ? this : null;
        }
    }
}
