using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Aviation.WelreTo.Properties;

// The CoClass apCreateMulitNavaids is the core class where the process is executed. 
// The class inherits from the IAeroProcess, it is essential to implement this interface. 
// It is also essential to add the Registration Functions to Register and Unregister the process.

namespace ESRI.Production.Aviation.WelreTo.MultiNavaids
{
    /// <summary>
    /// COM-visible charting process that adds multi-navaid features for each drawing list. The host
    /// calls Validate, then Init, then Execute.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("83AABCE7-E98B-48FE-80E6-9996EB6030E2")]
    [ProgId("apCreateMultiNavaids_NET.apCreateMultiNavaids")]
    public class apCreateMultiNavaids : IAeroProcess
    {

        #region Private Variables

        private ITrackCancel m_pTrackCancel;
        private IFeatureClass m_pMultiNavaidsFC;
        private IFeatureClass m_pNavaidsFC;
        private ITraceDebugger m_pDebugger;
        private string m_pAeroProcessName;
        private string m_pAeroProcessDescription;

        //PCatInstance represents a Drawing List, if there are multiple Drawing Lists are used for processing than
        //the Distribution Information Dialog will display an option. Suppose, IFR Hi, Low and En Route Drawing Lists 
        //are selected and Create Multi Navaids process is ran, than we will have a PCatInstanceList with 3 Drawing Lists.
        private IPCatInstanceList m_ipPCatInstanceList;

        #endregion

        #region Functions
        /// <summary>
        /// Registers the class in the aeronautical process component category so the host can list
        /// it.
        /// </summary>
        [ComRegisterFunction]
        static void Reg(string regKey)
        {
            IAeroProcessComponenetCategory.Register(regKey);
        }

        [ComUnregisterFunction]
        static void Unreg(string regKey)
        {
            IAeroProcessComponenetCategory.UnRegister(regKey);
        }
        #endregion

        #region Constructor
        public apCreateMultiNavaids()
        {
            try
            {
                //Debugger Object to log the process.
                m_pDebugger = new TraceDebuggerClass();
                m_pDebugger.SetIndentSize(4);
                // The log path is put into the resource format string, so the log sits in the
                // shared aeronautical debug folder.
                m_pDebugger.SetDebugFile(String.Format(Resources.MultiNavaidsLog, AeroLogPaths.GetDebugLogPath()));

                m_pAeroProcessDescription = Resources.CreatesMultiNavaids;
                m_pAeroProcessName = Resources.CreateMultiNavaids;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(GetType().Namespace, exc);
            }
        }
        #endregion
        #region IAeroProcess Members

        public string Description
        {
            get { return m_pAeroProcessDescription; }
        }

        public string Name
        {
            get { return m_pAeroProcessName; }
        }

        /// <summary>
        /// Uses the feature classes found by Validate; if Validate did not succeed first, they are
        /// null.
        /// </summary>
        public aeroProcessExecuteResult Execute()
        {
            try
            {
                //If no Drawing List has been selected, return Not Executed.
                if (m_ipPCatInstanceList.Count == 0)
                    return aeroProcessExecuteResult.AERO_PROCESS_NOT_EXECUTED;

                CreateMultinavaids pCreateMultiNavaids = new CreateMultinavaids();

                // Each drawing list is processed in turn with one helper instance; an exception
                // stops the later lists.
                for (int i = 0; i < m_ipPCatInstanceList.Count; i++)
                    pCreateMultiNavaids.UpdateMultinavaids(m_ipPCatInstanceList.Item(i), m_pNavaidsFC, m_pMultiNavaidsFC, m_pTrackCancel, null, null, null, null);

                return aeroProcessExecuteResult.AERO_PROCESS_EXECUTE_SUCCEEDED;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return aeroProcessExecuteResult.AERO_PROCESS_EXCEUTED_FAILED;
        }

        public void Init(IPCatInstanceList ipPCatInstanceList, int lHWD, ITrackCancel pTrackCancel)
        {
            try
            {
                m_ipPCatInstanceList = ipPCatInstanceList;
                m_pTrackCancel = pTrackCancel;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Opens both feature classes from the production workspace and stores them for Execute. A
        /// missing class is reported as a license error, since that is the only failure result used
        /// here.
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            try
            {
                //Workspace Level Check for Multi-Navaids Feature Class.
                m_pMultiNavaidsFC = ESRI.Production.Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "MultiNavaids");
                if (m_pMultiNavaidsFC == null)
                {
                    System.Windows.Forms.MessageBox.Show(Resources.MultiNavaidFCNotFound,
                        Resources.CreateMultiNavaids, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return aeroProcessValidateResult.AERO_PROCESS_VALIDATE_LICENSE_ERROR;
                }

                //Workspace Level check for Navaids Feature Class.
                m_pNavaidsFC = ESRI.Production.Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "NAVAIDS");
                if (m_pNavaidsFC == null)
                {
                    System.Windows.Forms.MessageBox.Show(Resources.NavaidFCNotFound,
                        Resources.CreateMultiNavaids, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return aeroProcessValidateResult.AERO_PROCESS_VALIDATE_LICENSE_ERROR;
                }

                return aeroProcessValidateResult.AERO_PROECSS_VALIDTATE_SUCCEEDED;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return aeroProcessValidateResult.AERO_PROCESS_VALIDATE_LICENSE_ERROR;
        }

        #endregion
    }
}
