/*
 * Reads one boundary feature's attributes and splits its name and sector text into the parts
 * before and after a boundary type code. All the work happens in the constructor. The fc_subtype
 * value picks a type code and a priority from two tables that share the same keys. The text fields
 * are cleaned, and the type code is refined: CTA can become OCA, and ARTCC can become ACC. The
 * refined code then selects a code list, and GetPrefixSuffix uses that list to cut Name into a
 * prefix and a postfix; Sector is cut the same way with the sector codes. GetPrefixSuffix relies
 * on GetNameBeforeUseCode and GetNameAfterUseCode, which are built on Before and After.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.AeroBoundaries
{
    /// <summary>
    /// Every property has a private setter and is filled only by the constructor, so an instance
    /// does not change after construction. If the constructor throws partway, the exception is
    /// handled there, and every property not yet assigned keeps its default: null strings, 0,
    /// false, or a null list.
    /// </summary>
    public class AirBoundaryArea_Line_Helper
    {
        public string TypeCode { get; private set; }
        public int FC_SubType { get; private set; }
        public string Name { get; private set; }
        public string CleanName { get; private set; }
        public string ICAO { get; private set; }
        public string Sector { get; private set; }
        /// <summary>
        /// Taken from m_ipPriorityDictionary by subtype. It is not updated when TypeCode is later
        /// changed to OCA or ACC, so an OCA keeps the CTA priority of 2.
        /// </summary>
        public int Priority { get; private set; }
        public bool HasSector { get; private set; }
        /// <summary>
        /// None for every type code other than ADIZ; for ADIZ, GetAdiz decides from keywords in
        /// Name.
        /// </summary>
        public AirBoundaryADIZ HasADIZ { get; private set; }

        public string NamePrefix { get; private set; }
        public string NamePostfix { get; private set; }
        public string SectorPrefix { get; private set; }
        public string SectorPostfix { get; private set; }

        public bool HasSectorText { get; private set; }
        public bool IsLeft { get; private set; }
        /// <summary>
        /// Holds values only for the RADAR type code; for every other type it is an empty list once
        /// the constructor completes.
        /// </summary>
        public List<string> Com_FreqList { get; private set; }

        #region Variables
        //-----------------------------------------------------
        //	Private Variables
        //-----------------------------------------------------
        private readonly List<string> m_sNameCodeList = new List<string>
                                                            {
                                                                " OCA",
                                                                " \\OCA",
                                                                " UIR",
                                                                "\\UIR",
                                                                " FIR",
                                                                "\\FIR",
                                                                " RADAR",
                                                                "\\RADAR",
                                                                " TCA",  
                                                                " TERMINAL CONTROL AREA",
                                                                "\\TCA",
                                                                " UTA",
                                                                "\\UTA",
                                                                " CTA",
                                                                " CONTROL AREA",
                                                                "\\CTA",
                                                                " AA",
                                                                "\\AA",
                                                                " ADIZ",
                                                                "\\ADIZ",
                                                                " LIZ",
                                                                "\\LIZ",
                                                                " ARTCC",
                                                                "\\ARTCC",
                                                                " ACC",
                                                                "\\ACC",
                                                                " ALTIMETER"
                                                            };

        /// <summary>
        /// Codes that mark sector text. They set HasSectorText and are also the code list used to
        /// split Sector. Matching is case-sensitive, so "sctr" does not match.
        /// </summary>
        private readonly List<string> m_sSectorCodeList = new List<string> { "SCTR ", " SCTR", " \\SCTR" };

        /// <summary>
        /// Maps fc_subtype to a type code. -99999, the default passed to GetValue, and -1 both map
        /// to an empty code. The keys match m_ipPriorityDictionary exactly, so when this lookup
        /// succeeds the priority lookup also succeeds. A subtype not listed here throws
        /// KeyNotFoundException in the constructor. Some subtypes share a code: 1 and 2 are CTA,
        /// and 9 and 10 are TCA.
        /// </summary>
        private readonly Dictionary<int, string> m_ipSubTypeDictionary = new Dictionary<int, string>
                                                             {
                                                                 {-99999, ""},
                                                                 {-1, ""},
                                                                 {0, "BufferZone"},
                                                                 {1, "CTA"},
                                                                 {2, "CTA"},
                                                                 {3, "AA"},
                                                                 {4, "ADIZ"},
                                                                 {5, "ARTCC"},
                                                                 {6, "ControlZone"},
                                                                 {7, "FIR"},
                                                                 {8, "RADAR"},
                                                                 {9, "TCA"},
                                                                 {10, "TCA"},
                                                                 {11, "UTA"},
                                                                 {12, "UIR"},
                                                                 {13, "Corridor"},
                                                                 {14, "Altimeter"},
                                                                 {15, "RVSM"},
                                                                 {16, "LTA"},
                                                                 {17, "SRA"},
                                                                 {18, "ModeC"},
                                                                 {19, "DisputedArea"}
                                                             };

        /// <summary>
        /// Priority by subtype. The empty codes, AA (3) and ControlZone (6) all get -1. The keys
        /// are the same as in the subtype table.
        /// </summary>
        private readonly Dictionary<int, int> m_ipPriorityDictionary = new Dictionary<int, int>
                                                             {
                                                                 {-99999, -1},
                                                                 {-1, -1},
                                                                 {0, 0},
                                                                 {1, 2},
                                                                 {2, 2},
                                                                 {3, -1},
                                                                 {4, 3},
                                                                 {5, 5},
                                                                 {6, -1},
                                                                 {7, 1},
                                                                 {8, 4},
                                                                 {9, 1},
                                                                 {10, 1},
                                                                 {11, 2},
                                                                 {12, 1},
                                                                 {13, 6},
                                                                 {14, 7},
                                                                 {15, 8},
                                                                 {16, 9},
                                                                 {17, 10},
                                                                 {18, 11},
                                                                 {19, 12}
                                                             };

        /// <summary>
        /// For each type code, lists the codes cut out of Name when it is split. Keys are compared
        /// case-insensitively, so the "Altimeter" code of subtype 14 finds the ALTIMETER entry.
        /// Types with no entry, such as BufferZone or Corridor, get an empty list, which leaves
        /// Name whole as the prefix. The OCA entry is reached only when a CTA is renamed, because
        /// no subtype maps to OCA directly.
        /// </summary>
        private readonly Dictionary<string, List<string>> m_ipCodeExcludeDictionary = new Dictionary<string, List<string>>
                                                                {
                                                                    {"CTA", new List<string> {" CTA", " CONTROL AREA", "\\CTA"}},
                                                                    {"OCA", new List<string> {" OCA", " \\OCA"}},
                                                                    {"UIR", new List<string> {" UIR", " \\UIR"}},
                                                                    {"FIR", new List<string> {" FIR", " \\FIR"}},
                                                                    {"RADAR", new List<string> {" RADAR", " \\RADAR"}},
                                                                    {"TCA", new List<string> {" TCA", " \\TCA", " TERMINAL CONTROL AREA"}},
                                                                    {"UTA", new List<string> {" UTA", " \\UTA"}},
                                                                    {"AA", new List<string> {" AA", " \\AA"}},
                                                                    {"ADIZ", new List<string> {" ADIZ", " \\ADIZ", " LIZ", "\\LIZ"}},
                                                                    {"ARTCC", new List<string> {" ARTCC", " \\ARTCC", " ACC", "\\ACC"}},
                                                                    {"ALTIMETER", new List<string> {" ALTIMETER", " \\ALTIMETER"}}
                                                                };

        #endregion

		#region Constructor

        /// <summary>
        /// Parse a BoundaryArea Feature.
        /// </summary>
        /// <param name="ipFeature"></param>
        /// <param name="ipFieldIndexDictionary"></param>
        /// <param name="ipSubtypeDictionary"></param>
        /// <param name="blnIsLeft"></param>
        public AirBoundaryArea_Line_Helper(IFeature ipFeature, Dictionary<string, int> ipFieldIndexDictionary, Dictionary<int, string> ipSubtypeDictionary, bool blnIsLeft)
        {
            // ipFieldIndexDictionary must contain fc_subtype, Name, icao and bdry_sector. For
            // radar it also needs com_freq1 to com_freq5. A missing key throws, and the catch
            // below handles it.
            try
            {
                // When GetValue falls back to -99999, TypeCode becomes "" and Priority becomes -1.
                FC_SubType = SummaryTableUtilities.GetValue<int>(ipFeature, ipFieldIndexDictionary["fc_subtype"], -99999);
                TypeCode = m_ipSubTypeDictionary[FC_SubType];
                Name = GetCleanValue(SummaryTableUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["Name"], ""));
                ICAO = GetCleanValue(SummaryTableUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["icao"], ""));
                Sector = GetCleanValue(SummaryTableUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["bdry_sector"], ""));
                HasSector = !string.IsNullOrEmpty(Sector);
                Priority = m_ipPriorityDictionary[FC_SubType];
                IsLeft = blnIsLeft;
                // GetAdiz reads TypeCode and Name, so it must run after both are set. It runs
                // before TypeCode can change to OCA or ACC, which does not affect the result
                // because those codes arise only from CTA and ARTCC.
                HasADIZ = GetAdiz();
                HasSectorText = false;

                // A Sector of "SCTR 3" or "NORTH SCTR" sets HasSectorText; a Sector of "NORTH"
                // alone leaves it false.
                if (HasSector)
                {
                    foreach (string sKey in m_sSectorCodeList)
                    {
                        if (Sector.IndexOf(sKey) >= 0)
                        {
                            HasSectorText = true;
                            break;
                        }
                    }
                }

                List<string> sComFreqList = new List<string>();

                // Reads the fields com_freq1 to com_freq5 (i runs from 1 to 5) and keeps the
                // non-empty cleaned values in field order. For example, if only com_freq2 and
                // com_freq4 hold values, the list has two entries.
                if (TypeCode.ToLower() == "radar")
                {
                    for (int i = 1;i<6;i++)
                    {
                        string sRadarComFreq = GetCleanValue(SummaryTableUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary[string.Format("com_freq{0}", i)], ""));
                        if (!string.IsNullOrEmpty(sRadarComFreq))
                        {
                            sComFreqList.Add(sRadarComFreq);
                        }
                    }
                }

                Com_FreqList = sComFreqList;

                // --------------------------------------------------
                //	Update of the Prefix and Postfix
                // --------------------------------------------------
                string sTempPrefix = "";
                string sTempPostfix = "";
                string sSecTempPrefix = "";
                string sSecTempPostfix = "";

                // Subtypes 1 and 2 both arrive here as CTA. Name is uppercased before the check,
                // so " oca" also matches and the type is renamed to OCA.
                if (TypeCode.ToLower() == "cta")
                {
                    // --------------------------------------------------
                    //	If we have OCA in the Name, change the TypeCode
                    // --------------------------------------------------
                    List<string> sOCACheckList = new List<string> { " OCA", " \\OCA" };

                    foreach (string sOCACheck in sOCACheckList)
                    {
                        if (Name.ToUpper().Contains(sOCACheck))
                        {
                            TypeCode = "OCA";
                            break;
                        }
                    }
                }

                // Must run after the OCA check so that a renamed type picks the OCA list. Example:
                // Name "NEW YORK OCA EAST" splits into prefix "NEW YORK" and postfix "EAST". A
                // type code with no entry gets an empty list.
                List<string> sExList = m_ipCodeExcludeDictionary.Count(o => o.Key.ToLower() == TypeCode.ToLower()) > 0 ? m_ipCodeExcludeDictionary.FirstOrDefault(o => o.Key.ToLower() == TypeCode.ToLower()).Value : new List<string>();
                GetPrefixSuffix(Name, sExList, out sTempPrefix, out sTempPostfix);

                // ADIZ discards the split result and keeps the full Name as the prefix, so its
                // CleanName is the trimmed Name, including " ADIZ".
                if (TypeCode.ToLower() == "adiz")
                {
                    sTempPostfix = "";
                    sTempPrefix = Name;
                }

                // The test is case-sensitive on Name as read, not uppercased. A Name without "
                // ARTCC" or "\\ARTCC" becomes ACC even if it contains no ACC text. The split above
                // already used the ARTCC list, which covers both forms.
                if (TypeCode.ToLower() == "artcc")
                {
                    List<string> sCodeList = new List<string> { " ARTCC", "\\ARTCC" };
                    List<string> sCodeList2 = new List<string> { " ACC", "\\ACC" };

                    if (HasTypeString(Name, sCodeList))
                    {
                        TypeCode = "ARTCC";
                    }
                    else
                    {
                        TypeCode = "ACC";
                    }
                }

                NamePrefix = sTempPrefix;
                NamePostfix = sTempPostfix;

                // An empty Sector returns empty prefix and postfix. Example: "NORTH SCTR 2" cuts
                // at "SCTR ", giving prefix "NORTH" and postfix "2".
                GetPrefixSuffix(Sector, m_sSectorCodeList, out sSecTempPrefix, out sSecTempPostfix);

                SectorPrefix = sSecTempPrefix;
                SectorPostfix = sSecTempPostfix;

                // Example: prefix "HOUSTON" with an empty postfix gives "HOUSTON ", which the trim
                // reduces to "HOUSTON".
                string sCleanName = string.Format("{0} {1}", NamePrefix.Trim(), NamePostfix.Trim());

                CleanName = sCleanName.Trim();
            }
            catch (Exception ex)
            {
                // Properties not assigned before the failure keep their defaults.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Get the ADIZ text based on the Name.
        /// </summary>
        /// <returns></returns>
        private AirBoundaryADIZ GetAdiz()
        {
            // Keyword tests are case-sensitive on Name as read. EXTERNAL and OUTER are checked
            // first, so a Name holding both OUTER and INNER is External. A Name with none of the
            // keywords is also External.
            AirBoundaryADIZ eAirBoundaryADIZ = AirBoundaryADIZ.None;

            if (TypeCode.ToUpper() == "ADIZ")
            {
                // --------------------------------------------------
                //	ADIZ Determination based on the Name
                // --------------------------------------------------
                if (Name.IndexOf("EXTERNAL") + 1 != 0 || Name.IndexOf("OUTER") + 1 != 0)
                {
                    eAirBoundaryADIZ = AirBoundaryADIZ.External;
                }
                else if (Name.IndexOf("INTERNAL") + 1 != 0 || Name.IndexOf("INNER") + 1 != 0)
                {
                    eAirBoundaryADIZ = AirBoundaryADIZ.Internal;
                }
                else
                {
                    eAirBoundaryADIZ = AirBoundaryADIZ.External;
                }
            }

            return eAirBoundaryADIZ;
        }

        /// <summary>
        /// Give if the current value is null or unk, and empty string.
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        private static string GetCleanValue(string strValue)
        {
            // "UNK", "Unk" and "NULL" are cleared too, because the comparison is made on the
            // lowercased value. Any other value is returned as is, without trimming.
            if (string.IsNullOrEmpty(strValue))
            {
                return "";
            }
            if (strValue.ToLower() == "unk" || strValue.ToLower() == "null")
            {
                return "";
            }

            return strValue;
        }

        /// <summary>
        /// Indicate if the string contains a text from the list.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="ipTypeList"></param>
        /// <returns></returns>
        public static bool HasTypeString(string sName, List<string> ipTypeList)
        {
            // A case-sensitive substring test that returns true on the first code found. An empty
            // list returns false, and a null sName throws.
            foreach (string sKey in ipTypeList)
            {
                if (sName.IndexOf(sKey) + 1 != 0)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Take the string and trim all text and code before it.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="sCodeList"></param>
        /// <returns></returns>
        public static string GetNameBeforeUseCode(string sName, List<string> sCodeList)
        {
            try
            {
                // Each code found cuts the text at its first occurrence, and the recursion rescans
                // the shorter text with the whole list until no code remains. The loop then goes
                // on with the remaining keys on the cut text. ADIZ and LIZ forms cut once without
                // recursion. Example: "HOUSTON ARTCC" cuts at " ARTCC" to "HOUSTON". On an
                // exception this shows a message box, logs it and returns empty.
                sName = sName.Trim();

                foreach (string sKey in sCodeList)
                {
                    if (sName.IndexOf(sKey) + 1 != 0)
                    {
                        sName = Before(sName, sKey);
                        if (sKey != " ADIZ" && sKey != "\\ADIZ" && sKey != " LIZ" && sKey != "\\LIZ")
                        {
                            sName = GetNameBeforeUseCode(sName, sCodeList);
                        }
                    }
                }

                return sName.Trim();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.ABProgError, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Take the string and trim all text and code after it.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="sCodeList"></param>
        /// <returns></returns>
        public static string GetNameAfterUseCode(string sName, List<string> sCodeList)
        {
            try
            {
                // Mirrors GetNameBeforeUseCode but keeps the text after each code. Only the ADIZ
                // forms skip the recursion; LIZ recurses here. Example: "NEW YORK OCA EAST" with "
                // OCA" gives " EAST", which the trim reduces to "EAST".
                sName = sName.Trim();

                foreach (string sKey in sCodeList)
                {
                    if (sName.IndexOf(sKey) + 1 != 0)
                    {
                        sName = After(sName, sKey);
                        if (sKey != " ADIZ" && sKey != "\\ADIZ")
                        {
                            sName = GetNameAfterUseCode(sName, sCodeList);
                        }
                    }
                }

                return sName.Trim();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.ABProgError, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Find the search string after the current string is found.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="SearchStr"></param>
        /// <returns></returns>
        public static string After(string str, string SearchStr)
        {
            try
            {
                // iSearchLoc is one-based, with 0 meaning not found, so the start iSearchLoc +
                // iSearchLen - 1 is index + length. Example: "AB CTA X" with " CTA" gives index 2,
                // location 3 and start 6, returning " X". Text without the search string returns
                // empty.
                int iSearchLoc = str.IndexOf(SearchStr) + 1;
                int iSearchLen = SearchStr.Length;

                if (iSearchLoc != 0)
                {
                    return str.Substring(iSearchLoc + iSearchLen - 1);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Find the search string before the current string is found.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="SearchStr"></param>
        /// <returns></returns>
        public static string Before(string str, string SearchStr)
        {
            try
            {
                int iSearchLoc = str.IndexOf(SearchStr) + 1;
                int iSearchLen = SearchStr.Length;

                if (iSearchLoc != 0)
                {
                    // Returns the text before the first occurrence. Example: "AB CTA X" with "
                    // CTA" gives location 3, so Substring(0, 2) returns "AB".
                    return str.Substring(0, iSearchLoc - 1);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Given the text and the Code list, output the Prefix and the Suffix.
        /// </summary>
        /// <param name="sValue"></param>
        /// <param name="sCodeList"></param>
        /// <param name="sPrefixText"></param>
        /// <param name="sSuffixText"></param>
        private static void GetPrefixSuffix(string sValue,List<string> sCodeList, out string sPrefixText, out string sSuffixText)
        {
            // With an empty value or an empty list, the prefix is the value unchanged and
            // untrimmed, and the suffix is empty. Otherwise both parts come back trimmed.
            sPrefixText = sValue;
            sSuffixText = "";

            // --------------------------------------------------
            //	If everything is still valid
            // --------------------------------------------------
            if (!string.IsNullOrEmpty(sValue) && sCodeList.Count > 0)
            {
                string sNametmpPre = GetNameBeforeUseCode(sValue, sCodeList);
                // When no code is found, the after-text equals the trimmed input, so the check
                // below clears it.
                string sNametmpPost = GetNameAfterUseCode(sValue, sCodeList);

                if (sNametmpPost.ToLower() == sValue.Trim().ToLower())
                {
                    sNametmpPost = "";
                }

                sPrefixText = sNametmpPre;
                sSuffixText = sNametmpPost;
            }
        }
        #endregion
    }
}
