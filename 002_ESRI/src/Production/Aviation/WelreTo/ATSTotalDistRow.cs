/*
 * Copies one route feature row's waypoint keys and descriptions, identifiers, distances and
 * subtype into read-only properties, reading each column through a caller-supplied map from field
 * name to index. All work happens in the constructor. A row is taken only when both waypoint keys
 * are non-empty and the feature has a shape, and callers tell kept rows from skipped ones by OID.
 * When a relational operator is supplied, the constructor also records whether the route's
 * polyline crosses that operator's geometry.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
	public class ATSTotalDistRow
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

		public string WPT1Desc3
		{
			get;
			private set;
		}

		public string WPT2Desc3
		{
			get;
			private set;
		}

		public string ClientKey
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

		public double TotalDist
		{
			get;
			private set;
		}

		public double SegDist
		{
			get;
			private set;
		}

		public int FcSubtype
		{
			get;
			private set;
		}

		public int AbbrIt
		{
			get;
			private set;
		}

		public bool IsIncompleteRoute
		{
			get;
			private set;
		}

		public bool IsRouteInHub
		{
			get;
			private set;
		}

		public int OID
		{
			get;
			private set;
		}

		/// <summary>
		/// Every field name read below must be a key in oDicWorkFlowProcessesFields, and ipRow must
		/// be an IFeature or the cast throws. Any exception goes to
		/// ExceptionHandler.HandleException. If that returns, the object keeps only what was
		/// assigned before the failure, and OID stays 0 if the failure came before it was set.
		/// </summary>
		public ATSTotalDistRow(IRow ipRow, Dictionary<string, int> oDicWorkFlowProcessesFields, IRelationalOperator pRelOp)
		{
			try
			{
				string wPT1Key = string.Empty;
				string wPT2Key = string.Empty;
				IGeometry ipGeometry = null;
				wPT1Key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_key"], null);
				wPT2Key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_key"], null);
				IFeature ipFeature = (IFeature)ipRow;
				// GetValue may return null for a missing key, so a key that is null or
				// empty skips the row here.
				if (!string.IsNullOrEmpty(wPT1Key) && !string.IsNullOrEmpty(wPT2Key) && ipFeature.Shape != null)
				{
					WPT1Key = wPT1Key;
					WPT2Key = wPT2Key;
					WPT1Desc1 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_desc_1"], null);
					WPT2Desc1 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_desc_1"], null);
					WPT1Desc3 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_desc_3"], null);
					WPT2Desc3 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_desc_3"], null);
					ClientKey = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["client_key"], null);
					ATSIdent = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["ats_ident"], null);
					MapId = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["MapID"], null);
					TotalDist = SummaryTableUtilities.GetValue<double>(ipRow, oDicWorkFlowProcessesFields["total_dist"], null);
					SegDist = SummaryTableUtilities.GetValue<double>(ipRow, oDicWorkFlowProcessesFields["distance"], null);
					FcSubtype = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["fc_subtype"], null);
					AbbrIt = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["AbbrIt"], null);
					// The test upper-cases both descriptions, so "v" or "n" on either end marks
					// the route as in a hub, but only when both descriptions are non-null.
					if (WPT2Desc1 != null && WPT1Desc1 != null && (WPT1Desc1.ToUpper() == "V" || WPT1Desc1.ToUpper() == "N" || WPT2Desc1.ToUpper() == "V" || WPT2Desc1.ToUpper() == "N"))
					{
						IsRouteInHub = true;
					}
					OID = ipRow.OID;
					IsIncompleteRoute = false;
					// With no operator the route is never flagged incomplete. Otherwise only a
					// non-null polyline copy that the operator reports as crossed sets the flag.
					if (pRelOp != null)
					{
						ipGeometry = ((IFeature)ipRow).ShapeCopy;
						if (!Utilities.GetValueIsNull(ipGeometry) && ipGeometry.GeometryType == esriGeometryType.esriGeometryPolyline && pRelOp.Crosses(ipGeometry))
						{
							IsIncompleteRoute = true;
						}
					}
				}
				else
				{
					// -99999 marks a row with a null or empty key or no shape, so callers can drop it.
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
