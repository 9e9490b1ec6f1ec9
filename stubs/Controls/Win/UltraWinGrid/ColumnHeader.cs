// Stand-in for the control suite's grid column header: its caption and position.
namespace Infragistics.Win.UltraWinGrid
{
    public class ColumnHeader
    {
        public string Caption { get; set; }
        public int VisiblePosition { get; set; }
        public Infragistics.Win.Appearance Appearance { get; set; }
    }
}
