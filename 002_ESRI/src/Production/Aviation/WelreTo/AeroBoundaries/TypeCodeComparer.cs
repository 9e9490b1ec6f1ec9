/*
 * Orders boundary type code strings by a fixed rank table, lowest rank first, and breaks ties with
 * ordinary string comparison. As an IComparer<string>, it can be passed to list or array sorting.
 */
using System.Collections.Generic;
using System.Linq;

namespace ESRI.Production.Aviation.WelreTo.AeroBoundaries
{
    public class TypeCodeComparer : IComparer<string>
    {
        /// <summary>
        /// Ranks are looked up case-insensitively. Several codes share rank 0 (OCA, RVSM, LTA, SRA,
        /// ModeC, DisputedArea), and RADAR and AA share rank 1. Codes absent from the table, such
        /// as ACC, BufferZone, ControlZone, Corridor or an empty string, get -1 and sort before
        /// every listed code.
        /// </summary>
        private Dictionary<string,int> m_ipPriorityDictionary = new Dictionary<string, int>
                                                       {
                                                           {"CTA", 9},
                                                           {"OCA", 0},
                                                           {"UIR", 11},
                                                           {"FIR", 10},
                                                           {"RADAR", 1},
                                                           {"TCA", 7},
                                                           {"UTA", 8},
                                                           {"AA", 1},
                                                           {"ADIZ", 3},
                                                           {"ARTCC", 2},
                                                           {"ALTIMETER", 4},
                                                           {"RVSM", 0},
                                                           {"LTA", 0},
                                                           {"SRA", 0},
                                                           {"ModeC",0},
                                                           {"DisputedArea",0}
                                                       };

        public int Compare(string sType1, string sType2)
        {
            // Example: Compare("OCA", "CTA") finds ranks 0 and 9 and returns a negative value, so
            // OCA sorts first. A null argument throws at ToLower.
            int iPriority1 = m_ipPriorityDictionary.Count(o => o.Key.ToLower() == sType1.ToLower()) > 0 ? m_ipPriorityDictionary.FirstOrDefault(o => o.Key.ToLower() == sType1.ToLower()).Value : -1;
            int iPriority2 = m_ipPriorityDictionary.Count(o => o.Key.ToLower() == sType2.ToLower()) > 0 ? m_ipPriorityDictionary.FirstOrDefault(o => o.Key.ToLower() == sType2.ToLower()).Value : -1;

            // Equal ranks fall back to string order. For example, RADAR and AA both have rank 1,
            // so AA sorts first. Two unlisted codes are also ordered this way.
            if (iPriority1 == iPriority2)
            {
                return sType1.CompareTo(sType2);
            }

            return iPriority1.CompareTo(iPriority2);
        }
    }
}
