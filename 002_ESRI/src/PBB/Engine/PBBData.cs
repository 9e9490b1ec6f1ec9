/*
 * Reads every value the PBB output needs from the wrapped tables, once, in the constructor, and
 * exposes them as read-only properties. The values are the minima remarks, the missed-approach
 * note, the altitude-minimum and approach-lighting labels, a computed runway-landing length, an
 * elevation chosen by the basis code, and the airport elevation. Each value read also appends a
 * GFID, field and table triple to a private list, which RegisterWithElementCatalog later writes to
 * the element catalog under a given map id. CreateOverflowRemarks and CreateOverflowNote can be
 * called after construction to copy selected remarks or the tail of the missed-approach text into
 * the overflow properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System.Globalization;
using ESRI.Production.Aviation.WelreTo.DTPE;

namespace PBB.Engine
{
	public class PBBData
	{
		/// <summary>
		/// Each entry is a three-element array of GFID, field name and table name, appended by
		/// AddElementCatalogRow while the constructor runs and read only by
		/// RegisterWithElementCatalog.
		/// </summary>
		private List<string[]> m_elementCatalogRows;

		public string AltMin { get; private set; }
		public string[] Remarks { get; private set; }
		public string[] OverflowRemarks { get; private set; }
		public string ApproachLighting { get; private set; }
		public string MissedApproach { get; private set; }
		public string MissedApproachOverflow { get; private set; }
		public long RunwayLanding { get; private set; }
		public string BasisCode { get; private set; }
		/// <summary>
		/// Rounded elevation in whole units, or -10000 when the source value is missing;
		/// AirportElevation follows the same rule.
		/// </summary>
		public long THRE_TDZE { get; private set; }
		public long AirportElevation { get; private set; }

		public PBBData(TableWrapper terminalProcedureTable, TableWrapper minimaApproachTable,
			TableWrapper notesCartoTable, TableWrapper notesTable, TableWrapper adhpThresholdCartoTable,
			TableWrapper adhpThresholdTable, TableWrapper adhpSurfaceAreaTable, 
			TableWrapper adhpSurfacePointTable, TableWrapper adhpTable)
		{
			// The list must exist before the Create calls because each of them appends to it, so
			// catalog entries end up in the order of these calls.
			m_elementCatalogRows = new List<string[]>();
			CreateMinimaRemarksAndMissedApproach(notesCartoTable, notesTable);
			CreateAltMin(minimaApproachTable, terminalProcedureTable);
			CreateApproachLighting(adhpThresholdCartoTable);
			CreateRunwayLanding(adhpThresholdCartoTable, adhpThresholdTable,adhpSurfaceAreaTable);
			CreateTHRE_TDZE(minimaApproachTable,terminalProcedureTable, adhpThresholdCartoTable, adhpThresholdTable, adhpSurfacePointTable);
			CreateAirportElevation(adhpTable);
			
		}

		/// <summary>
		/// Copies Remarks entries at the given positions, in the order given; for example, indices
		/// {2, 0} give {Remarks[2], Remarks[0]}. An out-of-range index throws
		/// IndexOutOfRangeException, and null input leaves OverflowRemarks unchanged.
		/// </summary>
		public void CreateOverflowRemarks(int[] indices)
		{
			if (indices == null || Remarks == null)
				return;
			string[] ret = new string[indices.Length];
			for (int i = 0; i < indices.Length; i++)
			{
				ret[i] = Remarks[indices[i]];
			}
			OverflowRemarks = ret;
		}

		/// <summary>
		/// MissedApproach is left whole; only the text from splitPoint on is copied. For example,
		/// "CLIMB TO 3000" with 6 gives "TO 3000". A splitPoint past the end throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void CreateOverflowNote(int splitPoint)
		{
			if (splitPoint <= 0)
			{
				MissedApproachOverflow = "";
				return;
			}
			MissedApproachOverflow = MissedApproach.Substring(splitPoint);
		}

		/// <summary>
		/// Every stored triple becomes one entry tagged "PBB" with the other element type, and
		/// Store is called once after all entries are added.
		/// </summary>
		public void RegisterWithElementCatalog(string mapid)
		{
			IAeronauticalPDEnvironment env = AeroReferenceUtilities.AeronauticalPDEnvironment;
			IElementCatalogManager ecMgr = env.ElementCatalogManager;
			foreach (string[] row in m_elementCatalogRows)
			{
				if (row != null)
				{
					ecMgr.AddEntry(mapid, row[0], row[1], row[2], "PBB", aeroCDElementType.aeroCDElementTypeOther);
				}
			}
			ecMgr.Store();
		}

		private void CreateApproachLighting(TableWrapper adhpThresholdCartoTable)
		{
			// FindField throws InvalidPBBSchemaException when the field is absent, before any
			// query runs.
			int indexApproachLightLbl = adhpThresholdCartoTable.FindField("ApproachLight_Lbl");

			// Takes the first row that matches the carto layer's definition expression; if no row
			// matches, an ArgumentException is thrown.
			IRow row = adhpThresholdCartoTable.QueryFirst();
			object value = row.get_Value(indexApproachLightLbl);

			// For a DBNull value, "as string" yields null, so ApproachLighting can be null, unlike
			// AltMin.
			string sApproachLightLbl = value as string;
			ApproachLighting = sApproachLightLbl;
			AddElementCatalogRow(row, "ApproachLight_Lbl", "ADHPTHRESHOLD_C");
		}

		/// <summary>
		/// Builds an IN clause over the GFID of every terminal-procedure row that matches that
		/// table's definition expression; a row with an empty GFID throws InvalidPBBFieldException.
		/// </summary>
		private static string GetMinimaApproachDefQuery(TableWrapper terminalsTable)
		{
			//Use TerminalProcedures to query the MinimaApproaches
			int indexGFID = terminalsTable.FindField("GFID");
			List<IRow> terminalRows = terminalsTable.Query();
			List<string> gfids = new List<string>();

			foreach (IRow r in terminalRows)
			{
				object value = r.get_Value(indexGFID);
				string sGFID = value as string;
				if (string.IsNullOrEmpty(sGFID))
				{
					throw new InvalidPBBFieldException(String.Format(CultureInfo.CurrentCulture, DTPEResources.DataNullField, "GFID"));
				}
				gfids.Add(sGFID);
			}

			StringBuilder where = new StringBuilder();
			where.Append("TerminalProcedure_ID");
			where.Append(" IN ('");
			// Each GFID is followed by "', '", and the last three characters are then removed so
			// that the final opening quote closes the list. For example, GFIDs A and O'B give
			// TerminalProcedure_ID IN ('A', 'O''B').
			foreach (string gfid in gfids)
			{
				where.Append(TableWrapper.EscapeQueryValue(gfid));
				where.Append("', '");
			}
			where.Remove(where.Length - 3, 3);
			where.Append(")");
            return where.ToString();
		}

		private void CreateAltMin(TableWrapper minimaApproachTable, TableWrapper terminalsTable)
		{
			int indexAltMinLbl = minimaApproachTable.FindField("Altmin_Lbl");

			string sMinimaApproachDefQuery = GetMinimaApproachDefQuery(terminalsTable);
			// Only the first matching minima row supplies the label; a null or empty label is
			// replaced by a single space.
			IRow row = minimaApproachTable.QueryFirst(sMinimaApproachDefQuery);
			object value = row.get_Value(indexAltMinLbl);

			string sAltMinLbl = value as string;
			if (string.IsNullOrEmpty(sAltMinLbl))
			{
				sAltMinLbl = " ";
			}

			AltMin = sAltMinLbl;
			AddElementCatalogRow(row, "Altmin_Lbl", minimaApproachTable.Name);
		}

		/// <summary>
		/// Sorts the notes by their master note's Type_Code: 5 marks a minima remark and 6 marks
		/// the missed approach, and other codes are ignored. If several notes have code 6, the last
		/// one read is kept.
		/// </summary>
		private void CreateMinimaRemarksAndMissedApproach(TableWrapper notesCartoTable, TableWrapper notesTable)
		{
			List<IRow> minimaRows = new List<IRow>();
			IRow missedApproach = null;
			List<IRow> rows = notesCartoTable.Query();

			foreach (IRow row in rows)
			{
				// Each carto row triggers its own master-row query to read the type code.
				short typeCode = GetTypeCode(row, notesTable);

				if (typeCode == 5)
				{
					minimaRows.Add(row);
				}
				else if (typeCode == 6)
				{
					missedApproach = row;
				}
			}

			int indexNoteLbl = notesCartoTable.FindField("Note_Lbl");
			object valueNote;
			string sNoteLbl;

			CreateMissedApproach(missedApproach, indexNoteLbl);

			List<string> stringRemarks = new List<string>();
			foreach (IRow remark in minimaRows)
			{
				valueNote = remark.get_Value(indexNoteLbl);
				sNoteLbl = valueNote as string;
				// Remarks with empty labels are dropped and get no catalog entry.
				if (!string.IsNullOrEmpty(sNoteLbl))
				{
					stringRemarks.Add(sNoteLbl);
					AddElementCatalogRow(remark, "Note_Lbl", notesCartoTable.Name);
				}
			}
			// The list is reversed and then ordered by the length of the first asterisk run. For
			// example, "*A", "B", "**C" become "B", "*A", "**C".
			stringRemarks.Reverse();
			stringRemarks.Sort(new PBBMinimaRemarksCompare());

			Remarks = stringRemarks.ToArray();


		}

		/// <summary>
		/// Needs a code-6 note with a non-empty label; otherwise InvalidPBBFieldException is
		/// thrown. Every "+" becomes "†". The catalog table name is the literal "NOTES_C" rather
		/// than the carto table's Name.
		/// </summary>
		private void CreateMissedApproach(IRow missedApproach, int noteIndex)
		{
			object value = missedApproach.get_Value(noteIndex);
			string sNoteLbl = value as string;
			if (string.IsNullOrEmpty(sNoteLbl))
			{
				throw new InvalidPBBFieldException(String.Format(CultureInfo.CurrentCulture, DTPEResources.DataNullField, "Note_Lbl"));
			}

			MissedApproach = sNoteLbl.Replace("+", "†");
			AddElementCatalogRow(missedApproach, "Note_Lbl", "NOTES_C");
		}

		/// <summary>
		/// The master row is found through the carto row's Master_ID. The unboxing cast requires
		/// the stored value to be a short, so DBNull throws InvalidCastException.
		/// </summary>
		private short GetTypeCode(IRow row, TableWrapper notesTable)
		{
			IRow masterRow = notesTable.GetMasterRow(row);
			int indexTypeCode = masterRow.Fields.FindField("Type_Code");
			if (indexTypeCode < 0)
			{
				throw new InvalidPBBSchemaException(String.Format(CultureInfo.CurrentCulture,DTPEResources.DataMissingField,"Type_Code"));
			}
			object objValue = masterRow.get_Value(indexTypeCode);
			return (short)objValue;
		}

		/// <summary>
		/// Follows the carto threshold row to its master threshold row, then follows its
		/// ADHPSURFACEAREA_ID to the surface-area row with that GFID. Three lengths from that row
		/// and the threshold designator feed CalculateRunwayLanding.
		/// </summary>
		private void CreateRunwayLanding(TableWrapper adhpThresholdCartoTable, TableWrapper adhpThresholdTable, TableWrapper adhpSurfaceAreaTable)
		{

			//Because the cartographic features are annotation the passed in carto
			//table will have a definition expressoin.  There should only be one row
			//in the cartoTable
			IRow cartoRow = adhpThresholdCartoTable.QueryFirst();
			IRow masterRow = adhpThresholdTable.GetMasterRow(cartoRow);

			//There should only be on row in the adhpSurfaceAreaTable that
			//refers to the Master_ID for the adhpThreshold mastertable
			int indexADHPSurface_ID = adhpThresholdTable.FindField("ADHPSURFACEAREA_ID");

			object objValue = masterRow.get_Value(indexADHPSurface_ID);
			string sGFID = objValue as string;
			if (string.IsNullOrEmpty(sGFID))
			{
				throw new InvalidPBBFieldException(String.Format(CultureInfo.CurrentCulture,DTPEResources.DataNullField,"ADHPSURFACEAREA_ID"));
			}

			string where  = "GFID = '" + TableWrapper.EscapeQueryValue(sGFID) + "'";
			IRow surfaceAreaRow = adhpSurfaceAreaTable.QueryFirst(where);
			//We need 3 fields Length_Val, StripLength_Val and OffsetLength_Val
			//We need to get the Designator_Txt to determine if this is the high or 
			//low end of the runway.
			int indexLength = adhpSurfaceAreaTable.FindField("Length_Val");
			int indexStripLength = adhpSurfaceAreaTable.FindField("StripLength_Val");
			int indexOffsetLength = adhpSurfaceAreaTable.FindField("OffsetLength_Val");
			int indexDesignatorText = adhpThresholdTable.FindField("Designator_Txt");

			// The three lengths are unboxed directly to double, so a DBNull value throws
			// InvalidCastException.
			objValue = surfaceAreaRow.get_Value(indexLength);
			double length = (double)objValue;
			objValue = surfaceAreaRow.get_Value(indexStripLength);
			double stripLength = (double)objValue;
			objValue = surfaceAreaRow.get_Value(indexOffsetLength);
			double offsetLength = (double)objValue;
			objValue = masterRow.get_Value(indexDesignatorText);
			string designator = objValue as string;

			// The cast truncates toward zero; for example, 10700.9 becomes 10700.
			RunwayLanding = (long)CalculateRunwayLanding(designator,length, stripLength, offsetLength);

			//Add to ECatalog
			AddElementCatalogRow(masterRow, "Designator_Txt", adhpThresholdTable.Name);
			AddElementCatalogRow(surfaceAreaRow, "Length_Val", adhpSurfaceAreaTable.Name);
			AddElementCatalogRow(surfaceAreaRow, "StripLength_Val", adhpSurfaceAreaTable.Name);
			AddElementCatalogRow(surfaceAreaRow, "OffsetLength_Val", adhpSurfaceAreaTable.Name);
		}

		/// <summary>
		/// Worked example with length 10000, stripLength 11000 and offsetLength 200: displacement
		/// is 1000, offset1 is (1000 - 400) / 2 = 300 and offset2 is 700. Designator "09L" returns
		/// 10700, and "27R" returns 10300.
		/// </summary>
		private double CalculateRunwayLanding(string designator,double length, double stripLength, double offsetLength)
		{
			double displacement = stripLength - length;
			double offset1 = (displacement - (2 * offsetLength)) / 2;
			double offset2 = displacement - offset1;

			// The designator must start with two digits; a shorter or non-numeric prefix throws
			// from Substring or int.Parse.
			if (int.Parse(designator.Substring(0, 2)) <= 18)
			{
				
				return stripLength - offset1;
			}
			else
			{
				return stripLength - offset2;
			}
			
		}

		/// <summary>
		/// The basis code of the first minima row with a non-blank code decides the source of
		/// THRE_TDZE. "TDZE" reads TDZElev_Val from the master threshold row; any other code
		/// follows ADHPSURFACEPOINT_ID to the surface-point row and reads Elev_Val there.
		/// </summary>
		private void CreateTHRE_TDZE(TableWrapper minimaApproachTable, TableWrapper terminalsTable,
			TableWrapper adhpThresholdCartoTable, TableWrapper adhpThresholdTable, TableWrapper adhpSurfacePointTable)
		{
			IRow cartoRow = adhpThresholdCartoTable.QueryFirst();
			IRow masterRow = adhpThresholdTable.GetMasterRow(cartoRow);

			int indexBasisCode = minimaApproachTable.FindField("basis_code");
			string sMinimaApproachDefQuery = GetMinimaApproachDefQuery(terminalsTable);
			List<IRow> rows = minimaApproachTable.Query(sMinimaApproachDefQuery);

			object objValue = null;
			// Stops at the first non-blank basis code and catalogs only that row.
			foreach (IRow row in rows)
			{
				objValue = row.get_Value(indexBasisCode);
				if (objValue != System.DBNull.Value)
				{
					string basisCode = objValue as string;
					if (!string.IsNullOrEmpty(basisCode.Trim()))
					{
						AddElementCatalogRow(row, "basis_code", minimaApproachTable.Name);
						break;
					}
				}
			}

			BasisCode = objValue as string;
			if (string.IsNullOrEmpty(BasisCode))
			{
				throw new InvalidPBBFieldException(String.Format(CultureInfo.CurrentCulture, DTPEResources.DataNullField, "basis_code"));
			}
		
			// The comparison is exact and case-sensitive, so "tdze" takes the surface-point
			// branch.
			if (BasisCode == "TDZE")
			{
				int indexTDZElev = adhpThresholdTable.FindField("TDZElev_Val");
				objValue = masterRow.get_Value(indexTDZElev);
				// "as double?" yields null for DBNull, which gives -10000. Math.Round rounds
				// halves to even, so 12.5 becomes 12 and 13.5 becomes 14.
				double? value = objValue as double?;
				THRE_TDZE = value.HasValue ? (long)Math.Round(value.Value) : -10000;

				AddElementCatalogRow(masterRow, "TDZElev_Val", adhpThresholdTable.Name);
			}
			else
			{
				int indexADHPSurfacePointID = adhpThresholdTable.FindField("ADHPSURFACEPOINT_ID");
			
				objValue = masterRow.get_Value(indexADHPSurfacePointID);
				string surfacePointID = objValue as string;
				if (string.IsNullOrEmpty(surfacePointID))
				{
					throw new InvalidPBBFieldException(String.Format(CultureInfo.CurrentCulture, DTPEResources.DataNullField, "ADHPSURFACEPOINT_ID"));
				}
				string where = "GFID = '" + TableWrapper.EscapeQueryValue(surfacePointID) + "'";
				IRow surfacePointRow = adhpSurfacePointTable.QueryFirst(where);
				int indexElev = adhpSurfacePointTable.FindField("Elev_Val");
				objValue = surfacePointRow.get_Value(indexElev);
				double? value = objValue as double?;
				THRE_TDZE = value.HasValue ? (long)Math.Round(value.Value) : -10000;

				AddElementCatalogRow(surfacePointRow, "Elev_Val", adhpSurfacePointTable.Name);

			}
		}

		/// <summary>
		/// Uses the first ADHP row that matches that layer's definition expression; a missing
		/// elevation becomes -10000.
		/// </summary>
		private void CreateAirportElevation(TableWrapper adhpTable)
		{
			int indexAirportElevation = adhpTable.FindField("Elev_Val");
			IRow row = adhpTable.QueryFirst();
			object value = row.get_Value(indexAirportElevation);
			double? objValue = value as double?;
			AirportElevation = objValue.HasValue ? (long)Math.Round(objValue.Value) : -10000;

			AddElementCatalogRow(row, "Elev_Val", adhpTable.Name);
		}

		/// <summary>
		/// The row must have a GFID field with a non-empty value; otherwise a schema or field
		/// exception is thrown and no entry is added.
		/// </summary>
		private void AddElementCatalogRow(IRow row, string fieldName, string tableName)
		{
			int indexGFID = row.Fields.FindField("GFID");
			if (indexGFID < 0)
			{
				throw new InvalidPBBSchemaException(DTPEResources.DataMissingECGFID);
			}
			object value  = row.get_Value(indexGFID);

			string gfid = value as string;
			if (string.IsNullOrEmpty(gfid))
			{
				throw new InvalidPBBFieldException(DTPEResources.DataNullECGFID);
			}
			m_elementCatalogRows.Add(new string[] { gfid, fieldName, tableName });
		}
	}
}
