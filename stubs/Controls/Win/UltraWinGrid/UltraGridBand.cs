// Stand-in for the control suite's grid band: its key and columns.
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridBand
    {
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key;
            Columns = new ColumnsCollection();
            Override = new UltraGridOverride();
        }

        public string Key { get; set; }
        public ColumnsCollection Columns { get; private set; }
        public UltraGridOverride Override { get; private set; }
    }
}
