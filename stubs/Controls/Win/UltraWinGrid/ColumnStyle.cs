// Stand-in for the control suite's ColumnStyle enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum ColumnStyle
    {
        Default,
        Edit,
        DropDownList,
        CheckBox
    }
}
