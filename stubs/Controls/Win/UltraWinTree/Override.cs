// Stand-in for the control suite's tree override: the node style, sort and node appearances of a tree or a node.
using System;

namespace Infragistics.Win.UltraWinTree
{
    public class Override : IDisposable
    {
        public Override()
        {
            ActiveNodeAppearance = new Appearance();
            NodeAppearance = new Appearance();
            ExpandedNodeAppearance = new Appearance();
            HotTrackingNodeAppearance = new Appearance();
            SelectedNodeAppearance = new Appearance();
        }

        public NodeStyle NodeStyle { get; set; }
        public SortType Sort { get; set; }
        public Appearance ActiveNodeAppearance { get; set; }
        public Appearance NodeAppearance { get; set; }
        public Appearance ExpandedNodeAppearance { get; set; }
        public Appearance HotTrackingNodeAppearance { get; set; }
        public Appearance SelectedNodeAppearance { get; set; }

        public void Dispose()
        {
        }
    }
}
