/*
 * Picks one on-route point among the features a spatial filter selects and marks the rest
 * off-route, or marks a lone feature as single. UpdateClassification walks an update cursor and
 * keeps the current champion in pMOffPointFeat. Each feature is compared against it by subtype-3
 * status, then by route-type rank from CompareRouteTypes and GetRouteTypeNumber, then by point
 * number and letter. Losers are stored as off-route with a LastUpdate time, the final champion is
 * stored as on-route, and the caller's dictionary collects every key seen.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Registered for COM with a fixed GUID and no generated class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("2D299883-A081-4C34-8A25-FA3398192B25")]
    [ComVisible(true)]
    public class AeroPostLoadUtilities
    {
        private AeroLogPaths aeroLogPath = new AeroLogPaths();

        public AeroPostLoadUtilities()
        {
        }

        #region Class Classification

        /// <summary>
        /// The index arguments are field positions in pFC for class, key, point number, point
        /// letter, route type, subtype and point ID. dicKeys is only added to, so keys already
        /// present keep their value. Failures go to ExceptionHandler, and Store calls made before a
        /// failure stay in place.
        /// </summary>
        public static void UpdateClassification(IFeatureClass pFC,
                                                    ISpatialFilter pSF,
                                                    Dictionary<string, int> dicKeys,
                                                    int lClassIndx,
                                                    int lKeyIndx,
                                                    int lNumIdentIndx,
                                                    int lStrIdentIndx,
                                                    int lRouteTypeIndx,
                                                    int lSubtypeIndx,
                                                    int lPointIDIndx)
        {
            var pFeat = default(IFeature);
            var pMOnPointFeat = default(IFeature);
            var pMOffPointFeat = default(IFeature);
            IFeatureCursor pSearchCursor = null;
            IFeatureCursor pFC_Cursor = null;
            int lRetVal;

            try
            {
                // The update cursor supplies every challenger. Recycling is off, so each fetched
                // feature is a separate object that can be held as champion.
                pFC_Cursor = pFC.Update(pSF, false);
                // Convert.ToInt16 throws OverflowException above 32767 features, which ends the
                // run in the catch.
                var nCount = Convert.ToInt16(pFC.FeatureCount(pSF));
                if (pFeat != null)
                {
                    Marshal.ReleaseComObject(pFeat);
                    pFeat = null;
                }
                pFeat = pFC_Cursor.NextFeature();
                if (pFeat != null)
                {

                    int lUpdateAttrIndx;

                    // The class needs a LastUpdate field; otherwise FindField gives -1 and the
                    // set_Value calls fail into the catch.
                    lUpdateAttrIndx = pFeat.Fields.FindField("LastUpdate");

                    // A filter matching one feature has no competitor. Its key is recorded with 0,
                    // and it is set to single unless its class value is already 0 (a null class
                    // reads as -1 and is updated). The finally block still releases it.
                    if (nCount == 1)
                    {
                        if (!dicKeys.ContainsKey(pFeat.Value[lKeyIndx].ToString()))
                        {
                            dicKeys.Add(pFeat.Value[lKeyIndx].ToString(), 0);
                        }
                        lRetVal = SummaryTableUtilities.GetValue<int>(pFeat, lClassIndx, -1);
                        if (lRetVal != 0)
                        {
                            pFeat.set_Value(lUpdateAttrIndx, DateTime.Now);
                            pFeat.set_Value(lClassIndx, aeroMTRPointPosition.aeroMTRPointPositionSingle);
                            pFeat.Store();
                        }
                        return;
                    }
                    if (pSearchCursor != null)
                    {
                        Marshal.ReleaseComObject(pSearchCursor);
                        pSearchCursor = null;
                    }
                    // A separate search over the same filter looks for a feature already classed
                    // on-route, and the last one found becomes the starting champion.
                    pSearchCursor = pFC.Search(pSF, false);
                    if (pMOnPointFeat != null)
                    {
                        Marshal.ReleaseComObject(pMOnPointFeat);
                        pMOnPointFeat = null;
                    }
                    pMOnPointFeat = pSearchCursor.NextFeature();
                    while (pMOnPointFeat != null)
                    {
                        if (SummaryTableUtilities.GetValue<int>(pMOnPointFeat, lClassIndx, -1) ==
                            (int)aeroMTRPointPosition.aeroMTRPointPositionOnroute)
                        {
                            pMOffPointFeat = pMOnPointFeat;
                        }
                        pMOnPointFeat = pSearchCursor.NextFeature();
                    }
                    /* If OnRoute point is not found on Start/End point, use the first point found in results. */
                    if (pMOffPointFeat == null)
                    {
                        // The first feature of the update cursor then meets itself as the loop's
                        // first challenger.
                        pMOffPointFeat = pFeat;
                    }

                    // The champion's values are cached for comparison and are all replaced
                    // together whenever the champion changes.
                    var bIsMOnFeatStartOrEndPoint = IsStartPoint(pMOffPointFeat, lSubtypeIndx);

                    var sMOnFeatRouteType = pMOffPointFeat.Value[lRouteTypeIndx].ToString();
                    var lMOnFeatPointNum = Convert.ToInt32(pMOffPointFeat.Value[lNumIdentIndx]);
                    string sMOnFeatPointLetter;
                    if (Utilities.GetValueIsNull(pMOffPointFeat.Value[lStrIdentIndx]))
                    {
                        sMOnFeatPointLetter = string.Empty;
                    }
                    else
                    {
                        sMOnFeatPointLetter = pMOffPointFeat.Value[lStrIdentIndx].ToString();
                    }

                    do
                    {
                        // Keys seen in a multi-feature run are recorded with 1, while a key added
                        // earlier keeps its old value.
                        if (!dicKeys.ContainsKey(pFeat.Value[lKeyIndx].ToString()))
                        {
                            dicKeys.Add(pFeat.Value[lKeyIndx].ToString(), 1);
                        }

                        var bIsOnFeatStartOrEndPoint = IsStartPoint(pFeat, lSubtypeIndx);
                        var sOnFeatRouteType = pFeat.Value[lRouteTypeIndx].ToString();
                        var lOnFeatPointNum = Convert.ToInt32(pFeat.Value[lNumIdentIndx]);
                        string sOnFeatPointLetter;
                        if (Utilities.GetValueIsNull(pFeat.Value[lStrIdentIndx]))
                        {
                            sOnFeatPointLetter = string.Empty;
                        }
                        else
                        {
                            sOnFeatPointLetter = pFeat.Value[lStrIdentIndx].ToString();
                        }

                        var bCheckRuleVar = false;
                        var bResetMOnPoint = false;

                        // Subtype 3 outranks everything else. A subtype-3 champion faces the
                        // ranking rules only from another subtype-3 feature, and a subtype-3
                        // challenger replaces any champion that is not subtype 3. Example: a
                        // subtype-5 champion against a subtype-3 challenger resets without
                        // comparing route types.
                        if (bIsMOnFeatStartOrEndPoint)
                        {
                            if (bIsOnFeatStartOrEndPoint)
                            {
                                bCheckRuleVar = true;
                            }
                        }
                        else if (bIsOnFeatStartOrEndPoint)
                        {
                            bResetMOnPoint = true;
                        }
                        else
                        {
                            bCheckRuleVar = true;
                        }

                        if (bCheckRuleVar)
                        {
                            // A challenger that ranks higher becomes the new champion; a
                            // lower-ranked one does not. Only equal ranks fall through to the
                            // tie rules.
                            switch (CompareRouteTypes(sMOnFeatRouteType, sOnFeatRouteType))
                            {
                                case -1:
                                    break;
                                case 1:
                                    bResetMOnPoint = true;
                                    break;
                                case 0: // Both points have the same route-type
                                    // With equal route types, a challenger with the champion's
                                    // point ID wins when the champion's subtype is above 3 and its
                                    // own is below 4. This only sets the flag; the rules below can
                                    // also set it but never clear it.
                                    if (pFeat.Value[lPointIDIndx].ToString() ==
                                        pMOffPointFeat.Value[lPointIDIndx].ToString() &&
                                        Convert.ToInt32(pMOffPointFeat.Value[lSubtypeIndx]) > 3 &&
                                        Convert.ToInt32(pFeat.Value[lSubtypeIndx]) < 4)
                                    {
                                        bResetMOnPoint = true;
                                    }
                                    // A lower point number wins. With equal numbers, an unlettered
                                    // challenger beats a lettered champion, and an unlettered
                                    // champion is never displaced on letters. Example: champion 7
                                    // vs challenger 5 resets, champion 5B vs challenger 5 resets,
                                    // champion 5 vs challenger 5A does not.
                                    if (bCheckRuleVar)
                                    {
                                        /* Use the point with the lower identifier */
                                        if (lOnFeatPointNum < lMOnFeatPointNum)
                                        {
                                            /* First compare the position numbers */
                                            bResetMOnPoint = true;
                                        }
                                        else if (lOnFeatPointNum == lMOnFeatPointNum && sMOnFeatPointLetter != "")
                                        {
                                            /* If position numbers are same then compare position letters." */
                                            if (sOnFeatPointLetter == "")
                                            {
                                                bResetMOnPoint = true;
                                            }
                                            else if (sOnFeatPointLetter != sMOnFeatPointLetter)
                                            {
                                                // string.Compare uses the current culture; a
                                                // negative result means the challenger's letter
                                                // sorts first, so 5A displaces 5B.
                                                if (string.Compare(sOnFeatPointLetter, sMOnFeatPointLetter) < 0)
                                                {
                                                    bResetMOnPoint = true;
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                        }

                        if (bResetMOnPoint)
                        {
                            /* Re-consider off-route candidate as on-route, and re-consider on-route as off-route */
                            if (pMOffPointFeat != null)
                            {
                                var dClass = SummaryTableUtilities.GetValue<int>(pMOffPointFeat, lClassIndx, -1);

                                // Class value 2 is never overwritten with off-route, whether the
                                // feature is a displaced champion or a losing challenger.
                                if (dClass != 2)
                                {
                                    pMOffPointFeat.set_Value(lUpdateAttrIndx, DateTime.Now);
                                    pMOffPointFeat.set_Value(lClassIndx, aeroMTRPointPosition.aeroMTRPointPositionOffroute);
                                    pMOffPointFeat.Store();
                                }
                                // Released here because pMOffPointFeat is about to point to the
                                // challenger, and finally only releases the last champion.
                                Marshal.ReleaseComObject(pMOffPointFeat);
                                pMOffPointFeat = null;
                            }
                            pMOffPointFeat = pFeat;
                            bIsMOnFeatStartOrEndPoint = bIsOnFeatStartOrEndPoint;
                            sMOnFeatRouteType = sOnFeatRouteType;
                            lMOnFeatPointNum = lOnFeatPointNum;
                            sMOnFeatPointLetter = sOnFeatPointLetter;
                        }
                        else
                        {
                            var dClass = SummaryTableUtilities.GetValue<int>(pFeat, lClassIndx, -1);
                            if (dClass != 2)
                            {
                                pFeat.set_Value(lUpdateAttrIndx, DateTime.Now);
                                pFeat.set_Value(lClassIndx, aeroMTRPointPosition.aeroMTRPointPositionOffroute);
                                pFeat.Store();
                            }
                        }

                        pFeat = pFC_Cursor.NextFeature();
                    } while (pFeat != null);

                    // After all features are compared, the surviving champion is stored as
                    // on-route unless its class value is already 1.
                    var dRetVal = SummaryTableUtilities.GetValue<int>(pMOffPointFeat, lClassIndx, -1);
                    if (dRetVal != 1)
                    {
                        pMOffPointFeat.set_Value(lUpdateAttrIndx, DateTime.Now);
                        pMOffPointFeat.set_Value(lClassIndx, aeroMTRPointPosition.aeroMTRPointPositionOnroute);
                        pMOffPointFeat.Store();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, ex);
            }
            finally
            {
                // pFeat is null after a full loop, so this release matters on the single-feature
                // return or after an exception.
                if (pFeat != null)
                {
                    Marshal.ReleaseComObject(pFeat);
                    pFeat = null;
                }
                if (pMOnPointFeat != null)
                {
                    Marshal.ReleaseComObject(pMOnPointFeat);
                    pMOnPointFeat = null;
                }
                if (pMOffPointFeat != null)
                {
                    Marshal.ReleaseComObject(pMOffPointFeat);
                    pMOffPointFeat = null;
                }
                if (pFC_Cursor != null)
                {
                    Marshal.ReleaseComObject(pFC_Cursor);
                    pFC_Cursor = null;
                }
                if (pSearchCursor != null)
                {
                    Marshal.ReleaseComObject(pSearchCursor);
                    pSearchCursor = null;
                }
            }
        }
        #endregion

        #region Public utility functions

        /// <summary>
        /// Joins the debug log directory from AeroLogPaths with a file name kept in resources,
        /// adding no separator; an exception gives an empty string.
        /// </summary>
        public static string GetATSTStatusUpdateLogFilePath()
        {
            string sPath = string.Empty;
            try
            {
                sPath = AeroLogPaths.GetDebugLogPath() + Properties.Resources.AeroUpdateTStatus;
                return sPath;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, ex);
                return string.Empty;
            }
        }
        #endregion

        #region Bool Functions

        /// <summary>
        /// Only subtype value 3 counts. A null subtype makes Convert.ToInt32 throw, which is
        /// handled and treated as false.
        /// </summary>
        private static bool IsStartPoint(IFeature pFeat, int lSubtypeIndx)
        {
            try
            {
                if (Convert.ToInt32(pFeat.Value[lSubtypeIndx]) == 3)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, ex);
                return false;
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Returns 1 when the challenger's route type ranks higher, -1 when the champion's does and
        /// 0 on a tie. Example: champion "IR" (0) against challenger "SR" (2) returns 1, so the
        /// challenger takes over.
        /// </summary>
        private static short CompareRouteTypes(string sChampRouteType, string sChallengerRouteType)
        {
            try
            {
                var nCompare = GetRouteTypeNumber(sChampRouteType);
                var nChallenger = GetRouteTypeNumber(sChallengerRouteType);
                if (nCompare > nChallenger)
                {
                    return -1;
                }
                if (nCompare < nChallenger)
                {
                    return 1;
                }
                return 0;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, ex);
                return 0;
            }
        }

        /// <summary>
        /// Ranks SR above VR above IR. Any other value, including null or a different case such as
        /// "ir", gets -1 and ranks below all three, so two unknown types tie.
        /// </summary>
        private static short GetRouteTypeNumber(string sRouteType)
        {
            try
            {
                switch (sRouteType)
                {
                    case "IR":
                        return 0;
                    case "VR":
                        return 1;
                    case "SR":
                        return 2;
                }
                return -1;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, ex);
                return -1;
            }
        }
        #endregion

    }
}
