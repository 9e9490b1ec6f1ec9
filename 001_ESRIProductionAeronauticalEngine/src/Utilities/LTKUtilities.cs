using System;
using System.Globalization;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Number parsing of text written in either the invariant or the current culture.
    /// </summary>
    internal static class LTKUtilities
    {
        /// <summary>
        /// Parses the text as a number, invariant culture first, then the current culture
        /// (group separators allowed); text that is no number gives 0.
        /// </summary>
        public static double ToDoubleForce(string sValue)
        {
            double dValue;
            return TryParseDouble(sValue, out dValue) ? dValue : 0.0;
        }

        public static double ToDouble(this object oValue)
        {
            return ToDoubleForce(Convert.ToString(oValue, CultureInfo.InvariantCulture));
        }

        public static bool TryParseDouble(string sValue, out double dValue)
        {
            if (sValue == null)
            {
                dValue = 0.0;
                return false;
            }
            return double.TryParse(sValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out dValue)
                || double.TryParse(sValue.Trim(), NumberStyles.Any, CultureInfo.CurrentCulture, out dValue);
        }
    }
}
