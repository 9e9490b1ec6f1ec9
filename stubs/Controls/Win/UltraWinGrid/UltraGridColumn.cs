// Stand-in for the control suite's grid column: the column of the bound data with the same key, and how it shows.
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridColumn
    {
        public UltraGridColumn(string key)
        {
            Key = key;
            Header = new ColumnHeader();
            Width = 100;
        }

        public UltraGridColumn(string key, int index, object valueList, int sortIndex, SortIndicator sortIndicator, bool hidden) : this(key)
        {
            SortIndicator = sortIndicator;
            Hidden = hidden;
        }

        public string Key { get; set; }
        public ColumnHeader Header { get; private set; }
        public int Width { get; set; }
        public bool Hidden { get; set; }
        public ColumnStyle Style { get; set; }
        public SortIndicator SortIndicator { get; set; }
        public ValueList ValueList { get; set; }
        public string ForceApplyResources { get; set; }
        public int Index { get; internal set; }
    }
}
