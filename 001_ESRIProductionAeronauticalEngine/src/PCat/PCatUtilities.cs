/*
 * Derives facts about a PCat instance from its related areas of interest and its product: the
 * first AOI, that AOI's shape, and a one-letter chart type. GetPCatInstanceGeometry and
 * GetChartType both go through GetPCatAOIFromInstance, so "first AOI" always means the item at
 * index 0. Every method catches its own exceptions, passes them to
 * ExceptionHandler.HandleException under this class's namespace, and then returns the value it
 * held at that point, so callers get null or a string instead of an exception.
 */
using System;
using System.Linq;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aeronautical.Engine.PCat
{
    /// <summary>
    /// This class contains PCat specific utility methods.
    /// </summary>
    class PCatUtilities
    {
        // Returns the first available AOI from the specified PCat Instance.
        public static IPCatAOI GetPCatAOIFromInstance(IPCatInstance pPCatInstance)
        {
            IPCatAOI pPCatAOI = null;
            try
            {
                if (pPCatInstance != null)
                {
                    IPCatAOICollection pPCatAOICollection = pPCatInstance.RelatedAOIs;
                    // A missing or empty AOI collection leaves the result null, and no AOI other
                    // than the one at index 0 is ever looked at.
                    if (pPCatAOICollection != null && pPCatAOICollection.Count > 0)
                    {
                        pPCatAOI = pPCatAOICollection.Item(0);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(PCatUtilities).Namespace, ex);
            }
            return pPCatAOI;
        }

        // Returns Shape from the first available AOI from the specified PCat Instance.
        public static IGeometry GetPCatInstanceGeometry(IPCatInstance pPCatInstance)
        {
            // Stays null when the instance is null, has no AOIs, or the lookup fails.
            IGeometry pPCatInstanceGeometry = null;
            try
            {
                IPCatAOI pContourAOI = GetPCatAOIFromInstance(pPCatInstance);
                if (pContourAOI != null)
                {
                    pPCatInstanceGeometry = pContourAOI.Shape;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(PCatUtilities).Namespace, ex);
            }
            return pPCatInstanceGeometry;
        }

        //Returns the chart type (HIGH/LOW/BOTH), which is a field in a TPP/RNP Chart instance.
        public static string GetChartType(IPCatInstance pPCatInstance)
        {
            string strType = "";
            // Records whether a step produced B, H or L; each later step runs only while this is
            // false.
            bool bReturned = false;
            try
            {
                // Try to get the chartType from AOIType.
                IPCatAOI pContourAOI = GetPCatAOIFromInstance(pPCatInstance);
                // Step one uses the AOI type name exactly as stored, so it must already be upper
                // case: for example "high" is not matched here and falls through to the
                // description.
                if (pContourAOI != null && pContourAOI.AOIType != null)
                {
                    // Assigned before the match, so strType keeps the raw name when nothing
                    // matches, until a later step replaces it.
                    strType = pContourAOI.AOIType.Name;
                    bReturned = true;
                    switch (strType)
                    {
                        case "B":
                        case "BOTH":
                            strType = "B";
                            break;
                        case "H":
                        case "HIGH":
                            strType = "H";
                            break;
                        case "L":
                        case "LOW":
                            strType = "L";
                            break;
                        default:
                            bReturned = false;
                            break;
                    }
                }

                // Try to get the chartType from pPCatInstance.Description.
                if (!bReturned)
                {
                    // Step two upper-cases the description first, so "Low" becomes "LOW" and
                    // yields "L".
                    bReturned = true;
                    // A null instance throws here and the method returns the empty
                    // string.
                    switch ((pPCatInstance.Description ?? "").ToUpper())
                    {
                        case "B":
                        case "BOTH":
                            strType = "B";
                            break;
                        case "H":
                        case "HIGH":
                            strType = "H";
                            break;
                        case "L":
                        case "LOW":
                            strType = "L";
                            break;
                        default:
                            bReturned = false;
                            break;
                    }
                }

                // Try to get the chartType from ProductType.
                if (!bReturned)
                {
                    // Step three always ends with a value: an unknown product type name, a missing
                    // product or a missing product type all give "B".
                    IPCatProduct pProduct = pPCatInstance.ParentProduct;
                    if (pProduct != null && pProduct.ProductType != null)
                    {
                        strType = pProduct.ProductType.Name.ToUpper();
                        switch (strType)
                        {
                            case "B":
                            case "BOTH":
                                strType = "B";
                                break;
                            case "H":
                            case "HIGH":
                                strType = "H";
                                break;
                            case "L":
                            case "LOW":
                                strType = "L";
                                break;
                            default:
                                strType = "B";
                                break;
                        }
                    }
                    else
                    {
                        strType = "B";
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception, strType is returned as it stood when the exception was raised.
                ExceptionHandler.HandleException(typeof(PCatUtilities).Namespace, ex);
            }
            return strType;
        }
    }
}
