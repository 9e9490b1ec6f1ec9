/*
 * Registers as an aeronautical COM process that recomputes the t_flag and waypoint annotation
 * abbreviation codes of ATSRoutes features, one chart instance at a time. Init stores the chart
 * instance list, cancel tracker, progressor and database references that Validate and Execute then
 * read. For each chart, Execute loads that chart's rows as ATSUpdtTStatusRow objects and filters
 * them by subtype and special exclusion. It then runs the updater's flag pass and abbreviation
 * check over them. Finally it walks an update cursor and writes back the values the updater
 * recorded per OID, committing after each chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo.Properties;

namespace ESRI.Production.Aviation.WelreTo
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("85E11237-F708-4D23-AAAC-C44F7BCA3D0F")]
	public class AeroATSUpdateTStatus : IAeroProcess
	{
		/// <summary>
		/// Runs when the assembly is registered for COM and adds the class to the aero process
		/// component category; Unreg removes it again.
		/// </summary>
		[ComRegisterFunction]
		private static void Reg(string regKey)
		{
			IAeroProcessComponenetCategory.Register(regKey);
		}

		[ComUnregisterFunction]
		private static void Unreg(string regKey)
		{
			IAeroProcessComponenetCategory.UnRegister(regKey);
		}

		private ITrackCancel m_pTrackCancel;

		private IProductionDatabase m_pProductionDatabase;

		private IProductLibrary m_pProductLibrary;

		private IPCatEnvironment m_pPCatEnvironment;

		private IPCatInstanceList m_ipPCatInstanceList;

		private ITraceDebugger m_pDebugger = new TraceDebuggerClass();
		
		private IStepProgressor m_pStepProg;

		public aeroProcessExecuteResult Execute()
		{
			// An empty chart list ends the run before the feature class is opened or any edit
			// session starts.
			if (m_ipPCatInstanceList.Count == 0)
			{
				return aeroProcessExecuteResult.aeroProcessExecuteNoData;
			}
			IQueryFilter ipQueryFilter = null;
			IFeatureClass ipATSRoutesClass = null;
			ICursor ipCursor = null;
			IRow ipRow = null;
			ATSUpdtTStatusRow oATSRow = null;
			EditSessionHelper editSessionHelper = null;
			IFeatureCursor ipUpdateCursor = null;
			IFeature ipFeature = null;
			try
			{
				bool isCanceled = false;
				string mapId = string.Empty;
				ipATSRoutesClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "ATSRoutes");
				string[] datasetFieldNames = new string[20]
				{
					"wpt1_key",
					"wpt2_key",
					"wpt1_desc_1",
					"wpt2_desc_1",
					"ats_ident",
					"min_alt_west",
					"min_alt_east",
					"lower_limit",
					"ChartType",
					"Direction",
					"upper_limit",
					"maa",
					"Product",
					"t_flag",
					"Wpt1AnnoAbbrIt",
					"Wpt2AnnoAbbrIt",
					"MapID",
					"fc_subtype",
					"special_exclusion",
					"LastUpdate"
				};
				Dictionary<string, int> fieldIndices = SummaryTableUtilities.GetFieldIndices(ipATSRoutesClass.Fields, datasetFieldNames, true);
				// One edit session spans the run. It is stopped with true and restarted after each
				// uncancelled chart, so that chart's edits are saved before the next one begins.
				editSessionHelper = new EditSessionHelper(ipATSRoutesClass);
				editSessionHelper.StartEditing(false);
				ATSRouteTStatusUpdater aTSRouteTStatusUpdater = new ATSRouteTStatusUpdater();
				m_pDebugger.SetDebugFile(AeroPostLoadUtilities.GetATSTStatusUpdateLogFilePath());
				((IDebugFileWriter)aTSRouteTStatusUpdater).Debugger = m_pDebugger;
				for (int i = 0; i < m_ipPCatInstanceList.Count && m_pTrackCancel.Continue(); i++)
				{
					IPCatInstance ipPCatInstance = m_ipPCatInstanceList.Item(i);
					mapId = ipPCatInstance.PCatID.Path;
					aTSRouteTStatusUpdater = new ATSRouteTStatusUpdater();
					ipQueryFilter = new QueryFilterClass();
					ipQueryFilter.SubFields = "*";
					// Single quotes in the map id are doubled for the SQL literal, so A'B becomes
					// MAPID = 'A''B'. The same filter is reused for the update cursor, so the
					// write loop visits the same chart's rows that were read.
					ipQueryFilter.WhereClause = "MAPID = '" + (mapId ?? string.Empty).Replace("'", "''") + "'";
					ipCursor = (ICursor)ipATSRoutesClass.Search(ipQueryFilter, false);
					ipRow = ipCursor.NextRow();
					List<ATSUpdtTStatusRow> allRows = new List<ATSUpdtTStatusRow>();
					while (ipRow != null)
					{
						ATSUpdtTStatusRow oNewRow = new ATSUpdtTStatusRow(ipRow, fieldIndices);
						// Rows skipped by the constructor carry OID -99999 and are left out of
						// allRows. allRows later serves as the full context for every filtered
						// row.
						if (oNewRow.OID != -99999)
						{
							allRows.Add(oNewRow);
						}
						if (ipRow != null)
						{
							Marshal.ReleaseComObject(ipRow);
							ipRow = null;
						}
						ipRow = ipCursor.NextRow();
					}
					if (ipCursor != null)
					{
						Marshal.ReleaseComObject(ipCursor);
						ipCursor = null;
					}
					string chartClassName = ipPCatInstance.PCatID.ClassName.ToString().ToUpper();
					double mapScale;
					// Reads the first related AOI, so at least one must exist; a null scale there
					// falls back to 750000.
					if (Utilities.GetValueIsNull(ipPCatInstance.RelatedAOIs.Item(0).MapScale))
					{
						mapScale = 750000.0;
					}
					else
					{
						mapScale = ipPCatInstance.RelatedAOIs.Item(0).MapScale;
					}
					string chartType;
					chartType = PCatUtilities.GetChartType(ipPCatInstance);
					// An empty chart type from PCatUtilities becomes "B" before it is passed to
					// SetATSRouteTFlag.
					if (chartType == string.Empty)
					{
						chartType = "B";
					}
					List<ATSUpdtTStatusRow> filteredRows = new List<ATSUpdtTStatusRow>();
					// Chart class names ENROUTE and AACDTD, compared case-insensitively, select
					// the matching special exclusion; any other class gets None. Rows with subtype
					// 7 or 8 are always dropped. For ENROUTE or AACDTD, a row whose
					// special_exclusion equals that chart's exclusion is dropped too.
					aeroSpecialExclusions eAeroSpecialExclusion = (chartClassName.ToUpper() == "ENROUTE".ToUpper()) ? aeroSpecialExclusions.Enroute : ((chartClassName.ToUpper() == "AACDTD".ToUpper()) ? aeroSpecialExclusions.AACDTD : aeroSpecialExclusions.None);
					if (eAeroSpecialExclusion != aeroSpecialExclusions.None)
					{
						filteredRows = allRows.Where(delegate (ATSUpdtTStatusRow oATSRouteRow)
						{
							if (oATSRouteRow.FcSubtype != 7 && oATSRouteRow.FcSubtype != 8 && oATSRouteRow.SpecExcl != eAeroSpecialExclusion)
							{
								return true;
							}
							return false;
						}).ToList();
					}
					else
					{
						filteredRows = allRows.Where((ATSUpdtTStatusRow oATSRouteRow) => oATSRouteRow.FcSubtype != 7 && oATSRouteRow.FcSubtype != 8).ToList();
					}
					m_pStepProg.Message = Resources.ATSStatus + mapId;
					m_pStepProg.Position = 0;
					m_pStepProg.MinRange = 0;
					// MaxRange is kept at least 1 so an empty list still gives the progressor a
					// valid range. The same range serves both passes, with Position reset to 0
					// between them.
					m_pStepProg.MaxRange = ((filteredRows.Count > 0) ? filteredRows.Count : 1);
					m_pStepProg.StepValue = 1;
					m_pStepProg.Show();
					m_pDebugger.PrintDebug(Resources.Aero_UpdateTStatus + DateTime.Now);
					// The first pass gives the updater allRows as well, not just the filtered
					// rows. Writing oATSRow back stores the same reference, since the row type is
					// a class.
					for (int j = 0; j < filteredRows.Count && !isCanceled; j++)
					{
						oATSRow = filteredRows[j];
						aTSRouteTStatusUpdater.SetATSRouteTFlag(oATSRow, chartType, allRows);
						filteredRows[j] = oATSRow;
						m_pStepProg.Step();
						if (!m_pTrackCancel.Continue())
						{
							isCanceled = true;
						}
					}
					m_pTrackCancel.Reset();
					m_pStepProg.Position = 0;
					// VerifyAbbritConsistency runs only after the first pass has finished over
					// every filtered row. A cancel from the first pass skips this pass entirely.
					for (int k = 0; k < filteredRows.Count && !isCanceled; k++)
					{
						oATSRow = filteredRows[k];
						aTSRouteTStatusUpdater.VerifyAbbritConsistency(oATSRow);
						m_pStepProg.Step();
						if (!m_pTrackCancel.Continue())
						{
							isCanceled = true;
						}
					}
					if (ipUpdateCursor != null)
					{
						Marshal.ReleaseComObject(ipUpdateCursor);
						ipUpdateCursor = null;
					}
					ipUpdateCursor = ipATSRoutesClass.Update(ipQueryFilter, false);
					if (ipFeature != null)
					{
						Marshal.ReleaseComObject(ipFeature);
						ipFeature = null;
					}
					ipFeature = ipUpdateCursor.NextFeature();
					int wpt1AbbrIdx = -1;
					int wpt2AbbrIdx = -1;
					int tFlagIdx = -1;
					// Field indices are looked up only when the cursor returns a feature, so a
					// chart with no rows skips the write loop without touching the map.
					if (ipFeature != null)
					{
						wpt1AbbrIdx = fieldIndices["Wpt1AnnoAbbrIt"];
						wpt2AbbrIdx = fieldIndices["Wpt2AnnoAbbrIt"];
						tFlagIdx = fieldIndices["t_flag"];
					}
					bool isChanged = false;
					while (ipFeature != null)
					{
						// A column is written only if the updater recorded a value for this OID
						// and the stored value is null or differs. For example, a stored t_flag of
						// 2 with a recorded 3 is overwritten, while a recorded 3 over a stored 3
						// is left alone. The stored value is cast to int, so the column must hold
						// an integer.
						if (aTSRouteTStatusUpdater.m_oATSUpdtTFlagDict.ContainsKey(ipFeature.OID) && (Utilities.GetValueIsNull(ipFeature.get_Value(tFlagIdx)) || (int)ipFeature.get_Value(tFlagIdx) != aTSRouteTStatusUpdater.m_oATSUpdtTFlagDict[ipFeature.OID]))
						{
							ipFeature.set_Value(tFlagIdx, aTSRouteTStatusUpdater.m_oATSUpdtTFlagDict[ipFeature.OID]);
							isChanged = true;
						}
						if (aTSRouteTStatusUpdater.m_oATSUpdtW1AbbrDict.ContainsKey(ipFeature.OID) && (Utilities.GetValueIsNull(ipFeature.get_Value(wpt1AbbrIdx)) || (int)ipFeature.get_Value(wpt1AbbrIdx) != aTSRouteTStatusUpdater.m_oATSUpdtW1AbbrDict[ipFeature.OID]))
						{
							ipFeature.set_Value(wpt1AbbrIdx, aTSRouteTStatusUpdater.m_oATSUpdtW1AbbrDict[ipFeature.OID]);
							isChanged = true;
						}
						if (aTSRouteTStatusUpdater.m_oATSUpdtW2AbbrDict.ContainsKey(ipFeature.OID) && (Utilities.GetValueIsNull(ipFeature.get_Value(wpt2AbbrIdx)) || (int)ipFeature.get_Value(wpt2AbbrIdx) != aTSRouteTStatusUpdater.m_oATSUpdtW2AbbrDict[ipFeature.OID]))
						{
							ipFeature.set_Value(wpt2AbbrIdx, aTSRouteTStatusUpdater.m_oATSUpdtW2AbbrDict[ipFeature.OID]);
							isChanged = true;
						}
						// LastUpdate is stamped and Store called once per feature, and only when
						// at least one of the three columns changed. isChanged is then reset for
						// the next feature.
						if (isChanged)
						{
							ipFeature.set_Value(fieldIndices["LastUpdate"], DateTime.Now);
							ipFeature.Store();
							isChanged = false;
						}
						if (ipFeature != null)
						{
							Marshal.ReleaseComObject(ipFeature);
							ipFeature = null;
						}
						ipFeature = ipUpdateCursor.NextFeature();
					}
					// A cancel seen here skips this chart's commit. After the loop, the session is
					// ended with StopEditing(false) and the cancelled result is returned.
					if (!m_pTrackCancel.Continue())
					{
						isCanceled = true;
					}
					if (!isCanceled)
					{
						editSessionHelper.StopEditing(true);
						editSessionHelper.StartEditing(false);
					}
				}
				if (!isCanceled)
				{
					editSessionHelper.StopEditing(true);
					return aeroProcessExecuteResult.aeroProcessExecuteSuccess;
				}
				editSessionHelper.StopEditing(false);
				MessageBox.Show("Processing has been canceled.");
				return aeroProcessExecuteResult.aeroProcessExecuteCancelled;
			}
			catch (Exception ex)
			{
				// On any exception the open edit session is ended with false before the failure
				// result is returned.
				if (editSessionHelper != null)
				{
					editSessionHelper.StopEditing(false);
				}
				ExceptionHandler.HandleException(typeof(AeroATSUpdateTStatus).Namespace, ex);
				return aeroProcessExecuteResult.aeroProcessExecuteFailed;
			}
			finally
			{
				// Releases whichever cursor and row COM objects are still held, then hides the
				// progressor and resets the cancel tracker on every exit path.
				if (ipUpdateCursor != null)
				{
					Marshal.ReleaseComObject(ipUpdateCursor);
					ipUpdateCursor = null;
				}
				if (ipFeature != null)
				{
					Marshal.ReleaseComObject(ipFeature);
					ipFeature = null;
				}
				if (ipCursor != null)
				{
					Marshal.ReleaseComObject(ipCursor);
					ipCursor = null;
				}
				if (ipRow != null)
				{
					Marshal.ReleaseComObject(ipRow);
					ipRow = null;
				}
				m_pStepProg.Hide();
				m_pTrackCancel.Reset();
			}
		}

		/// <summary>
		/// The progressor is taken from the cancel tracker by an as-cast. The product library and
		/// PCat environment are fetched only when a production database is available.
		/// </summary>
		public void Init(IPCatInstanceList pPCatInstanceList, int lHWnd, ITrackCancel pTrackCancel)
		{
			try
			{
				m_ipPCatInstanceList = pPCatInstanceList;
				m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;
				m_pTrackCancel = pTrackCancel;
				m_pStepProg = pTrackCancel.Progressor as IStepProgressor;
				if (m_pProductionDatabase != null)
				{
					m_pProductLibrary = AeroReferenceUtilities.ProductLibrary;
					m_pPCatEnvironment = AeroReferenceUtilities.PCatEnvironment;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AeroATSUpdateTStatus).Namespace, ex);
			}
		}

		/// <summary>
		/// Checks in order: both workspaces, the chart list, the PCat environment, then
		/// ATSDBUtils.CheckTStatus. The first failing check shows its message and returns failure.
		/// </summary>
		public aeroProcessValidateResult Validate()
		{
			try
			{
				if (m_pProductionDatabase.Workspace == null || m_pProductLibrary.Workspace == null)
				{
					MessageBox.Show(Resources.DbConnFail);
					return aeroProcessValidateResult.aeroProcessValidateFailed;
				}
				if (m_ipPCatInstanceList == null)
				{
					MessageBox.Show(Resources.NotSetPCatInstanceList, Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return aeroProcessValidateResult.aeroProcessValidateFailed;
				}
				if (m_pPCatEnvironment == null)
				{
					MessageBox.Show(Resources.NoValidPCat, Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return aeroProcessValidateResult.aeroProcessValidateFailed;
				}
				if (!ATSDBUtils.CheckTStatus())
				{
					MessageBox.Show(Resources.TStatusFail, Resources.UpdateTStatus, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return aeroProcessValidateResult.aeroProcessValidateFailed;
				}
				return aeroProcessValidateResult.aeroProcessValidateSuccess;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AeroATSUpdateTStatus).Namespace, ex);
				return aeroProcessValidateResult.aeroProcessValidateFailed;
			}
		}

		public string Name => Resources.UpdateTStatus;

		public string Description => Resources.FlightLevelsChange;
	}
}
