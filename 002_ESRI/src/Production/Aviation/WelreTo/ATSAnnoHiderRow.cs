/*
 * Wraps one ATS route segment row as a value object so segments can be matched for annotation
 * hiding. The constructor pulls waypoint keys, bearings, descriptions and display flags from the
 * row through a caller-supplied map of field names to field indexes. It marks rows that lack keys,
 * bearings or geometry by setting OID to -99999. CompareTo treats two rows as matching (0) only
 * when subtype and the listed attributes agree. ATSAnnoHiderRowComparer separately groups rows by
 * the unordered pair of waypoint keys, so a hash-based collection puts a segment and its reversed
 * twin in the same bucket.
 */
using System;
using System.Collections.Generic;

using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;

namespace ESRI.Production.Aviation.WelreTo
{
    public class ATSAnnoHiderRow : IComparable<ATSAnnoHiderRow>
    {
        private string m_wpt1Key;
        public string WPT1Key
        {
            get
            {
                return m_wpt1Key;
            }
            private set
            {
                m_wpt1Key = value;
            }
        }

        private string m_wpt2Key;
        public string WPT2Key
        {
            get
            {
                return m_wpt2Key;
            }
            private set
            {
                m_wpt2Key = value;
            }
        }

        /// <summary>
        /// Bearings at each end; they stay 0 when the constructor rejects the row, since only the
        /// accepting branch assigns them.
        /// </summary>
        private double m_wpt1Brg;
        public double WPT1Brg
        {
            get
            {
                return m_wpt1Brg;
            }
            private set
            {
                m_wpt1Brg = value;
            }
        }

        private double m_wpt2Brg;
        public double WPT2Brg
        {
            get
            {
                return m_wpt2Brg;
            }
            private set
            {
                m_wpt2Brg = value;
            }
        }

        private string m_wpt1Desc1;
        public string WPT1Desc1
        {
            get
            {
                return m_wpt1Desc1;
            }
            private set
            {
                m_wpt1Desc1 = value;
            }
        }

        private string m_wpt2Desc1;
        public string WPT2Desc1
        {
            get
            {
                return m_wpt2Desc1;
            }
            private set
            {
                m_wpt2Desc1 = value;
            }
        }

        /// <summary>
        /// Unlike the other properties, the two abbreviation properties have public setters, so
        /// code outside this class can change them after construction.
        /// </summary>
        private aeroATSWptAnnoAbbr m_wpt1Abbr;
        public aeroATSWptAnnoAbbr WPT1AbbrIt
        {
            get
            {
                return m_wpt1Abbr;

            }
            set
            {
                m_wpt1Abbr = value;
            }
        }

        private aeroATSWptAnnoAbbr m_wpt2Abbr;
        public aeroATSWptAnnoAbbr WPT2AbbrIt
        {
            get
            {
                return m_wpt2Abbr;
            }
            set
            {
                m_wpt2Abbr = value;
            }
        }

        private aeroATS_MFAChangeFlag m_tFlag;
        public aeroATS_MFAChangeFlag TFlag
        {
            get
            {
                return m_tFlag;
            }
            private set
            {
                m_tFlag = value;
            }
        }

        private aeroShowIt m_showIt;
        public aeroShowIt Show_It
        {
            get
            {
                return m_showIt;
            }
            private set
            {
                m_showIt = value;
            }
        }

        /// <summary>
        /// Feature class subtype code; CompareTo checks it against the two Mercator route segment
        /// subtypes before any field comparison.
        /// </summary>
        private int m_iFCSubtype;
        public int FC_Subtype
        {
            get
            {
                return m_iFCSubtype;
            }
            private set
            {
                m_iFCSubtype = value;
            }
        }

        private string m_strATSIdent;
        public string ATSIdent
        {
            get
            {
                return m_strATSIdent;
            }
            private set
            {
                m_strATSIdent = value;
            }
        }

        private string m_strMapId;
        public string MapId
        {
            get
            {
                return m_strMapId;
            }
            private set
            {
                m_strMapId = value;
            }
        }

        private string m_strDirection;
        public string Direction
        {
            get
            {
                return m_strDirection;
            }
            private set
            {
                m_strDirection = value;
            }
        }

        /// <summary>
        /// Direction reduced to two values by the constructor: E for BE or E, W for anything else.
        /// </summary>
        private string m_strOverallDirection;
        public string OverallDirection
        {
            get
            {
                return m_strOverallDirection;
            }
            private set
            {
                m_strOverallDirection = value;
            }
        }

        /// <summary>
        /// Object ID of the source row, or -99999 when the constructor rejected the row; that value
        /// is the only marker of a rejected row, as the other properties are left at their
        /// defaults.
        /// </summary>
        private int m_iOID;
        public int OID
        {
            get
            {
                return m_iOID;
            }
            private set
            {
                m_iOID = value;
            }
        }

        private string m_freq_class;
        public string FREQ_CLASS
        {
            get
            {
                return m_freq_class;
            }
            private set
            {
                m_freq_class = value;
            }
        }

        private int m_status;
        public int STATUS
        {
            get
            {
                return m_status;
            }
            private set
            {
                m_status = value;
            }
        }

        private string m_strCOURSE_GRID;
        public string COURSE_GRID
        {
            get
            {
                return m_strCOURSE_GRID;
            }
            private set
            {
                m_strCOURSE_GRID = value;
            }
        }

        /// <summary>
        /// Reads every value through SummaryTableUtilities.GetValue using indexes looked up by name
        /// in oDicWorkFlowProcessesFields, so the dictionary must contain each key used below or
        /// its indexer throws KeyNotFoundException; the four keys read before the validity test are
        /// needed even for rows that end up rejected.
        /// </summary>
        public ATSAnnoHiderRow(IRow ipRow, Dictionary<string, int> oDicWorkFlowProcessesFields)
        {
            string strWpt1Key = string.Empty;
            string strWpt2Key = string.Empty;
            string strBrg1 = string.Empty;
            string strBrg2 = string.Empty;
            // Placeholders that double.TryParse overwrites; if parsing fails the row is rejected
            // and these never reach the properties.
            double dBrg1 = -99999.0;
            double dBrg2 = -99999.0;

            strWpt1Key = SummaryTableUtilities.GetValue<string>(ipRow,
                oDicWorkFlowProcessesFields["wpt1_key"]);
            strWpt2Key = SummaryTableUtilities.GetValue<string>(ipRow,
                oDicWorkFlowProcessesFields["wpt2_key"]);
            // The bearings are read as double, turned into text and parsed back, so the TryParse
            // checks in the test below act on that text form.
            strBrg1 = SummaryTableUtilities.GetValue<double>(ipRow,
                oDicWorkFlowProcessesFields["wpt1_brg"]).ToString();
            strBrg2 = SummaryTableUtilities.GetValue<double>(ipRow,
                oDicWorkFlowProcessesFields["wpt2_brg"]).ToString();

            // A row is accepted only if both waypoint keys are non-empty, both bearing strings
            // parse and the row, viewed as an IFeature, has a shape; the || chain stops at the
            // first failing test, so later TryParse calls may not run.
            if (!(strWpt1Key == string.Empty ||
                strWpt2Key == string.Empty ||
                !double.TryParse(strBrg1, out dBrg1) ||
                !double.TryParse(strBrg2,out dBrg2) ||
                (ipRow as IFeature).Shape == null))
            {
                //Initialize the row;
                WPT1Key = strWpt1Key;
                WPT2Key = strWpt2Key;
                WPT1Brg = dBrg1;
                WPT2Brg = dBrg2;
                WPT1Desc1 = SummaryTableUtilities.GetValue<string>(ipRow,
                    oDicWorkFlowProcessesFields["wpt1_desc_1"]);
                WPT2Desc1 = SummaryTableUtilities.GetValue<string>(ipRow,
                    oDicWorkFlowProcessesFields["wpt2_desc_1"]);
                // Integer codes read from the row are cast straight to the enum types; C# performs
                // no range check on such casts, so a stored code outside the enum's named values
                // is kept as is.
                WPT1AbbrIt = (aeroATSWptAnnoAbbr)SummaryTableUtilities.GetValue<int>(ipRow,
                    oDicWorkFlowProcessesFields["Wpt1AnnoAbbrIt"],-1);
                WPT2AbbrIt = (aeroATSWptAnnoAbbr)SummaryTableUtilities.GetValue<int>(ipRow,
                    oDicWorkFlowProcessesFields["Wpt2AnnoAbbrIt"],-1);
                Show_It = (aeroShowIt)SummaryTableUtilities.GetValue<int>(ipRow,
                    oDicWorkFlowProcessesFields["ShowIt"],-1);
                FC_Subtype = SummaryTableUtilities.GetValue<int>(ipRow,
                    oDicWorkFlowProcessesFields["fc_subtype"]);
                TFlag = (aeroATS_MFAChangeFlag)SummaryTableUtilities.GetValue<int>(ipRow,
                    oDicWorkFlowProcessesFields["t_flag"],-1);
                ATSIdent = SummaryTableUtilities.GetValue<string>(ipRow,
                    oDicWorkFlowProcessesFields["ats_ident"]);
                MapId = SummaryTableUtilities.GetValue<string>(ipRow,
                    oDicWorkFlowProcessesFields["MapID"]);
                Direction = SummaryTableUtilities.GetValue<string>(ipRow,
                    oDicWorkFlowProcessesFields["direction"]);
                FREQ_CLASS = SummaryTableUtilities.GetValue<string>(ipRow,
                    oDicWorkFlowProcessesFields["freq_class"]);
                STATUS = SummaryTableUtilities.GetValue<int>(ipRow,
                    oDicWorkFlowProcessesFields["status"]);
                COURSE_GRID = SummaryTableUtilities.GetValue<string>(ipRow,
                    oDicWorkFlowProcessesFields["course_grid"]);

                // Taken from the row itself rather than through a field index, so it is the
                // geodatabase object ID of ipRow.
                OID = ipRow.OID;

                // Example: Direction BE or E gives E; W, BW, an empty string or null all give W.
                OverallDirection = (Direction == "BE" || Direction == "E") ? "E" : "W";
            }
            else
            {
                // Marks a rejected row; all other properties stay at their defaults (null strings,
                // zero numbers, enum value 0).
                OID = -99999;
            }
        }

        #region IComparable<ATSAnnoHiderRow> Members

        /// <summary>
        /// Returns 0 only when neither row is a Mercator segment and subtype, both waypoint keys,
        /// bearings, descriptions, abbreviation flags, TFlag, Show_It, ATSIdent, MapId and
        /// Direction all match; every other case gives -1. OID, FREQ_CLASS, STATUS, COURSE_GRID and
        /// OverallDirection are not looked at.
        /// </summary>
        public int CompareTo(ATSAnnoHiderRow other)
        {
            int iCompareResult = 0;
            // Example: if this row has the independent Mercator subtype, the result is -1 whatever
            // other holds, even when other is the same object.
            if (FC_Subtype == (int)aeroFeatureSubtype.aeroATSRouteSegmentIndependentMercator ||
                FC_Subtype == (int)aeroFeatureSubtype.aeroATSRouteSegmentTerminalMercator)
            {
                return -1;
            }

            if (other.FC_Subtype == (int)aeroFeatureSubtype.aeroATSRouteSegmentIndependentMercator ||
                other.FC_Subtype == (int)aeroFeatureSubtype.aeroATSRouteSegmentTerminalMercator)
            {
                return -1;
            }

            // Bearings are compared with exact double equality, so values that differ only in
            // their last bits count as different.
            if (FC_Subtype != other.FC_Subtype ||
                WPT1Key != other.WPT1Key ||
                WPT2Key != other.WPT2Key ||
                WPT1Brg != other.WPT1Brg ||
                WPT2Brg != other.WPT2Brg ||
                WPT1Desc1 != other.WPT1Desc1 ||
                WPT2Desc1 != other.WPT2Desc1 ||
                WPT1AbbrIt != other.WPT1AbbrIt ||
                WPT2AbbrIt != other.WPT2AbbrIt ||
                TFlag != other.TFlag ||
                Show_It != other.Show_It ||
                ATSIdent != other.ATSIdent ||
                MapId != other.MapId ||
                Direction != other.Direction)
            {
                return -1;
            }
            else
            {
                return iCompareResult;
            }
        }

        #endregion

        /// <summary>
        /// Shows the ATS identifier, which is null for a rejected row.
        /// </summary>
        public override string ToString()
        {
            return ATSIdent;
        }
    }

    /// <summary>
    /// Equality for hash-based collections that looks only at the two waypoint keys and ignores
    /// their order.
    /// </summary>
    public class ATSAnnoHiderRowComparer : IEqualityComparer<ATSAnnoHiderRow>
    {
        #region IEqualityComparer<ATSAnnoHiderRow> Members

        public bool Equals(ATSAnnoHiderRow obj1, ATSAnnoHiderRow obj2)
        {
            bool isHit = false;

            // Example: rows with keys (A, B) and (B, A) are equal, as are two rows with (A, B);
            // (A, B) and (A, C) are not.
            if ((obj1.WPT1Key == obj2.WPT1Key && obj1.WPT2Key == obj2.WPT2Key) ||
                (obj1.WPT1Key == obj2.WPT2Key && obj1.WPT2Key == obj2.WPT1Key))
            {
                return true;
            }

            return isHit;
        }

        public int GetHashCode(ATSAnnoHiderRow obj)
        {
            // Adding the two hashes makes the result independent of key order, which keeps it
            // consistent with Equals for reversed pairs; in the default unchecked context the sum
            // wraps rather than throws on overflow.
            int iRet = obj.WPT1Key.GetHashCode() + obj.WPT2Key.GetHashCode();

            return iRet;
        }

        #endregion
    }
}
