// Stand-in for the control suite's grid empty-row settings (whether empty rows fill the rest of the grid).
namespace Infragistics.Win.UltraWinGrid
{
    public class EmptyRowSettings
    {
        public bool ShowEmptyRows { get; set; }
    }
}
