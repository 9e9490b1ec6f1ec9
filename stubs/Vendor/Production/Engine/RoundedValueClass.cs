// Stand-in for the vendor framework's RoundedValue: a value rounded by a rounding rule, split into its integer part
// and its fractional part (in the rule's secondary unit when the rule converts the fraction, e.g. fathoms and feet).
using System.Globalization;

namespace ESRI.Production.Engine
{
    public class RoundedValueClass : IRoundedValue
    {
        public RoundedValueClass(double dValue, int iInteger, int iIntegerUnits, int iFractional, int iFractionalUnits, int iFractionalDigits)
        {
            Value = dValue;
            Integer = iInteger;
            IntegerUnits = iIntegerUnits;
            Fractional = iFractional;
            FractionalUnits = iFractionalUnits;
            FractionalString = iFractionalDigits > 0 ? iFractional.ToString("D" + iFractionalDigits, CultureInfo.InvariantCulture) : (iFractional == 0 ? "" : iFractional.ToString(CultureInfo.InvariantCulture));
        }

        public double Value { get; private set; }
        public int Integer { get; private set; }
        public int IntegerUnits { get; private set; }
        public int Fractional { get; private set; }
        public int FractionalUnits { get; private set; }
        public string FractionalString { get; private set; }
        public string IntegerString { get { return Integer.ToString(CultureInfo.InvariantCulture); } }
        public string ValueString { get { return Value.ToString(CultureInfo.InvariantCulture); } }

        /// <summary>The integer part, the delimiter and the fractional part ("12" and "4" with "." give "12.4").</summary>
        public void GetDelimitedValueString(string sDelim, out string sDelimValue)
        {
            sDelimValue = FractionalString.Length == 0 ? IntegerString : IntegerString + sDelim + FractionalString;
        }
    }
}
