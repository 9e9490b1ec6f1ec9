/*
 * Maps special exclusion text to aeroSpecialExclusions values and tests geodatabase rows against
 * them. IsRowSpecialExcluded finds the Special_Exclusion and Product fields, reads both values and
 * passes them to IsSpecialExcluded. IsSpecialExcluded turns the product text into an exclusion
 * code through the static GetExclusionCode and compares it with the row's exclusion. Each method
 * reports errors through ExceptionHandler and then returns a fallback of None or false instead of
 * throwing.
 */
using System;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo
{

    [ComVisible(true),
     Guid("18E76EBE-CBDF-41D5-A0C1-DA1B4DA9C4D7"), ClassInterface(ClassInterfaceType.None)]
    public class CartoEnv
    {
        public static aeroSpecialExclusions GetExclusionCode(string strExclusionString)
        {
            try
            {
                // Matching ignores case and surrounding spaces, so " termproc " yields TermProc. A
                // null string throws here and, like an unknown string, ends in the catch and the
                // None return below.
                switch (strExclusionString.ToUpper().Trim())
                {
                    case "ENROUTE":
                        return aeroSpecialExclusions.Enroute;
                    case "AACDTD":
                        return aeroSpecialExclusions.AACDTD;
                    case "AP1B":
                        return aeroSpecialExclusions.AP1B;
                    case "TERMPROC":
                        return aeroSpecialExclusions.TermProc;
                    case "NONE":
                        return aeroSpecialExclusions.None;
                    case "ASM":
                        return aeroSpecialExclusions.ASM;
                    case "CFMU":
                        return aeroSpecialExclusions.CFMU;
                    case "CRCO":
                        return aeroSpecialExclusions.CRCO;
                    default:
                        throw new ArgumentException(string.Format("Unexpected special exclusion string: {0}", strExclusionString), strExclusionString);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(CartoEnv).Namespace, ex);
            }
            return aeroSpecialExclusions.None;
        }

        /// <summary>
        /// Determines if a row is special excluded for its product
        /// </summary>
        public bool IsRowSpecialExcluded(IRow pRow, long lSpecialExclusionIdx = (-999), long lProductIdx = (-999))
        {
            try
            {
                // -999 means the caller passed no index, so the field is looked up by name; a
                // caller that already knows the indexes can pass them and skip both lookups.
                if (lSpecialExclusionIdx == -999)
                    lSpecialExclusionIdx = pRow.Fields.FindField("Special_Exclusion");

                if (lProductIdx == -999)
                    lProductIdx = pRow.Fields.FindField("Product");

                // FindField gives -1 for a missing field, so a row without either field is never
                // excluded.
                if (lSpecialExclusionIdx == -1 || lProductIdx == -1)
                    return false;

                if (pRow.get_Value(Convert.ToInt32(lSpecialExclusionIdx)) == null || pRow.get_Value(Convert.ToInt32(lProductIdx)) == null)
                    return false;

                return IsSpecialExcluded((aeroSpecialExclusions)pRow.get_Value(Convert.ToInt32(lSpecialExclusionIdx)), pRow.get_Value(Convert.ToInt32(lProductIdx)).ToString());

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(CartoEnv).Namespace, ex);
            }
            return false;
        }

        /// <summary>determines if an exclusion is set.</summary>
        /// <param name="enumSpecialExclusion">Special Exclusion Enum.</param>
        /// <param name="strProduct">Product.</param>
        /// <returns>true if the exclusion equates to the passed product.</returns>
        public bool IsSpecialExcluded(aeroSpecialExclusions enumSpecialExclusion, string strProduct)
        {
            try
            {
                // A product such as "CFMU" matches only the CFMU exclusion. Product text that maps
                // to no code is reported by GetExclusionCode and becomes None, so it matches a
                // None exclusion.
                if (enumSpecialExclusion == CartoEnv.GetExclusionCode(strProduct))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(CartoEnv).Namespace, ex);
            }
            return false;
        }
    }
}
