/*
 * Runs the chart lead text calculation as a COM-visible aero process over a list of chart
 * instances. Init stores the instance list and cancel tracker, Validate checks those two values
 * and the two reference workspaces, and Execute passes both stored values to
 * ChartLeadTextCalculator.ProcessCharts and turns its answer into an execute result. Init must run
 * before Validate and Execute, because both read only the fields Init sets.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.Production.Aeronautical.Engine;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.DataProcessing;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("3D6E84DA-984E-4120-B7E3-4842340A1F96")]
    [ProgId("Processes.ChartLeadTextCalculator")]
    [ComVisible(true)]
    public class ChartLeadTextCalculatorAP : IAeroProcess
    {

        /// <summary>
        /// Set only by Init; Validate rejects null, and Execute reads Count without its own null
        /// check.
        /// </summary>
        private IPCatInstanceList m_pPCatInstanceList;
        ITrackCancel m_pTrackCancel;

        #region COM Registration Function(s)
        /// <summary>
        /// Runs during COM registration with the class's registry key, which is handed to the aero
        /// process category helper; Unreg undoes it the same way.
        /// </summary>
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

        #region IAeroProcess Members

        public string Description
        {
            get
            {
                return ESRI.Production.Aviation.WelreTo.Properties.Resources.ChartLeadTextCalculatorDescription;
                
            }
        }

        public string Name
        {
            get
            {
                return ESRI.Production.Aviation.WelreTo.Properties.Resources.ChartLeadTextCalculatorName;
                
            }
        }

        public aeroProcessExecuteResult Execute()
        {
            //Start as cancelled; the result is set to no errors only when the calculator reports success
            aeroProcessExecuteResult pResult = aeroProcessExecuteResult.aeroProcessExecuteResultCancelled;
            bool success = false;

            try
            {
                // An empty list returns NoWork straight from inside the try, so the success check
                // below never runs. A null list throws here and is reported as Errors.
                if (m_pPCatInstanceList.Count == 0)
                    return aeroProcessExecuteResult.aeroProcessExecuteResultNoWork;

                //Run the ChartLeadTextCalculator; it returns true when the user cancelled
                success = !ChartLeadTextCalculator.ProcessCharts(m_pPCatInstanceList, m_pTrackCancel);

            }
            catch (Exception excep)
            {
                // success is still false at this point, so the check below cannot replace Errors
                // with NoErrors.
                pResult = aeroProcessExecuteResult.aeroProcessExecuteResultErrors;
                ExceptionHandler.HandleException(ESRI.Production.Aviation.WelreTo.Properties.Resources.ChartLeadTextCalculatorName, excep);
            }

            //If success set the return value to no errors
            if (success)
                pResult = aeroProcessExecuteResult.aeroProcessExecuteResultNoErrors;

            // Outcomes: NoWork for an empty list, Errors on an exception, Cancelled when
            // ProcessCharts returns true, and NoErrors when it returns false.
            return pResult;
       
       
       
        }

        /// <summary>
        /// lHWnd is not used. Both references are stored as given, and checking them for null is
        /// left to Validate.
        /// </summary>
        public void Init(IPCatInstanceList pPCatInstanceList, int lHWnd, ITrackCancel pTrackCancel)
        {
            m_pPCatInstanceList = pPCatInstanceList;
            m_pTrackCancel = pTrackCancel;
        }

        public aeroProcessValidateResult Validate()
        {
            aeroProcessValidateResult validateResult = aeroProcessValidateResult.aeroProcessValidateResultValid;
            ArcApplicationPropertiesClass appPropeties = new ArcApplicationPropertiesClass();

            try
            {

                // The checks run in this order, and the first one that fails sets Invalid and
                // throws to the shared catch. The checks after it are skipped, so only one message
                // is shown.
                if (AeroReferenceUtilities.ProductLibrary.Workspace == null)
                {
                    validateResult = aeroProcessValidateResult.aeroProcessValidateResultInvalid;
                    throw new Exception("The Product Library workspace is not set.");
                }
                if (AeroReferenceUtilities.ProductionDatabase.Workspace == null)
                {
                    validateResult = aeroProcessValidateResult.aeroProcessValidateResultInvalid;
                    throw new Exception("The Production Database workspace is not set.");
                }
                if (m_pPCatInstanceList == null)
                {
                    validateResult = aeroProcessValidateResult.aeroProcessValidateResultInvalid;
                    throw new Exception("The PCat instance list was null.");
                }

                if(m_pTrackCancel == null)
                {
                     validateResult = aeroProcessValidateResult.aeroProcessValidateResultInvalid;
                    throw new Exception("Could not set the cancel tracker.");
                }
            }
            catch (Exception excep)
            {
                // The message appears in a box titled with the process name, and the result set
                // before the throw is then returned.
                MessageBox.Show(excep.Message, ESRI.Production.Aviation.WelreTo.Properties.Resources.ChartLeadTextCalculatorName);
            }
            return validateResult;
                
                
        }

        #endregion
    }
}
