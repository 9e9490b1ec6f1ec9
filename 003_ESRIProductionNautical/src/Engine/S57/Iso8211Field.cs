using System.Collections.Generic;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// One field of an ISO 8211 data record: its tag and its rows of subfield values (one row for
    /// a plain field, one per repetition for a repeating one). Values are strings (A, I, R) or
    /// numbers (b1n, b2n) or byte arrays (B).
    /// </summary>
    internal sealed class Iso8211Field
    {
        public Iso8211Field(string sTag)
        {
            Tag = sTag;
            Rows = new List<object[]>();
        }

        public string Tag { get; private set; }

        public List<object[]> Rows { get; private set; }
    }
}
