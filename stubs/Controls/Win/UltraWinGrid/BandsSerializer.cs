// Stand-in for the control suite's designer band list: adds the designed bands to the layout.
namespace Infragistics.Win.UltraWinGrid
{
    public class BandsSerializer
    {
        private readonly BandsCollection m_bands;

        internal BandsSerializer(BandsCollection bands)
        {
            m_bands = bands;
        }

        public void Add(UltraGridBand band)
        {
            m_bands.Add(band);
        }
    }
}
