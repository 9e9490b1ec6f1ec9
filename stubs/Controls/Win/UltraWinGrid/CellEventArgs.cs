// Stand-in for the control suite's grid cell event arguments: the cell.
using System;

namespace Infragistics.Win.UltraWinGrid
{
    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(UltraGridCell cell)
        {
            Cell = cell;
        }

        public UltraGridCell Cell { get; private set; }
    }
}
