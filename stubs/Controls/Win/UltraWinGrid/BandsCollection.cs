// Stand-in for the control suite's grid bands.
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    public class BandsCollection
    {
        private readonly List<UltraGridBand> m_bands = new List<UltraGridBand>();
        // The bands made on a read before the designed bands were added (a data source bound first).
        private readonly List<UltraGridBand> m_made = new List<UltraGridBand>();

        public int Count { get { return m_bands.Count; } }

        /// <summary>The band at the index (a first band is made when there is none).</summary>
        public UltraGridBand this[int index]
        {
            get
            {
                while (m_bands.Count <= index)
                {
                    m_bands.Add(new UltraGridBand("Band " + m_bands.Count, -1));
                    m_made.Add(m_bands[m_bands.Count - 1]);
                }
                return m_bands[index];
            }
        }

        /// <summary>A designed band takes the place of the first band made on a read, else goes last.</summary>
        internal void Add(UltraGridBand band)
        {
            if (m_made.Count > 0)
            {
                m_bands[m_bands.IndexOf(m_made[0])] = band;
                m_made.RemoveAt(0);
                return;
            }
            m_bands.Add(band);
        }
    }
}
