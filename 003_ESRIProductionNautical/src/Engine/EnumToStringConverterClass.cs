/*
 * Turns nautical unit values into display names and solution values into product names. Units are
 * looked up in a fixed table. Any unit missing from that table gets the name of pltsNone, so the
 * unit method does not throw on an unknown value. Solution names come from the enum member's own
 * identifier with a prefix and suffix removed, so renaming a member changes the text produced.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Display names of the nautical units, and the product name of each solution: the solution's
    /// name without its "pltsSolution"/"plts" prefix and "SolutionType" suffix (ENC, NIS, S57HC,
    /// NauticalPaper, ...).
    /// </summary>
    [ComVisible(true), Guid("3F810799-C19B-4580-9F19-ABB5D49392BC"), ClassInterface(ClassInterfaceType.None)]
    public class EnumToStringConverterClass : IEnumToStringConverter
    {
        /// <summary>
        /// This static table is built once and shared by all converters. A duplicate key in it
        /// would throw when the type is first used.
        /// </summary>
        private static readonly Dictionary<pltsNauticalUnits, string> s_dicUnitNames = new Dictionary<pltsNauticalUnits, string>
        {
            { pltsNauticalUnits.pltsNone, "None" },
            { pltsNauticalUnits.pltsMetres, "Metres" },
            { pltsNauticalUnits.pltsFathoms, "Fathoms and feet" },
            { pltsNauticalUnits.pltsFeet, "Feet" },
            { pltsNauticalUnits.pltsSeaMiles, "Sea miles" },
            { pltsNauticalUnits.pltsCascades, "Cascades" },
            { pltsNauticalUnits.pltsUSSurveyFeet, "US survey feet" },
            { pltsNauticalUnits.pltsL_Metres, "Linear metres" },
            { pltsNauticalUnits.pltsL_Fathoms, "Fathoms and fractions" },
            { pltsNauticalUnits.pltsL_Feet, "Linear feet" },
            { pltsNauticalUnits.pltsL_SeaMiles, "Linear sea miles" },
            { pltsNauticalUnits.pltsL_Cascades, "Linear cascades" },
            { pltsNauticalUnits.pltsL_Degrees, "Degrees of arc" },
            { pltsNauticalUnits.pltsL_MinutesArc, "Minutes of arc" },
            { pltsNauticalUnits.pltsL_SecondsArc, "Seconds of arc" },
            { pltsNauticalUnits.pltsL_USSurveyFeet, "Linear US survey feet" },
            { pltsNauticalUnits.pltsL_Cables, "Cables" },
            { pltsNauticalUnits.pltsCelsius, "Degrees Celsius" },
            { pltsNauticalUnits.pltsFahrenheit, "Degrees Fahrenheit" },
            { pltsNauticalUnits.pltsKelvin, "Kelvin" },
            { pltsNauticalUnits.pltsMilliliterPerkilogram, "Millilitres per kilogram" },
            { pltsNauticalUnits.pltsAmpere, "Amperes" },
            { pltsNauticalUnits.pltsVolt, "Volts" },
            { pltsNauticalUnits.pltsMilliampere, "Milliamperes" },
            { pltsNauticalUnits.pltsMillivolt, "Millivolts" },
            { pltsNauticalUnits.pltsKilogramPercubicmetre, "Kilograms per cubic metre" },
            { pltsNauticalUnits.pltsGramPercubiccentimetre, "Grams per cubic centimetre" },
            { pltsNauticalUnits.pltsSiemenPermetre, "Siemens per metre" },
            { pltsNauticalUnits.pltsEntireUnit, "Entire unit" },
            { pltsNauticalUnits.pltsHighvoltage, "High voltage" },
            { pltsNauticalUnits.pltsLowvoltage, "Low voltage" },
            { pltsNauticalUnits.pltsPracticalSalinityUnit, "Practical salinity units" }
        };

        public string NauticalUnitsToString(pltsNauticalUnits eUnits)
        {
            string sName;
            // An unlisted unit, or an integer that matches no member, gets "None" instead of
            // throwing KeyNotFoundException.
            return s_dicUnitNames.TryGetValue(eUnits, out sName) ? sName : s_dicUnitNames[pltsNauticalUnits.pltsNone];
        }

        public string SolutionToString(pltsSolution eSolution)
        {
            // Enum.ToString gives the member's identifier. A value that matches no member gives
            // its number as text, which none of the checks below alter.
            string sName = eSolution.ToString();
            // The longer prefix is tested first. For example, "pltsSolutionX" becomes "X". If
            // "plts" were tested first, the result would be "SolutionX".
            if (sName.StartsWith("pltsSolution", StringComparison.Ordinal))
            {
                sName = sName.Substring("pltsSolution".Length);
            }
            else if (sName.StartsWith("plts", StringComparison.Ordinal))
            {
                sName = sName.Substring("plts".Length);
            }
            // The suffix check runs whichever prefix branch was taken, or when neither was. For
            // example, "pltsXSolutionType" becomes "X".
            if (sName.EndsWith("SolutionType", StringComparison.Ordinal))
            {
                sName = sName.Substring(0, sName.Length - "SolutionType".Length);
            }
            return sName;
        }
    }
}
