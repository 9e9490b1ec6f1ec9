using System;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Lenient numeric conversions that never throw for null or unparsable input.
    /// </summary>
    internal class AeroMathUtilities
    {
        #region Math Helpers

        /// <summary>
        /// Safe conversion of anything to a double
        /// </summary>
        /// <param name="oValue"></param>
        /// <returns></returns>
        public static double TryConvertToDouble(object oValue)
        {
            double dblOut = 0;
            // A null value, or text that does not parse, yields 0, so callers cannot tell a
            // failure apart from a real zero.
            if (oValue != null)
            {
                // Convert the property to a double
                if (!LTKUtilities.TryParseDouble(oValue.ToString(), out dblOut))
                    dblOut = 0;
            }
            return dblOut;
        }

        /// <summary>
        /// Safe conversion of anything to an Integer
        /// </summary>
        /// <param name="oValue"></param>
        /// <returns></returns>
        public static int TryConvertToInt(object oValue)
        {
            int iOut = 0;

            if (oValue != null)
            {
                // Only whole-number text parses, so a value such as "3.5" yields 0 and is not
                // rounded.
                if (!int.TryParse(oValue.ToString(), out iOut))
                    iOut = 0;
            }

            return iOut;
        }
        #endregion

    }
}
