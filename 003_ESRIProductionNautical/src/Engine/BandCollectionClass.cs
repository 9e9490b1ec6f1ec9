using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Engine
{
    /// <summary>
    /// Scale bands (scale denominators), kept in ascending order. The band after a scale is the
    /// first band above it (or at it, when inclusive); above the last band there is none, given as
    /// int.MaxValue.
    /// </summary>
    [ComVisible(true), Guid("165585FF-1F7B-43EA-B552-FD5FE3A240CD"), ClassInterface(ClassInterfaceType.None)]
    public class BandCollectionClass : IBandCollection
    {
        private readonly List<double> m_lstBands;

        public BandCollectionClass(IEnumerable<double> bands)
        {
            m_lstBands = bands.OrderBy(b => b).ToList();
        }

        public int Count
        {
            get { return m_lstBands.Count; }
        }

        public double Item(int index)
        {
            return m_lstBands[index];
        }

        public double get_Item(int index)
        {
            return m_lstBands[index];
        }

        public double GetNextBand(double dScale, bool bInclusive)
        {
            foreach (double dBand in m_lstBands)
            {
                if (dBand > dScale || (bInclusive && dBand == dScale))
                {
                    return dBand;
                }
            }
            return int.MaxValue;
        }
    }
}
