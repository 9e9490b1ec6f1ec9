// Stand-in for the control suite's grid layout initialisation event arguments.
using System;

namespace Infragistics.Win.UltraWinGrid
{
    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout)
        {
            Layout = layout;
        }

        public UltraGridLayout Layout { get; private set; }
    }
}
