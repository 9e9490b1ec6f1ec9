using System;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Engine;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Reviewer.Public;
using ESRI.Reviewer.Public.Desktop;
using ESRI.Reviewer.Public.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aviation.WelreTo.DataProcessing;
using dp = ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing;
using dp2 = ESRI.PLTS.Aeronautical.Engine.Aeronautical.DataProcessing;
using EDP = ESRI.Production.Aeronautical.Engine.DataProcessing;

namespace ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes
{
	/// <summary>
	/// Aero process that synchronizes chart features with their master features.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("C77E0169-4F0D-4440-A59C-F5F7425462AD")]
	[ProgId("Processes.FeatureSync")]
	[ComVisible(true)]
	public class FeatureSyncAeroProcess : IAeroProcess
	{
		#region COM Registration Function(s)
		[ComRegisterFunction()]
		// ReSharper disable InconsistentNaming
		static void Reg(string regKey)
		{
			IAeroProcessComponenetCategory.Register(regKey);
		}

		[ComUnregisterFunction()]
		// ReSharper disable InconsistentNaming
		static void Unreg(string regKey)
		{
			IAeroProcessComponenetCategory.UnRegister(regKey);
		}
		#endregion


        #region Member Variables
        /// <summary>
        /// This is static, so all instances share one application properties object, created when
        /// the class is first used.
        /// </summary>
        private static IArcApplicationProperties m_oArcApplicationProperties = new ArcApplicationPropertiesClass(); 
		private IRevSession m_revSession;
		private IPCatInstanceList m_ipPCatInstanceList;
		private ITrackCancel m_trackCancel;
		private FeatureSyncProcessDialog m_featureSyncDialog;
		private dp.SyncCriteria m_syncCriteria;
		private dp2.SyncCharts m_syncCharts;
		private const string mc_messageHeader = "Feature Sync - ";
		#endregion Member Variables




		#region Constructors & Finalizers
		/// <summary>
		/// One dialog is created per instance and reused on every Validate. If creating it fails,
		/// the field stays null and Validate later reports Invalid through its catch block.
		/// </summary>
		public FeatureSyncAeroProcess()
		{
			try
			{
				// create a new instance of the dialog
				m_featureSyncDialog = new FeatureSyncProcessDialog();

			}
			catch (Exception exc)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, exc);
			}
		}
		#endregion Constructors & Finalizers


		#region IAeroProcess Members
		/// <summary>
		/// Besides checking inputs, this shows the modal dialog and stores the criteria that
		/// Execute depends on. Execute must not run unless this returned Valid.
		/// </summary>
		public aeroProcessValidateResult Validate()
		{
			aeroProcessValidateResult retVal = aeroProcessValidateResult.aeroProcessValidateResultValid;
			
			try
			{
				// make sure the TrackCancel parameter is not a null object
				if (m_trackCancel == null)
				{
					System.Windows.Forms.MessageBox.Show("Could not set Track Cancel!", mc_messageHeader,
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					return aeroProcessValidateResult.aeroProcessValidateResultInvalid;
				}

				// make sure a valid ReViewer session exists
				if (m_revSession == null)
				{
					System.Windows.Forms.MessageBox.Show("No valid ReViewer session!", mc_messageHeader,
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					return aeroProcessValidateResult.aeroProcessValidateResultInvalid;
				}

				// create a dialog box for accepting the inputs for the FeatureSync
				IProductionDatabase database = AeroReferenceUtilities.ProductionDatabase;
				// The workspace is set before the dialog opens, so the tables offered come from
				// the production database.
				m_featureSyncDialog.Workspace = database.Workspace;
				m_featureSyncDialog.ShowDialog();

				// get the FeatureSync parameters
				m_syncCriteria = m_featureSyncDialog.SyncCriteria;

				// make sure the user clicked OK on the Feature Sync dialog
				if (m_syncCriteria == null)
				{
					// A null criteria object is how the dialog signals that it was closed without
					// OK.
					System.Windows.Forms.MessageBox.Show("User canceled Feature Sync Dialog!", mc_messageHeader,
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					return aeroProcessValidateResult.aeroProcessValidateResultInvalid;
				}

			}
			catch (Exception exc)
			{
				retVal = aeroProcessValidateResult.aeroProcessValidateResultInvalid;
				ExceptionHandler.HandleException(this.GetType().Namespace, exc);
			}

			return retVal;
		}
		/// <summary>
		/// Any exception leaves the starting Errors result in place. Only a completed Sync call
		/// replaces it.
		/// </summary>
		public aeroProcessExecuteResult Execute()
		{
			
			//Start with errors; the result of the sync replaces it when the sync completes
			aeroProcessExecuteResult aeroProcessRunResult = aeroProcessExecuteResult.aeroProcessExecuteResultErrors;
			
			try
			{
				// check if the Map is empty. If it is empty exit
				if (m_ipPCatInstanceList.Count == 0)
				{
					return aeroProcessExecuteResult.aeroProcessExecuteResultNoWork;
				}

				// create a collection for the FeatureSync engine
				ITableSyncCriteriaCollection tableSyncCriteriaCollection = new dp.TableSyncCriteriaCollection();

				// set the included tables
				m_syncCriteria.IncludedTableDataSets.Reset();
				// The collection is reset first so enumeration starts at its first item, even
				// after an earlier run. The same applies to the field collections below.
				foreach (ITableData tableData in (dp.TableDataCollection)m_syncCriteria.IncludedTableDataSets)
				{
					// get the table
					IProductionDatabase database = AeroReferenceUtilities.ProductionDatabase;
					// The database reference is fetched again on each pass. Each table is opened
					// by the name chosen in the dialog.
					IFeatureClass featureClass = database.OpenTable(tableData.TableName) as IFeatureClass;

					// Names that open as plain tables, or that fail to open, are skipped without a
					// message. As a result, the collection can end up empty.
					if (featureClass != null)
					{
						// create a table sync criteria
						ITableSyncCriteria tableSyncCriteria = new dp.TableSyncCriteria();
						tableSyncCriteria.table = featureClass as ITable;

						// add the included fields
						IFieldCollection tableDataIncludedFieldNames = ((IFieldSyncCriteria)tableData).IncludedFieldNames;
						tableDataIncludedFieldNames.Reset();
						foreach (string includedFieldName in (dp.FieldCollection)tableDataIncludedFieldNames)
						{
							(tableSyncCriteria as IFieldSyncCriteria).AddIncludedFieldName(includedFieldName);
						}

						// add the excluded fields
						IFieldCollection tableDataExcludedFieldNames = ((IFieldSyncCriteria)tableData).ExcludedFieldNames;
						tableDataExcludedFieldNames.Reset();
						foreach (string excludedFieldName in (dp.FieldCollection)tableDataExcludedFieldNames)
						{
							(tableSyncCriteria as IFieldSyncCriteria).AddExcludedFieldName(excludedFieldName);
						}

						// add the criteria to the collection
						((dp.TableSyncCriteriaCollection)tableSyncCriteriaCollection).AddTableSyncCriteria(tableSyncCriteria);
					}
				}

				// create a new instance of the FeatureSync engine processor
				m_syncCharts = new dp2.SyncCharts(new dp2.MasterFinder(), new EDP.AeroReviewerWriter(m_revSession, m_trackCancel),
					m_ipPCatInstanceList, m_trackCancel);


				// set the table sync criteria collection to the processor
				m_syncCharts.TableSyncCriteriaCollection = tableSyncCriteriaCollection;

				// call the sync method
				pltsProcessExecuteResult result = m_syncCharts.Sync();

				// determine the execute result
				aeroProcessRunResult = GetAeroProcessExecuteResult(result);				
			}
			catch (Exception exc)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, exc);
			}

			return aeroProcessRunResult;
		}

        /// <summary>
        /// Both the outer and inner failures are contained here. The ReViewer lookup in particular
        /// never fails Init; it only leaves the session null for Validate to reject.
        /// </summary>
        public void Init(IPCatInstanceList ipPCatInstanceList, int lHWnd, ITrackCancel trackCancel)
		{
			try
			{
				m_trackCancel = trackCancel;
				m_ipPCatInstanceList = ipPCatInstanceList;

				try
				{
					// get a hold of the Extension Manager and get the ReViewer Engine Extension
					IExtensionManager extensionManager = m_oArcApplicationProperties.ExtensionManager;
					// The extension is looked up by class id. If it is missing, the cast gives
					// null, the next line throws, and the inner catch clears the session.
					IExtension ipExtension = extensionManager.FindExtension("{4d8c99bc-5096-406c-b48a-0581399add77}");

					// get the ReViewer Session
					IRevExtension revExtension = ipExtension as IRevExtension;
					IRevEngineExtension revEngineExtension = revExtension.RevEngineExtension;
					m_revSession = revEngineExtension.ReviewerSession;
				}
				catch
				{
					m_revSession = null;
				}


			}
			catch (Exception exc)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, exc);
			}
		}
		public string Description
		{
			get { return ESRI.Production.Aviation.WelreTo.Properties.Resources.FeatureSyncDescription; }
		}
        public string Name
        {
            get { return "Feature Sync"; }
        }

		#endregion IAeroProcessMembers

		#region Private Methods
		/// <summary>
		/// This maps each sync result to the matching aero result one to one. Any result not listed
		/// is reported as Errors rather than passed through.
		/// </summary>
		public aeroProcessExecuteResult GetAeroProcessExecuteResult(pltsProcessExecuteResult pltsResult)
		{
			// The Cancelled starting value is always replaced, because every branch, including the
			// default, assigns a result.
			aeroProcessExecuteResult aeroExecuteResult = aeroProcessExecuteResult.aeroProcessExecuteResultCancelled;

			// check the process result  
			switch (pltsResult)
			{
				case pltsProcessExecuteResult.pltsProcessExecuteResultCancelled:
					aeroExecuteResult = aeroProcessExecuteResult.aeroProcessExecuteResultCancelled;
					break;

				case pltsProcessExecuteResult.pltsProcessExecuteResultErrors:
					aeroExecuteResult = aeroProcessExecuteResult.aeroProcessExecuteResultErrors;
					break;

				case pltsProcessExecuteResult.pltsProcessExecuteResultNoErrors:
					aeroExecuteResult = aeroProcessExecuteResult.aeroProcessExecuteResultNoErrors;
					break;

				default:
					//any other result is reported as errors
					aeroExecuteResult = aeroProcessExecuteResult.aeroProcessExecuteResultErrors;
					break;
			}

			return aeroExecuteResult;
		}
		#endregion Private Methods
	}
}
