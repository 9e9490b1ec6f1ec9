/*
 * Holds the route attributes that the mid-segment annotation pass compares, read once from an ATS
 * route row so the feature can be released right after. The constructor looks up each column
 * through a name-to-index map built by the caller, and that map must contain every key it reads.
 * Rows missing either waypoint key or a shape get only OID -99999, which callers treat as a skip
 * marker.
 */
using System.Collections.Generic;
using System.Data;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using Microsoft.Win32;

namespace ESRI.Production.Aviation.WelreTo.ATSMidSegAnnoHider
{
    public class ATSMidSegAnnoHiderRow
    {
        public string WPT1Key { get; private set; }
        public string WPT2Key { get; private set; }
        public string WPT1Desc1 { get; private set; }
        public string WPT2Desc1 { get; private set; }
        public aeroATS_MFAChangeFlag TFlag { get; private set; }
        public string ATSIdent { get; private set; }
        public string MapId { get; private set; }
        public double TotalDist { get; private set; }
        public double Length { get; private set; }
        public int OID { get; private set; }
        public bool IsWPT1Nav { get; private set; }
        public bool IsWPT2Nav { get; private set; }

        public ATSMidSegAnnoHiderRow(IRow ipRow, Dictionary<string,int> oDicWorkFlowProcessesFields)
        {
            string sWPT1Key = string.Empty;
            string sWPT2Key = string.Empty;

            // Step cache main field values.
            sWPT1Key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_key"]);
            sWPT2Key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_key"]);

            // Both waypoint keys must be non-empty and the feature must have a shape; otherwise
            // every property except OID keeps its default value.
            if (!string.IsNullOrEmpty(sWPT1Key)
                && !string.IsNullOrEmpty(sWPT2Key)
                && ((IFeature)ipRow).Shape != null)
            {
                this.WPT1Key = sWPT1Key;
                this.WPT2Key = sWPT2Key;
                this.WPT1Desc1 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_desc_1"]);
                this.WPT2Desc1 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_desc_1"]);
                this.TFlag = (aeroATS_MFAChangeFlag)SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["t_flag"]);
                this.ATSIdent = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["ats_ident"]);
                this.MapId = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["MapID"]);
                this.TotalDist = SummaryTableUtilities.GetValue<double>(ipRow, oDicWorkFlowProcessesFields["total_dist"]);
                // Length stays 0 when ShapeCopy is null; the hider compares this value between two
                // routes to decide which one keeps its label.
                this.Length = 0;

                IFeature ipFeature = (IFeature)ipRow;

                if (ipFeature.ShapeCopy != null)
                {
                    IPolyline ipPolyline = (IPolyline)ipFeature.ShapeCopy;
                    this.Length = ipPolyline.Length;
                }

                // A waypoint counts as a navaid only when its desc_1 value is exactly V or N; case
                // and surrounding spaces matter, and a null description gives false.
                if (WPT1Desc1 == "V" || WPT1Desc1 == "N")
                    this.IsWPT1Nav = true;
                else
                    this.IsWPT1Nav = false;

                if (WPT2Desc1 == "V" || WPT2Desc1 == "N")
                    this.IsWPT2Nav = true;
                else
                    this.IsWPT2Nav = false;

                this.OID = ipRow.OID;
            }
            else
            {
                // Sentinel value that the caller checks to leave this row out of the route list.
                this.OID = -99999;
            }
        }
    }
}
