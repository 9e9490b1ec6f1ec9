// Stand-in for the control suite's tree selection event arguments: the nodes selected now.
using System;

namespace Infragistics.Win.UltraWinTree
{
    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection newSelections)
        {
            NewSelections = newSelections;
        }

        public SelectedNodesCollection NewSelections { get; private set; }
    }
}
