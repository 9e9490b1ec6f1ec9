// Stand-in for the vendor framework's alphanumeric comparer: orders strings with their digit runs compared as
// numbers ("H2" before "H10"), ascending or descending.
using System;
using System.Collections.Generic;

namespace ESRI.Production.Desktop
{
    public class PLTSAlphanumericComparer : IComparer<string>
    {
        public PLTSAlphanumericComparer()
        {
            Ascending = true;
        }

        public bool Ascending { get; set; }

        public int Compare(string x, string y)
        {
            int result = CompareAscending(x ?? string.Empty, y ?? string.Empty);
            return Ascending ? result : -result;
        }

        private static int CompareAscending(string x, string y)
        {
            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int si = i, sj = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;
                    string dx = x.Substring(si, i - si).TrimStart('0'), dy = y.Substring(sj, j - sj).TrimStart('0');
                    if (dx.Length != dy.Length) return dx.Length.CompareTo(dy.Length);
                    int c = string.CompareOrdinal(dx, dy);
                    if (c != 0) return c;
                }
                else
                {
                    int c = string.Compare(x[i].ToString(), y[j].ToString(), StringComparison.OrdinalIgnoreCase);
                    if (c != 0) return c;
                    i++;
                    j++;
                }
            }
            return (x.Length - i).CompareTo(y.Length - j);
        }
    }
}
