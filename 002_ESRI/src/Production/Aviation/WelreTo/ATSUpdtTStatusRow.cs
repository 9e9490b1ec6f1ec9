/*
 * Copies one ATS route feature's waypoint keys, altitude limits, direction, product, and
 * annotation and status codes into properties for the T status update, reading columns through the
 * field-index map the caller builds. The constructor keeps a row only when both waypoint keys are
 * non-null and non-empty and the feature has a shape. Otherwise it sets OID to -99999, which
 * Execute in AeroATSUpdateTStatus uses to drop the row. It also derives three flags from the
 * values it reads. UpdtTStatus starts as the stored t_flag and is the one property callers can
 * overwrite.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
	public class ATSUpdtTStatusRow
	{
		public string WPT1Key
		{
			get;
			private set;
		}

		public string WPT2Key
		{
			get;
			private set;
		}

		public string MinAltWest
		{
			get;
			private set;
		}

		public string MinAltEast
		{
			get;
			private set;
		}

		public string LowerLimit
		{
			get;
			private set;
		}

		public string ChartType
		{
			get;
			private set;
		}

		public string Direction
		{
			get;
			private set;
		}

		public string UpperLimit
		{
			get;
			private set;
		}

		public string Maa
		{
			get;
			private set;
		}

		public string Product
		{
			get;
			private set;
		}

		public aeroATS_MFAChangeFlag TFlag
		{
			get;
			private set;
		}

		public aeroATSWptAnnoAbbr Wpt1AnnoAbbrIt
		{
			get;
			private set;
		}

		public aeroATSWptAnnoAbbr Wpt2AnnoAbbrIt
		{
			get;
			private set;
		}

		public string ATSIdent
		{
			get;
			private set;
		}

		public string MapId
		{
			get;
			private set;
		}

		public int FcSubtype
		{
			get;
			private set;
		}

		public string WPT1Desc1
		{
			get;
			private set;
		}

		public string WPT2Desc1
		{
			get;
			private set;
		}

		public aeroSpecialExclusions SpecExcl
		{
			get;
			private set;
		}

		public bool RouteNeedsDirMinAltsDisplayed
		{
			get;
			private set;
		}

		public bool IsWpt1CoNavaid
		{
			get;
			private set;
		}

		public bool IsWpt2CoNavaid
		{
			get;
			private set;
		}

		public int OID
		{
			get;
			private set;
		}

		public aeroATS_MFAChangeFlag UpdtTStatus
		{
			get;
			set;
		}

		/// <summary>
		/// Each name looked up in oDicWorkFlowProcessesFields must be present. An exception goes to
		/// ExceptionHandler.HandleException, and if that returns, the object is left partly filled,
		/// with OID still 0 when the failure came before it was set.
		/// </summary>
		public ATSUpdtTStatusRow(IRow ipRow, Dictionary<string, int> oDicWorkFlowProcessesFields)
		{
			try
			{
				string wPT1Key = string.Empty;
				string wPT2Key = string.Empty;
				wPT1Key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_key"], null);
				wPT2Key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_key"], null);
				IFeature ipFeature = (IFeature)ipRow;
				if (!Utilities.GetValueIsNull(wPT1Key) && wPT1Key != string.Empty && !Utilities.GetValueIsNull(wPT2Key) && wPT2Key != string.Empty && ipFeature.Shape != null)
				{
					WPT1Key = wPT1Key;
					WPT2Key = wPT2Key;
					WPT1Desc1 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_desc_1"], null);
					WPT2Desc1 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_desc_1"], null);
					MinAltWest = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["min_alt_west"], null);
					MinAltEast = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["min_alt_east"], null);
					LowerLimit = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["lower_limit"], null);
					ATSIdent = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["ats_ident"], null);
					MapId = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["MapID"], null);
					ChartType = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["ChartType"], null);
					Direction = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["Direction"], null);
					UpperLimit = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["upper_limit"], null);
					Maa = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["maa"], null);
					Product = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["Product"], null);
					FcSubtype = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["fc_subtype"], null);
					// t_flag is read with -1 as the third GetValue argument, unlike the other
					// integer columns, which pass null; the integer is then cast straight to the
					// enum, as are the two abbreviation codes and the special exclusion below.
					TFlag = (aeroATS_MFAChangeFlag)SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["t_flag"], -1);
					Wpt1AnnoAbbrIt = (aeroATSWptAnnoAbbr)SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["Wpt1AnnoAbbrIt"], null);
					Wpt2AnnoAbbrIt = (aeroATSWptAnnoAbbr)SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["Wpt2AnnoAbbrIt"], null);
					SpecExcl = (aeroSpecialExclusions)SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["special_exclusion"], null);
					OID = ipRow.OID;
					string wpt1Suffix = string.Empty;
					string wpt2Suffix = string.Empty;
					// The suffix is the last two characters, upper-cased, and is taken only for
					// keys longer than two characters. For example, "ABCUS" gives "US", while a
					// two-character key gives an empty suffix that cannot match below.
					wpt1Suffix = ((WPT1Key.Length > 2) ? WPT1Key.Substring(WPT1Key.Length - 2).ToUpper() : string.Empty);
					wpt2Suffix = ((WPT2Key.Length > 2) ? WPT2Key.Substring(WPT2Key.Length - 2).ToUpper() : string.Empty);
					// Product and Direction are compared exactly, so the ToUpper calls on the
					// literals change nothing and lower-case field values never match. Example:
					// Product "AACDTD", Direction "BW", MinAltEast "5000", MinAltWest "7000", and
					// keys "ABCUS" and "XYZUS" set the flag. Equal east and west altitudes leave
					// it false.
					if (Product == "AACDTD".ToUpper() && (Direction == "BE".ToUpper() || Direction == "BW".ToUpper()) && (MinAltEast != MinAltWest && wpt1Suffix == "US".ToUpper()) && wpt2Suffix == "US".ToUpper())
					{
						RouteNeedsDirMinAltsDisplayed = true;
					}
					// Unlike the upper-cased test in ATSTotalDistRow, this comparison is exact, so
					// a lower-case "n" or "v" leaves the co-navaid flag false. The | operator
					// evaluates both string comparisons.
					if ((WPT1Desc1 == "N") | (WPT1Desc1 == "V"))
					{
						IsWpt1CoNavaid = true;
					}
					if ((WPT2Desc1 == "N") | (WPT2Desc1 == "V"))
					{
						IsWpt2CoNavaid = true;
					}
					UpdtTStatus = TFlag;
				}
				else
				{
					OID = -99999;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
		}
	}
}
