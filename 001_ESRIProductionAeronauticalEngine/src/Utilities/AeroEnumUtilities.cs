/*
 * Converts between text and the enum values used by the aeronautical engine. It maps chart-type
 * words or letters to aeroEnumChartType, and maps unit names or abbreviations held on
 * FoundationEngine to and from esriUnits. It also converts between those FoundationEngine unit
 * strings and fixed English unit labels. The unit methods wrap their lookups in try blocks that
 * pass any exception to ExceptionHandler.HandleException with this class's namespace and then
 * return the value built so far. The remaining helpers test whether an int names a member of an
 * enum type, and translate between an enum value and its position in Enum.GetValues order for
 * index-based selection.
 */
using System;
using System.Data;
using System.Resources;
using System.Reflection;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.esriSystem;
using ExceptionHandler = ESRI.Production.Engine.ExceptionHandler;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Holds only static methods and no fields, so no call depends on an earlier one and no
    /// instance is needed.
    /// </summary>
    internal class AeroEnumUtilities
    {

        /// <summary>
        /// Matching is case-insensitive because the input is upper-cased first, and both the full
        /// word and its first letter are accepted, so "h" becomes "H" and returns High. Empty or
        /// unrecognised text returns Unknown. A null argument throws from ToUpper, because there is
        /// no try block here.
        /// </summary>
        public static aeroEnumChartType GetChartType(string strChartType)
        {

            switch (strChartType.ToUpper())
            {
                case ("BOTH"):
                    return aeroEnumChartType.Both;
                case ("B"):
                    return aeroEnumChartType.Both;
                case ("HIGH"):
                    return aeroEnumChartType.High;
                case ("H"):
                    return aeroEnumChartType.High;
                case ("LOW"):
                    return aeroEnumChartType.Low;
                case ("L"):
                    return aeroEnumChartType.Low;
                default:
                    return aeroEnumChartType.Unknown;
            }


        }

        /// <summary>
        /// Lets callers pass either an esriUnits enum name or FoundationEngine text:
        /// "esriNauticalMiles" is reduced to "NauticalMiles", which then matches only if it equals
        /// FoundationEngine.NauticalMiles or AbbNauticalMiles. Comparisons use ==, so they are
        /// ordinal and case-sensitive.
        /// </summary>
        public static esriUnits GetUnitsFromText(string strUnits)
        {
            esriUnits eUnits = esriUnits.esriUnknownUnits;

            // This check sits outside the try block, so a null argument throws to the caller
            // instead of reaching ExceptionHandler.
            if (strUnits.StartsWith("esri"))
            {
                // Replace removes every occurrence of "esri" in the string, not only the leading
                // one.
                strUnits = strUnits.Replace("esri", "");
            }

            try
            {
                // Branches are tested top to bottom and the first match wins. Most units accept a
                // full name or an abbreviation, but UnitsLast, UnknownUnits and Yards accept only
                // their full FoundationEngine name.
                if (strUnits == FoundationEngine.Centimeters || strUnits == FoundationEngine.AbbCentiMeters)
                {
                    eUnits = esriUnits.esriCentimeters;
                }
                else if (strUnits == FoundationEngine.DecimalDegrees || strUnits == FoundationEngine.AbbDecimalDegrees)
                {
                    eUnits = esriUnits.esriDecimalDegrees;
                }
                else if (strUnits == FoundationEngine.Decimeters || strUnits == FoundationEngine.AbbDecimeters)
                {
                    eUnits = esriUnits.esriDecimeters;
                }
                else if (strUnits == FoundationEngine.Feet || strUnits == FoundationEngine.AbbFeet)
                {
                    eUnits = esriUnits.esriFeet;
                }
                else if (strUnits == FoundationEngine.Inches || strUnits == FoundationEngine.AbbInches)
                {
                    eUnits = esriUnits.esriInches;
                }
                else if (strUnits == FoundationEngine.Kilometers || strUnits == FoundationEngine.AbbKilometers)
                {
                    eUnits = esriUnits.esriKilometers;
                }
                else if (strUnits == FoundationEngine.Meters || strUnits == FoundationEngine.AbbMeters)
                {
                    eUnits = esriUnits.esriMeters;
                }
                else if (strUnits == FoundationEngine.Miles || strUnits == FoundationEngine.AbbMiles)
                {
                    eUnits = esriUnits.esriMiles;
                }
                else if (strUnits == FoundationEngine.Millimeters || strUnits == FoundationEngine.AbbMilliMeters)
                {
                    eUnits = esriUnits.esriMillimeters;
                }
                else if (strUnits == FoundationEngine.NauticalMiles || strUnits == FoundationEngine.AbbNauticalMiles)
                {
                    eUnits = esriUnits.esriNauticalMiles;
                }
                else if (strUnits == FoundationEngine.Points || strUnits == FoundationEngine.AbbPoints)
                {
                    eUnits = esriUnits.esriPoints;
                }
                else if (strUnits == FoundationEngine.UnitsLast)
                {
                    eUnits = esriUnits.esriUnitsLast;
                }
                else if (strUnits == FoundationEngine.UnknownUnits)
                {
                    eUnits = esriUnits.esriUnknownUnits;
                }
                else if (strUnits == FoundationEngine.Yards)
                {
                    eUnits = esriUnits.esriYards;
                }
                else
                {
                    // Text that matches no branch, including the empty string, yields
                    // esriUnknownUnits, which is the same result as an explicit unknown-units
                    // string.
                    eUnits = esriUnits.esriUnknownUnits;
                }


                return eUnits;
            }
            catch (Exception x)
            {
                // If HandleException returns, control falls through to the final return with
                // eUnits still at the value it had when the exception occurred.
                ExceptionHandler.HandleException(typeof(AeroEnumUtilities).Namespace, x);
            }
            return eUnits;
        }

        /// <summary>
        /// Does the reverse of GetUnitsFromText for full names, returning the FoundationEngine
        /// string for the unit. If those strings are distinct, passing the result back to
        /// GetUnitsFromText gives the same enum value for every case listed.
        /// </summary>
        public static string GetTextFromUnits(esriUnits eUnits)
        {
            string sUnits = "";

            try
            {
                switch (eUnits)
                {
                    case esriUnits.esriCentimeters:
                        sUnits = FoundationEngine.Centimeters;
                        break;
                    case esriUnits.esriDecimalDegrees:
                        sUnits = FoundationEngine.DecimalDegrees;
                        break;
                    case esriUnits.esriDecimeters:
                        sUnits = FoundationEngine.Decimeters;
                        break;
                    case esriUnits.esriFeet:
                        sUnits = FoundationEngine.Feet;
                        break;
                    case esriUnits.esriInches:
                        sUnits = FoundationEngine.Inches;
                        break;
                    case esriUnits.esriKilometers:
                        sUnits = FoundationEngine.Kilometers;
                        break;
                    case esriUnits.esriMeters:
                        sUnits = FoundationEngine.Meters;
                        break;
                    case esriUnits.esriMiles:
                        sUnits = FoundationEngine.Miles;
                        break;
                    case esriUnits.esriMillimeters:
                        sUnits = FoundationEngine.Millimeters;
                        break;
                    case esriUnits.esriNauticalMiles:
                        sUnits = FoundationEngine.NauticalMiles;
                        break;
                    case esriUnits.esriPoints:
                        sUnits = FoundationEngine.Points;
                        break;
                    case esriUnits.esriUnitsLast:
                        sUnits = FoundationEngine.UnitsLast;
                        break;
                    case esriUnits.esriUnknownUnits:
                        sUnits = FoundationEngine.UnknownUnits;
                        break;
                    case esriUnits.esriYards:
                        sUnits = FoundationEngine.Yards;
                        break;
                    // Enum values with no case here leave the result as the empty string rather
                    // than throwing.
                    default:
                        break;

                }

                return sUnits;
            }
            catch (Exception x)
            {
                ExceptionHandler.HandleException(typeof(AeroEnumUtilities).Namespace, x);
            }
            return sUnits;
        }

        /// <summary>
        /// Only nine units have abbreviations: kilometers, miles, nautical miles, feet, meters,
        /// points, millimeters, inches and centimeters. Decimal degrees, decimeters, yards,
        /// UnitsLast, unknown units and every other value return the empty string, so callers must
        /// handle an empty label.
        /// </summary>
        public static string GetAbbreviationTextFromUnits(esriUnits eUnits)
        {
            var sUnits = "";

            try
            {
                switch (eUnits)
                {
                    // The braces around each case only scope the block, and each case still ends
                    // with its own break.
                    case esriUnits.esriKilometers:
                        {
                            sUnits = FoundationEngine.AbbKilometers;
                            break;
                        }
                    case esriUnits.esriMiles:
                        {
                            sUnits = FoundationEngine.AbbMiles;
                            break;
                        }
                    case esriUnits.esriNauticalMiles:
                        {
                            sUnits = FoundationEngine.AbbNauticalMiles;
                            break;
                        }
                    case esriUnits.esriFeet:
                        {
                            sUnits = FoundationEngine.AbbFeet;
                            break;
                        }
                    case esriUnits.esriMeters:
                        {
                            sUnits = FoundationEngine.AbbMeters;
                            break;
                        }
                    case esriUnits.esriPoints:
                        {
                            sUnits = FoundationEngine.AbbPoints;
                            break;
                        }
                    case esriUnits.esriMillimeters:
                        {
                            sUnits = FoundationEngine.AbbMilliMeters;
                            break;
                        }
                    case esriUnits.esriInches:
                        {
                            sUnits = FoundationEngine.AbbInches;
                            break;
                        }
                    case esriUnits.esriCentimeters:
                        {
                            sUnits = FoundationEngine.AbbCentiMeters;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                return sUnits;
            }
            catch (Exception x)
            {
                ExceptionHandler.HandleException(typeof(AeroEnumUtilities).Namespace, x);
            }
            return sUnits;
        }

        /// <summary>
        /// Turns either a FoundationEngine unit string or an esriUnits enum name into a fixed
        /// English label with spaces, so "esriNauticalMiles" returns "Nautical Miles".
        /// Abbreviations are not accepted here, and any unmatched input, including null, returns
        /// the empty string. GetLocalizedTextFromText performs the reverse mapping.
        /// </summary>
        public static string GetTextFromLocalizedText(string strUnits)
        {
            string sUnits = "";

            try
            {
                if (strUnits == FoundationEngine.Centimeters || strUnits == "esriCentimeters")
                {
                    sUnits = "Centimeters";
                }
                else if (strUnits == FoundationEngine.DecimalDegrees || strUnits == "esriDecimalDegrees")
                {
                    sUnits = "Decimal Degrees";
                }
                else if (strUnits == FoundationEngine.Decimeters || strUnits == "esriDecimeters")
                {
                    sUnits = "Decimeters";
                }
                else if (strUnits == FoundationEngine.Feet || strUnits == "esriFeet")
                {
                    sUnits = "Feet";
                }
                else if (strUnits == FoundationEngine.Inches || strUnits == "esriInches")
                {
                    sUnits = "Inches";
                }
                else if (strUnits == FoundationEngine.Kilometers || strUnits == "esriKilometers")
                {
                    sUnits = "Kilometers";
                }
                else if (strUnits == FoundationEngine.Meters || strUnits == "esriMeters")
                {
                    sUnits = "Meters";
                }
                else if (strUnits == FoundationEngine.Miles || strUnits == "esriMiles")
                {
                    sUnits = "Miles";
                }
                else if (strUnits == FoundationEngine.Millimeters || strUnits == "esriMillimeters")
                {
                    sUnits = "Millimeters";
                }
                else if (strUnits == FoundationEngine.NauticalMiles || strUnits == "esriNauticalMiles")
                {
                    sUnits = "Nautical Miles";
                }
                else if (strUnits == FoundationEngine.Points || strUnits == "esriPoints")
                {
                    sUnits = "Points";
                }
                else if (strUnits == FoundationEngine.UnitsLast || strUnits == "esriUnitsLast")
                {
                    sUnits = "Units Last";
                }
                else if (strUnits == FoundationEngine.UnknownUnits || strUnits == "esriUnknownUnits")
                {
                    sUnits = "Unknown Units";
                }
                else if (strUnits == FoundationEngine.Yards || strUnits == "esriYards")
                {
                    sUnits = "Yards";
                }
                else if (strUnits == FoundationEngine.FL || strUnits == "FL")
                {
                    sUnits = "FL";
                }

                return sUnits;
            }
            catch (Exception x)
            {
                ExceptionHandler.HandleException(typeof(AeroEnumUtilities).Namespace, x);
            }
            return sUnits;
        }

        /// <summary>
        /// Maps the fixed English labels produced by GetTextFromLocalizedText back to
        /// FoundationEngine strings, so a label can round-trip between the two methods. Nautical
        /// miles, units last and unknown units accept both spaced and unspaced spellings, but
        /// "Decimal Degrees" is accepted only with its space.
        /// </summary>
        public static string GetLocalizedTextFromText(string strUnits)
        {
            var sUnits = "";

            try
            {
                if (strUnits == "Centimeters")
                {
                    sUnits = FoundationEngine.Centimeters;
                }
                else if (strUnits == "Decimal Degrees")
                {
                    sUnits = FoundationEngine.DecimalDegrees;
                }
                else if (strUnits == "Decimeters")
                {
                    sUnits = FoundationEngine.Decimeters;
                }
                else if (strUnits == "Feet")
                {
                    sUnits = FoundationEngine.Feet;
                }
                else if (strUnits == "Inches")
                {
                    sUnits = FoundationEngine.Inches;
                }
                else if (strUnits == "Kilometers")
                {
                    sUnits = FoundationEngine.Kilometers;
                }
                else if (strUnits == "Meters")
                {
                    sUnits = FoundationEngine.Meters;
                }
                else if (strUnits == "Miles")
                {
                    sUnits = FoundationEngine.Miles;
                }
                else if (strUnits == "Millimeters")
                {
                    sUnits = FoundationEngine.Millimeters;
                }
                else if (strUnits == "NauticalMiles" || strUnits == "Nautical Miles")
                {
                    sUnits = FoundationEngine.NauticalMiles;
                }
                else if (strUnits == "Points")
                {
                    sUnits = FoundationEngine.Points;
                }
                else if (strUnits == "UnitsLast" || strUnits == "Units Last")
                {
                    sUnits = FoundationEngine.UnitsLast;
                }
                else if (strUnits == "UnknownUnits" || strUnits == "Unknown Units")
                {
                    sUnits = FoundationEngine.UnknownUnits;
                }
                else if (strUnits == "Yards")
                {
                    sUnits = FoundationEngine.Yards;
                }
                else if (strUnits == "FL")
                {
                    sUnits = FoundationEngine.FL;
                }

                // Unrecognised labels return the empty string, not an unknown-units string.
                return sUnits;
            }
            catch (Exception x)
            {
                ExceptionHandler.HandleException(typeof(AeroEnumUtilities).Namespace, x);
            }
            return sUnits;
        }

        /// <summary>
        /// Only named members count, so a combination of flag values that has no name of its own
        /// returns false. Enum.IsDefined throws when the type is null, when it is not an enum, or
        /// when the enum's underlying type is not int, and the catch turns each of those throws
        /// into false.
        /// </summary>
        public static bool IsValidEnumValue(int iValue, Type oEnumType)
        {
            try
            {

                return System.Enum.IsDefined(oEnumType, iValue);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Throws InvalidEnumValueException carrying the enum type's name and the rejected number.
        /// It returns silently when the value is valid, so it serves as a guard before an int is
        /// cast to the enum.
        /// </summary>
        public static void CheckEnumValue(int iValue, Type oEnumType)
        {
            if (!IsValidEnumValue(iValue, oEnumType))
                throw new InvalidEnumValueException(oEnumType.Name, iValue);
        }

        /// <summary>
        /// Returns the position of oValue within Enum.GetValues, which orders members by underlying
        /// value rather than declaration order. For enum {A = 5, B = 1}, GetValues gives B, A, so A
        /// is at index 1. Equals compares boxed values, so oValue must be of the enum type itself
        /// and not its underlying integer.
        /// </summary>
        public static int GetIndexofValue(object oValue)
        {
            try
            {
                var iEnumValues = System.Enum.GetValues(oValue.GetType()).Length;
                if (iEnumValues > 0)
                {
                    for (var i = 0; i < iEnumValues; i++)
                    {
                        if (System.Enum.GetValues(oValue.GetType()).GetValue(i).Equals(oValue))
                        {
                            return i;
                        }
                    }
                }
            }
            catch (Exception x)
            {
                ExceptionHandler.HandleException(typeof(AeroEnumUtilities).Namespace, x);
            }
            // Zero is also a valid index for the first member, so "not found" and "error" look the
            // same as a match at position 0.
            return 0;
        }

        /// <summary>
        /// Does the reverse of GetIndexofValue: oEnum is used only for its type, and the member at
        /// iIndex in GetValues order is returned, so index 1 in the {A = 5, B = 1} example returns
        /// A.
        /// </summary>
        public static object GetSelectedValue(int iIndex, object oEnum)
        {
            try
            {
                return System.Enum.GetValues(oEnum.GetType()).GetValue(iIndex);
            }
            catch (Exception x)
            {
                ExceptionHandler.HandleException(typeof(AeroEnumUtilities).Namespace, x);
            }
            // If HandleException returns, the caller gets back the enum value it passed in, so a
            // failed lookup leaves the selection unchanged.
            return oEnum;
        }
    }
}
