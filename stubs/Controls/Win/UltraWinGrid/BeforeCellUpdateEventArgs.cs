// Stand-in for the control suite's arguments of a grid's BeforeCellUpdate: the cell and the value about to be written
// (the update can be cancelled).
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
    public class BeforeCellUpdateEventArgs : CancelEventArgs
    {
        public BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue)
        {
            Cell = cell;
            NewValue = newValue;
        }

        public UltraGridCell Cell { get; private set; }

        public object NewValue { get; private set; }
    }
}
