// Stand-in for the control suite's grid bands.
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    public class BandsCollection
    {
        private readonly List<UltraGridBand> m_bands = new List<UltraGridBand>();

        public int Count { get { return m_bands.Count; } }

        /// <summary>The band at the index (a first band is made when there is none).</summary>
        public UltraGridBand this[int index]
        {
            get
            {
                while (m_bands.Count <= index)
                    m_bands.Add(new UltraGridBand("Band " + m_bands.Count, -1));
                return m_bands[index];
            }
        }

        internal void Add(UltraGridBand band)
        {
            m_bands.Add(band);
        }
    }
}
