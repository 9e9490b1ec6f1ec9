// Stand-in for the control suite's data source band: its key and columns.
namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataBand
    {
        public UltraDataBand()
        {
            Columns = new UltraDataColumnsCollection();
        }

        public string Key { get; set; }
        public UltraDataColumnsCollection Columns { get; private set; }
    }
}
