/*
 * Picks the lower and upper altitude values for a route segment's mid-segment label from the
 * altitude strings on an ATSUpdtTStatusRow, returning each in feet along with an out flag that
 * tells whether the chosen source string contained "FL". Both public methods choose among the east
 * and west minimum altitudes, LowerLimit, UpperLimit and Maa. The choice depends on the
 * directional-display flag, '#' marking, Direction and ChartType. Every string is then converted
 * through FlightLevelInFeet, which relies on HasFL and CNum. Any exception, including the one
 * thrown on purpose when the directional east and west values are equal, goes to ExceptionHandler
 * and the method then returns 0.
 */
using System;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
    [System.Runtime.InteropServices.ComVisible(true),
    System.Runtime.InteropServices.Guid("094962F4-7E48-4FC5-925B-E78C4002A88F"),
    System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]

    public class ATSMidSegLabelHelper
    {
        /// <summary>
        /// Returns the lower limit to display in feet, or 0 when the value is suppressed or an
        /// error occurs; bIsFL reports whether the string the result came from contained "FL".
        /// </summary>
        public int GetDisplayedLowerLimit2(ATSUpdtTStatusRow pFeature, out bool bIsFL)
        {
            // Set first so the out flag is false on the catch path and on branches that never
            // assign it, such as a Direction other than "BE", "BW", "E" or "W".
            bIsFL = false;
            try
            {
                // Missing values stay 0, so a null east or west value wins any smaller-of
                // comparison below; for example, east null and west "8000" in the directional
                // branch returns 0 from the east side.
                int lLowerLimitEast = 0;
                int lLowerLimitWest = 0;
                int lLowerLimit = 0;

                //BELVEDOR min feet or FL - east, west and lower limit

                if (!Utilities.GetValueIsNull(pFeature.MinAltEast))
                    lLowerLimitEast = FlightLevelInFeet(pFeature.MinAltEast);

                if (!Utilities.GetValueIsNull(pFeature.MinAltWest))
                    lLowerLimitWest = FlightLevelInFeet(pFeature.MinAltWest);

                if (!Utilities.GetValueIsNull(pFeature.LowerLimit))
                    lLowerLimit = FlightLevelInFeet(pFeature.LowerLimit);

                int lLowerLimitReturn = 0;

                // Directional routes show the smaller of east and west. For example, east "FL090"
                // gives 9000 and west "8000" gives 8000, so 8000 is returned with bIsFL false.
                // Equal values throw, the catch handles the exception, and the method returns 0.
                if (pFeature.RouteNeedsDirMinAltsDisplayed)
                {
                    if (lLowerLimitEast < lLowerLimitWest)
                    {
                        bIsFL = HasFL(pFeature.MinAltEast);
                        return lLowerLimitEast;
                    }
                    else if (lLowerLimitWest < lLowerLimitEast)
                    {
                        bIsFL = HasFL(pFeature.MinAltWest);
                        return lLowerLimitWest;
                    }
                    else
                        throw new Exception(global::ESRI.Production.Aviation.WelreTo.Properties.Resources.MinEastWestNotEqual);
                }
                else
                {
                    //No directional low altitudes
                    if (IsBELVEDORDerived(pFeature.MinAltEast))
                    {
                        // East is tested before west, so when both strings contain '#' the east
                        // value is returned; either '#' case returns at once and skips the
                        // LowerLimit comparison below.
                        bIsFL = HasFL(pFeature.MinAltEast);
                        return lLowerLimitEast;
                    }
                    else if (IsBELVEDORDerived(pFeature.MinAltWest))
                    {
                        bIsFL = HasFL(pFeature.MinAltWest);
                        return lLowerLimitWest;
                    }

                    // For "BE" and "BW" the lower side wins and a tie goes to east; for any
                    // unrecognized Direction, lLowerLimitReturn stays 0 and the result below comes
                    // from LowerLimit alone.
                    if (pFeature.Direction == "BE" || pFeature.Direction == "BW") //Bi-directional between
                    {
                        if (lLowerLimitWest < lLowerLimitEast)
                        {
                            bIsFL = HasFL(pFeature.MinAltWest);
                            lLowerLimitReturn = lLowerLimitWest;
                        }
                        else
                        {
                            bIsFL = HasFL(pFeature.MinAltEast);
                            lLowerLimitReturn = lLowerLimitEast;
                        }
                    }
                    else if (pFeature.Direction == "E") //One direction
                    {
                        bIsFL = HasFL(pFeature.MinAltEast);
                        lLowerLimitReturn = lLowerLimitEast;
                    }
                    else if (pFeature.Direction == "W") //One direction
                    {
                        bIsFL = HasFL(pFeature.MinAltWest);
                        lLowerLimitReturn = lLowerLimitWest;
                    }

                    //Suppress redundant bracketted text
                    if (pFeature.ChartType == "H")
                    {
                        // On "H" charts the higher value is returned only when it differs from
                        // LowerLimit by more than MIN_FL_DIFF_FOR_HIGH_CHARTS_IN_FEET; otherwise 0
                        // suppresses the text. For example, with a directional 9000 and LowerLimit
                        // 10000, 10000 is returned only if that constant is below 1000. When 0 is
                        // returned, bIsFL keeps whatever the direction branch set.
                        if (Math.Abs(lLowerLimit - lLowerLimitReturn) > Constants.MIN_FL_DIFF_FOR_HIGH_CHARTS_IN_FEET)
                        {
                            // The flag moves to LowerLimit only when LowerLimit is strictly
                            // higher; on a tie the directional string's flag stays.
                            if (lLowerLimitReturn < lLowerLimit)
                                bIsFL = HasFL(pFeature.LowerLimit);

                            return GetHigherAltitude(lLowerLimitReturn, lLowerLimit);
                        }
                        else
                            return 0;
                    }
                    else
                    {
                        // Non-"H" charts always return the higher of the directional value and
                        // LowerLimit, so the result is never below LowerLimit as converted.
                        if (lLowerLimitReturn < lLowerLimit)
                            bIsFL = HasFL(pFeature.LowerLimit);

                        return GetHigherAltitude(lLowerLimitReturn, lLowerLimit);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return 0;
        }

        /// <summary>
        /// Returns the upper limit in feet, or 0 for "H" charts, when nothing is set, or on error.
        /// Directional routes show the larger of east and west, and equal values throw, which ends
        /// in 0. Otherwise it uses whichever of UpperLimit and Maa is present, or the lower of the
        /// two when both are present.
        /// </summary>
        public int GetDisplayedUpperLimit2(ATSUpdtTStatusRow pFeature, out bool bIsFL)
        {
            bIsFL = false;
            try
            {
                int lMinAltEastFeet = 0;
                int lMinAltWestFeet = 0;

                if (pFeature.ChartType == "H")
                {
                    return 0;
                }
                else
                {
                    if (pFeature.RouteNeedsDirMinAltsDisplayed)
                    {
                        // Unlike the lower-limit method, no null check guards these conversions,
                        // so a missing string goes straight through FlightLevelInFeet.
                        lMinAltEastFeet = FlightLevelInFeet(pFeature.MinAltEast);
                        lMinAltWestFeet = FlightLevelInFeet(pFeature.MinAltWest);

                        if (lMinAltEastFeet > lMinAltWestFeet)
                        {
                            bIsFL = HasFL(pFeature.MinAltEast);
                            return lMinAltEastFeet;
                        }
                        else if (lMinAltWestFeet > lMinAltEastFeet)
                        {
                            bIsFL = HasFL(pFeature.MinAltWest);
                            return lMinAltWestFeet;
                        }
                        else
                        {
                            throw new Exception(global::ESRI.Production.Aviation.WelreTo.Properties.Resources.MinEastWestNotEqual);
                        }
                    }
                    else //No Directional Minimum Altitude
                    {
                        // UpperLimit is compared as its ToString text, so it counts as missing
                        // when that text is empty, "NULL" or "UNK", or when Utilities reports it
                        // null.
                        if (FinalIsNull(pFeature.UpperLimit.ToString()))
                        {
                            if (FinalIsNull(pFeature.Maa))
                            {
                                return 0;
                            }
                            else
                            {
                                bIsFL = HasFL(pFeature.Maa);
                                return FlightLevelInFeet(pFeature.Maa);
                            }
                        }
                        else
                        {
                            if (FinalIsNull(pFeature.Maa))
                            {
                                if (FinalIsNull(pFeature.UpperLimit.ToString()))
                                {
                                    return 0;
                                }
                                else
                                {
                                    bIsFL = HasFL(pFeature.UpperLimit.ToString());
                                    return FlightLevelInFeet(pFeature.UpperLimit.ToString());
                                }
                            }
                            else
                            {
                                // When both values are present the lower wins and a tie goes to
                                // UpperLimit. For example, Maa "FL180" gives 18000 and UpperLimit
                                // "17000" gives 17000, so 17000 is returned with bIsFL false.
                                if (FlightLevelInFeet(pFeature.Maa) < FlightLevelInFeet(pFeature.UpperLimit.ToString()))
                                {
                                    bIsFL = HasFL(pFeature.Maa);
                                    return FlightLevelInFeet(pFeature.Maa);
                                }
                                else
                                {
                                    bIsFL = HasFL(pFeature.UpperLimit.ToString());
                                    return FlightLevelInFeet(pFeature.UpperLimit.ToString());
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return 0;
        }

        /// <summary>
        /// Any string containing "FL" gives its digits times 100, so "FL245" becomes 24500. "UNLTD"
        /// maps to 1000000. Anything else gives its digits unscaled, so "5000#" becomes 5000. If an
        /// exception occurs in the first two checks, the code falls through to the unscaled CNum
        /// result.
        /// </summary>
        private int FlightLevelInFeet(string strFlightLevel)
        {
            try
            {
                if (HasFL(strFlightLevel))
                    return (CNum(strFlightLevel) * 100);
                else
                    if (strFlightLevel == "UNLTD")
                    return 1000000;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return CNum(strFlightLevel);
        }

        /// <summary>
        /// True when the string contains '#' at any position; adding 1 to IndexOf turns "not found"
        /// (-1) into 0, so position 0 still counts as found.
        /// </summary>
        private bool IsBELVEDORDerived(string strFlightLevel)
        {
            try
            {
                if (!Utilities.GetValueIsNull(strFlightLevel))
                {
                    return (((strFlightLevel.IndexOf("#", 0) + 1) > 0));
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return false;
        }

        /// <summary>
        /// Treats the literal texts "NULL" and "UNK" as missing, in addition to empty strings and
        /// whatever Utilities.GetValueIsNull reports.
        /// </summary>
        private bool FinalIsNull(string strVal)
        {
            try
            {
                return (Utilities.GetValueIsNull(strVal) || strVal == "NULL" || strVal == "UNK" || string.IsNullOrEmpty(strVal));
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return false;
        }

        /// <summary>
        /// Returns the numeric part of the input string
        /// <param name="strString">String to convert</param>
        /// </summary>
        private int CNum(string strString)
        {
            int lValue;
            string strDigit;
            string tempString = string.Empty;
            
            try
            {
                if (FinalIsNull(strString))
                    return 0;

                // Keeps only digits, '-' and '.' in their original order, so "FL350" becomes "350"
                // and then 350. A string with no digits leaves an empty string, which
                // Convert.ToInt32 rejects, so the handler runs and 0 is returned. The same happens
                // when the kept text is not a plain integer, such as "12.5" or "5-3".
                for (int i = 1; i <= strString.Length; i++)
                {
                    strDigit = strString.Substring(i - 1, 1);
                    if (int.TryParse(strDigit, out lValue) || strDigit == "-" || strDigit == ".")
                        tempString = tempString + strDigit;
                }

                return System.Convert.ToInt32(tempString);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return 0;
        }

        /// <summary>
        /// Matches the upper-case text "FL" anywhere in the string; a lower-case "fl" does not
        /// match.
        /// </summary>
        private bool HasFL(string strFlightLevel)
        {
            try
            {
                if (!Utilities.GetValueIsNull(strFlightLevel))
                {
                    return (((strFlightLevel.IndexOf("FL", 0) + 1) > 0));
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return false;
        }

        /// <summary>
        /// Returns the larger of the two altitudes; both limit methods use it to keep the displayed
        /// lower limit at or above LowerLimit.
        /// </summary>
        private int GetHigherAltitude(int lAltitude1, int lAltitude2)
        {
            try
            {
                return ((lAltitude1 > lAltitude2) ? lAltitude1 : lAltitude2);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return 0;
        }
    }
}
