/*
 * Describes one ISO 8211 field as read from or written to the descriptive record. Labels and
 * Formats are parallel arrays, so subfield i has label Labels[i] and format Formats[i], and
 * IndexOf finds that position by label. ExpandFormats turns a grouped, repeated format control
 * into that flat per-subfield list.
 */
using System.Collections.Generic;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// How an ISO 8211 field is coded, from the data descriptive record: its subfield labels and
    /// formats, and whether its subfields repeat as a group.
    /// </summary>
    internal sealed class Iso8211FieldDefinition
    {
        public Iso8211FieldDefinition(string sTag, string sName, bool bRepeating, string[] asLabels, string[] asFormats)
        {
            Tag = sTag;
            Name = sName;
            Repeating = bRepeating;
            Labels = asLabels;
            Formats = asFormats;
        }

        public string Tag { get; private set; }
        public string Name { get; private set; }
        public bool Repeating { get; private set; }
        public string[] Labels { get; private set; }
        public string[] Formats { get; private set; }

        /// <summary>
        /// Returns -1 when the label is absent; the match is exact and case-sensitive.
        /// </summary>
        public int IndexOf(string sLabel)
        {
            return System.Array.IndexOf(Labels, sLabel);
        }

        /// <summary>
        /// Expands a format control such as "(A(2),I(10),3b14)" into one format per subfield.
        /// </summary>
        public static string[] ExpandFormats(string sControls)
        {
            string s = sControls.Trim();
            // Outer parentheses are optional, so "A,I" expands the same as "(A,I)".
            if (s.StartsWith("(") && s.EndsWith(")"))
            {
                s = s.Substring(1, s.Length - 2);
            }
            List<string> lstFormats = new List<string>();
            int iDepth = 0;
            int iStart = 0;
            for (int i = 0; i <= s.Length; i++)
            {
                // A part ends at a comma outside all parentheses or at the end of the string, so
                // commas inside a group such as "2(A,I)" don't split it; i runs one past the end
                // to flush the last part.
                if (i == s.Length || (s[i] == ',' && iDepth == 0))
                {
                    string sPart = s.Substring(iStart, i - iStart).Trim();
                    iStart = i + 1;
                    // Empty parts, from doubled or trailing commas or an empty control, add
                    // nothing.
                    if (sPart.Length == 0)
                    {
                        continue;
                    }
                    int iCount = 0;
                    int k = 0;
                    // A leading number is a repeat count, and a missing one counts as one:
                    // "(A(2),I(10),3b14)" gives A(2), I(10), then b14 three times.
                    while (k < sPart.Length && char.IsDigit(sPart[k]))
                    {
                        iCount = iCount * 10 + (sPart[k] - '0');
                        k++;
                    }
                    string sFormat = sPart.Substring(k);
                    if (sFormat.StartsWith("(") && sFormat.EndsWith(")"))
                    {
                        // A parenthesized group is expanded recursively and its whole list
                        // repeated, so "2(A,I)" yields A, I, A, I.
                        string[] asInner = ExpandFormats(sFormat);
                        for (int n = 0; n < System.Math.Max(iCount, 1); n++)
                        {
                            lstFormats.AddRange(asInner);
                        }
                    }
                    else
                    {
                        for (int n = 0; n < System.Math.Max(iCount, 1); n++)
                        {
                            lstFormats.Add(sFormat);
                        }
                    }
                }
                else if (s[i] == '(')
                {
                    iDepth++;
                }
                else if (s[i] == ')')
                {
                    iDepth--;
                }
            }
            return lstFormats.ToArray();
        }
    }
}
