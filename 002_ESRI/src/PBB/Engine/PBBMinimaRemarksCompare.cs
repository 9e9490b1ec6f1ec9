/*
 * Orders remark strings by the length of the first run of asterisks in each, so a remark with none
 * (length 0) sorts before one starting "**" (length 2).
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace PBB.Engine
{
    class PBBMinimaRemarksCompare : IComparer<string>
    {
        private const string m_sRegex = @"\*+";
        private Regex m_minimaRegex;
        public PBBMinimaRemarksCompare()
        {
            m_minimaRegex = new Regex(m_sRegex);
        }
        #region IComparer<string> Members

        public int Compare(string x, string y)
        {
            Match xMatch = m_minimaRegex.Match(x);
            Match yMatch = m_minimaRegex.Match(y);

            return xMatch.Value.Length - yMatch.Value.Length;
        }

        #endregion
    }
}
