/*
 * Checks that the production geodatabase holds the feature classes and fields that ATS route
 * processing reads, and reshapes comma-separated route ident lists. Each Check method opens a
 * class through the production workspace and shows a warning when the class is absent. It then
 * passes a fixed field list to Utilities.GetFieldsValid and turns a MissingFieldException into a
 * message naming the field and class. Two checks move on to a second class when ATSRoutes lacks a
 * field. The ident helpers build on each other: CountChars and GetIdentFromList feed
 * CombineIdents.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Registered for COM with a fixed GUID and no generated class interface; every member is
    /// static and no state is kept between calls.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("CA8CBE14-CE83-497F-8CCE-925263B8423B")]
    [ComVisible(true)]
    public class ATSDBUtils
    {
        /// <summary>
        /// Must stay one character: CountChars and GetIdentFromList compare single characters
        /// against it, so a longer delimiter would never match there.
        /// </summary>
        private const string m_sDELIMITER  = ",";

        #region Public Functions:

        #region CheckTStatus
        /// <summary>
        /// Returns true only when ATSRoutes exists and GetFieldsValid accepts the ten listed
        /// fields. A missing class or field shows a warning and returns false, and any other
        /// exception goes to ExceptionHandler and also yields false.
        /// </summary>
        public static bool CheckTStatus()
        {
            IFeatureClass pFC = null;

            try
            {
                pFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace,
                                                                      "ATSRoutes");
                // A null result means the class is not in the workspace; the warning names both
                // the class and the workspace path.
                if (pFC == null)
                {
                    MessageBox.Show(string.Format(Properties.Resources.FCNotExistsMessage,
                                                  "ATSRoutes",
                                                  AeroReferenceUtilities.ProductionDatabase.Workspace.PathName),
                                    Properties.Resources.ATSStatus, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // GetFieldsValid reports an absent name by throwing MissingFieldException, and its
                // Message is used as the field name in the warning below.
                var sFields = new[] { "wpt1_key", "wpt2_key", "ats_ident", "t_flag", "min_alt_east", "min_alt_west", "lower_limit", "upper_limit", "maa", "direction" };
                try
                {
                    return Utilities.GetFieldsValid(pFC.Fields, sFields);
                }
                catch (MissingFieldException ex)
                {
                    MessageBox.Show(string.Format(Properties.Resources.MissingFieldMessage, ex.Message, "ATSRoutes"));
                    return false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(ATSDBUtils).Namespace, ex);
            }
            finally
            {
                // Runs after the early returns inside the try as well, so the COM reference is
                // released on those exits too.
                if (pFC != null)
                {
                    Marshal.ReleaseComObject(pFC);
                    pFC = null;
                }
            }
            return false;
        }

        #endregion


        #region CheckATSIdent
        /// <summary>
        /// Same pattern as CheckTStatus with a different field list and dialog caption; only
        /// ATSRoutes is checked.
        /// </summary>
        public static bool CheckATSIdent()
        {
            IFeatureClass pFC = null;

            try
            {
                pFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace,
                                                                      "ATSRoutes");
                if (pFC == null)
                {
                    MessageBox.Show(string.Format(Properties.Resources.FCNotExistsMessage,
                                                  "ATSRoutes",
                                                  AeroReferenceUtilities.ProductionDatabase.Workspace.PathName),
                                    Properties.Resources.ATSIdentCon, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                var sFields = new[] { "wpt1_key", "wpt2_key", "ats_ident", "client_key", "ident_concat", "freq_class", "lower_limit", "upper_limit", "MidSegLabelStatus", "ChartType" };
                try
                {
                    return Utilities.GetFieldsValid(pFC.Fields, sFields);
                }
                catch (MissingFieldException ex)
                {
                    MessageBox.Show(string.Format(Properties.Resources.MissingFieldMessage, ex.Message, "ATSRoutes"));
                    return false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(ATSDBUtils).Namespace, ex);
            }
            finally
            {
                if (pFC != null)
                {
                    Marshal.ReleaseComObject(pFC);
                    pFC = null;
                }
            }
            return false;
        }
        #endregion


        #region CheckATSTotalDistance
        /// <summary>
        /// Same pattern for the eight listed fields under the ATSTotDist caption.
        /// </summary>
        public static bool CheckATSTotalDistance()
        {
            IFeatureClass pFC = null;

            try
            {
                pFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace,
                                                                      "ATSRoutes");
                if (pFC == null)
                {
                    MessageBox.Show(string.Format(Properties.Resources.FCNotExistsMessage,
                                                  "ATSRoutes",
                                                  AeroReferenceUtilities.ProductionDatabase.Workspace.PathName),
                                    Properties.Resources.ATSTotDist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                var sFields = new[] { "wpt1_key", "wpt2_key", "ats_ident", "client_key", "total_dist", "distance", "MidSegLabelStatus", "ChartType" };
                try
                {
                    return Utilities.GetFieldsValid(pFC.Fields, sFields);
                }
                catch (MissingFieldException ex)
                {
                    MessageBox.Show(string.Format(Properties.Resources.MissingFieldMessage, ex.Message, "ATSRoutes"));
                    return false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(ATSDBUtils).Namespace, ex);
            }
            finally
            {
                if (pFC != null)
                {
                    Marshal.ReleaseComObject(pFC);
                    pFC = null;
                }
            }
            return false;
        }
        #endregion


        #region CheckATSBdryLowerLimit
        /// <summary>
        /// Checks ATSRoutes first. When all five fields are present it returns GetFieldsValid's
        /// result and AirBoundaryArea is never opened. If a field is missing, the warning is still
        /// shown, and the return value then depends only on whether AirBoundaryArea exists and has
        /// a lower_alt field.
        /// </summary>
        public static bool CheckATSBdryLowerLimit()
        {
            IFeatureClass pFC = null;

            try
            {
                pFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace,
                                                                      "ATSRoutes");
                if (pFC == null)
                {
                    MessageBox.Show(string.Format(Properties.Resources.FCNotExistsMessage,
                                                  "ATSRoutes",
                                                  AeroReferenceUtilities.ProductionDatabase.Workspace.PathName),
                                    Properties.Resources.ATSBdryLL, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                var sFields = new[] { "ats_ident", "client_key", "BdryLowerLimit",
                                      "fc_subtype", "ChartType" };
                try
                {
                    return Utilities.GetFieldsValid(pFC.Fields, sFields);
                }
                catch (MissingFieldException ex)
                {
                    MessageBox.Show(string.Format(Properties.Resources.MissingFieldMessage, ex.Message, "ATSRoutes"));
                    // The first class is released here because pFC is about to be reassigned, and
                    // the finally block only sees whichever class pFC holds last.
                    if (pFC != null)
                    {
                        Marshal.ReleaseComObject(pFC);
                        pFC = null;
                    }
                    pFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(
                        AeroReferenceUtilities.ProductionDatabase.Workspace, "AirBoundaryArea");
                    if (pFC == null)
                    {
                        MessageBox.Show(string.Format(Properties.Resources.FCNotExistsMessage,
                                                      "AirBoundaryArea",
                                                      AeroReferenceUtilities.ProductionDatabase.Workspace.PathName),
                                        Properties.Resources.ATSBdryLL, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    // FindField returns -1 for an absent field, so this one-field test takes the
                    // place of GetFieldsValid for the boundary class.
                    if (pFC.Fields.FindField("lower_alt") == -1)
                    {
                        MessageBox.Show(string.Format(Properties.Resources.MissingFieldMessage, "lower_alt", "AirBoundaryArea"));
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(ATSDBUtils).Namespace, ex);
            }
            finally
            {
                if (pFC != null)
                {
                    Marshal.ReleaseComObject(pFC);
                    pFC = null;
                }
            }
            return false;
        }
        #endregion


        #region CheckATSNR
        /// <summary>
        /// Works like CheckATSBdryLowerLimit. A field missing from ATSRoutes is reported, and the
        /// answer then comes from checking fc_subtype and client_key on Waypoints. Waypoints is not
        /// opened when ATSRoutes passes.
        /// </summary>
        public static bool CheckATSNR()
        {
            IFeatureClass pFC = null;

            try
            {
                pFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace,
                                                                      "ATSRoutes");
                if (pFC == null)
                {
                    MessageBox.Show(string.Format(Properties.Resources.FCNotExistsMessage,
                                                  "ATSRoutes",
                                                  AeroReferenceUtilities.ProductionDatabase.Workspace.PathName),
                                    Properties.Resources.ATSPopNR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                var sFields = new[] { "wpt1_key", "wpt2_key", "no_rpt", "wpt1_desc_3",
                                      "wpt2_desc_3", "Direction" };
                try
                {
                    return Utilities.GetFieldsValid(pFC.Fields, sFields);
                }
                catch (MissingFieldException ex)
                {
                    MessageBox.Show(string.Format(Properties.Resources.MissingFieldMessage, ex.Message, "ATSRoutes"));
                    if (pFC != null)
                    {
                        Marshal.ReleaseComObject(pFC);
                        pFC = null;
                    }
                    pFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(
                        AeroReferenceUtilities.ProductionDatabase.Workspace, "Waypoints");
                    if (pFC == null)
                    {
                        MessageBox.Show(string.Format(Properties.Resources.FCNotExistsMessage,
                                                      "Waypoints",
                                                      AeroReferenceUtilities.ProductionDatabase.Workspace.PathName),
                                        Properties.Resources.ATSPopNR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    var sFields2 = new[] { "fc_subtype", "client_key" };
                    // A field missing from Waypoints as well gives a second warning and false.
                    try
                    {
                        return Utilities.GetFieldsValid(pFC.Fields, sFields2);
                    }
                    catch (MissingFieldException ex2)
                    {
                        MessageBox.Show(string.Format(Properties.Resources.MissingFieldMessage, ex2.Message, "Waypoints"));
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(ATSDBUtils).Namespace, ex);
            }
            finally
            {
                if (pFC != null)
                {
                    Marshal.ReleaseComObject(pFC);
                    pFC = null;
                }
            }
            return false;
        }
        #endregion


        #region CountChars
        /// <summary>
        /// Counts occurrences of a one-character string by taking the character at each position as
        /// a substring, so a CharToCount longer than one character never matches and gives 0.
        /// Example: CountChars("A1,UA1,B2", ",") returns 2. An empty string returns 0, and a null
        /// string throws inside the try, which is handled and also returns 0.
        /// </summary>
        public static int CountChars(string sString, string CharToCount)
        {
            try
            {
                var nCount = 0;
                int n;
                for (n = 0; n <= sString.Length - 1; n++)
                {
                    // sString.Length - (sString.Length - n) reduces to n, so this takes the single
                    // character at position n.
                    if (sString.Substring(sString.Length - (sString.Length - n)).Substring(0, 1) == CharToCount)
                    {
                        nCount++;
                    }
                }

                return nCount;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(ATSDBUtils).Namespace, ex);
            }
            return 0;
        }

        #endregion


        #region GetIdentFromList
        /// <summary>
        /// Returns the ident at a 1-based Index by collecting characters until a delimiter closes
        /// the Index-th ident. The last ident has no closing delimiter, so it is returned after the
        /// loop, and the same happens for any Index that no delimiter reaches. For "AB,CD,EF",
        /// Index 1 gives "AB" and 3 gives "EF"; 0 or 7 also give "EF".
        /// </summary>
        public static string GetIdentFromList(string IdentList, int Index)
        {
            try
            {
                var nlen = IdentList.Length;
                var nPos = 0;
                var nIndex = 0;
                string sChar;
                var sIdent = string.Empty;
                for (nPos = 0; nPos <= nlen - 1; nPos++)
                {
                    sChar = IdentList.Substring(IdentList.Length - (nlen - nPos)).Substring(0, 1);
                    if (sChar == m_sDELIMITER)
                    {
                        nIndex++;
                        if (nIndex == Index)
                        {
                            return sIdent;
                        }

                        // Cleared only after the index check, so a matching ident is returned
                        // before being discarded.
                        sIdent = "";
                    }
                    else
                    {
                        sIdent += sChar;
                    }
                }

                return sIdent;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(ATSDBUtils).Namespace, ex);
            }
            return string.Empty;
        }

        #endregion


        #region GetIdentPosition
        // Returns +1 if Ident already exists in IdentList, -1 otherwise
        public static int GetIdentPosition(string IdentList, string Ident)
        {
            // Case is ignored because both the list and Ident are upper-cased, but surrounding
            // spaces are kept, so "A1, B2" does not contain "B2". A null argument throws inside
            // the try and gives -1.
            try
            {
                var nlen = IdentList.Length;
                var IdentArr = IdentList.ToUpper().Split(m_sDELIMITER.ToCharArray());
                var listOfIdent = IdentArr.OfType<string>().ToList();

                return listOfIdent.Contains(Ident.ToUpper()) ? 1 : -1;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(ATSDBUtils).Namespace, ex);
            }
            return -1;
        }

        #endregion


        #region CombineIdents

        /// <summary>
        /// Merges pairs in which the shorter ident appears inside the longer one starting at its
        /// second character. Each pair is written as the shorter ident's first letter, a slash and
        /// the longer ident. Unpaired idents follow in list order, and every piece is preceded by a
        /// space. Example: in "A1,UA1,B2", "UA1".IndexOf("A1") is 1, so the pair becomes " A/UA1",
        /// both slots are cleared, and B2 is appended, giving " A/UA1 B2".
        /// </summary>
        public static string CombineIdents(string IdentList)
        {
            try
            {
                // Holds up to 49 idents. A list with more throws IndexOutOfRangeException in the
                // fill loop, which the catch handles before null is returned.
                var sIdentArr = new string[49];             // Array of less than 50 items
                var nCnt = CountChars(IdentList, m_sDELIMITER) + 1; // Number of idents in the list
                int i;
                for (i = 0; i <= nCnt - 1; i++)
                {
                    sIdentArr[i] = GetIdentFromList(IdentList, i + 1);
                }

                // A single ident is returned unchanged, without the leading space that a merged
                // result carries.
                if (nCnt == 1)
                {
                    return IdentList;
                }

                string sIdent, sIdent2;
                int j;
                var sNewIdents = string.Empty;

                for (i = 0; i <= nCnt - 1; i++)
                {
                    sIdent = sIdentArr[i];
                    // Empty slots are skipped, both those cleared by earlier pairings and empty
                    // entries such as the middle of "A1,,B2".
                    if (!string.IsNullOrEmpty(sIdent))
                    {
                        for (j = 0; j <= nCnt - 1; j++)
                        {
                            if (j != i)
                            {
                                sIdent2 = sIdentArr[j];
                                if (!string.IsNullOrEmpty(sIdent2))
                                {
                                    if (sIdent2.Length > sIdent.Length)
                                    {
                                        // IndexOf + 1 == 2 means the first occurrence starts at
                                        // index 1, so the longer ident must be one leading
                                        // character followed by the shorter ident.
                                        if (sIdent2.IndexOf(sIdent) + 1 == 2)
                                        {
                                            sNewIdents = sNewIdents + " " + sIdent.Substring(0, 1) + "/" + sIdent2;
                                            sIdentArr[j] = "";
                                            sIdentArr[i] = "";
                                        }
                                    }
                                    else
                                    {
                                        // Equal-length pairs also land in this branch, but an
                                        // ident cannot occur at index 1 of one no longer than
                                        // itself. Only a longer sIdent can match here, so
                                        // duplicates such as "A1,A1" stay separate.
                                        if (sIdent.IndexOf(sIdent2) + 1 == 2)
                                        {
                                            sNewIdents = sNewIdents + " " + sIdent2.Substring(0, 1) + "/" + sIdent;
                                            sIdentArr[j] = "";
                                            sIdentArr[i] = "";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Whatever was not paired is appended after all merged pairs, in its original
                // order.
                for (i = 0; i <= nCnt - 1; i++)
                {
                    if (!string.IsNullOrEmpty(sIdentArr[i]))
                    {
                        sNewIdents = sNewIdents + " " + sIdentArr[i];
                    }
                }

                return sNewIdents;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(ATSDBUtils).Namespace, ex);
            }
            return null;
        }

        #endregion


        #endregion
    }
}
