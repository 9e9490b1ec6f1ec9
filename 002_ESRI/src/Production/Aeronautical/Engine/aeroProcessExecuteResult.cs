/*
 * Defines one enum that gives many member names to each of five integer outcomes, 0 to 4, so
 * processes using different naming styles return the same codes.
 */
namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// The outcome of <see cref="IAeroProcess.Execute"/>. The processes name the same five
    /// outcomes in several spellings; every spelling of one outcome has the same value.
    /// </summary>
    public enum aeroProcessExecuteResult
    {
        /// <summary>The process ran to its end.</summary>
        aeroProcessExecuteResultSuccess = 0,
        /// <summary>
        /// All success aliases equal 0, so no comparison can tell them apart. A switch that uses
        /// two of them as case labels won't compile, because the case values are duplicates.
        /// ToString on such a value may print any one of the names that share it, not necessarily
        /// the one written.
        /// </summary>
        aeroProcessExecuteResultSuccessful = 0,
        aeroProcessExecuteResultSuccesful = 0,
        aeroProcessExecuteResultSucceeded = 0,
        aeroProcessExecuteResultNoErrors = 0,
        aeroProcessExecuteResult_OK = 0,
        aeroProcessExecuteResult_Ok = 0,
        aeroProcessExecuteResult_Success = 0,
        aeroProcessExecSuccess = 0,
        aeroProcessExecuteSuccess = 0,
        aeroProcessExecuteCompleted = 0,
        aeroEditResult_Succeeded = 0,
        aePECompleted = 0,
        eAeroSuccess = 0,
        epcSuccessfullyCompleted = 0,
        apxrSUCCEEDED = 0,
        PROC_EXE_OK = 0,
        PROCESS_EXECUTE_RESULT_OK = 0,
        AERO_PROCESS_EXECUTE_SUCCEEDED = 0,
        AllSuccessful = 0,

        /// <summary>The process found nothing to do.</summary>
        aeroProcessExecuteResultNoWork = 1,
        /// <summary>
        /// epcNoFeaturesSelected and PROCESS_EXECUTE_RESULT_NOT_EXECUTED share value 1 with NoWork,
        /// so an empty selection and a skipped run read the same.
        /// </summary>
        aeroProcessExecuteResult_NothingToDo = 1,
        aeroProcessExecuteResultNothingToProcess = 1,
        aeroProcessExecuteResultNotApplicable = 1,
        aeroProcessExecuteResultNoSets = 1,
        aeroProcessExecuteResultSkipped = 1,
        aeroProcessExecuteNoData = 1,
        aePECompletedWithoutAction = 1,
        apxrNO_ACTION_REQUIRED = 1,
        epcNoFeaturesSelected = 1,
        PROC_EXE_NORESULT = 1,
        PROCESS_EXECUTE_RESULT_NOT_EXECUTED = 1,
        AERO_PROCESS_NOT_EXECUTED = 1,

        /// <summary>The process ran to its end with errors on some features.</summary>
        aeroProcessExecuteResultErrors = 2,
        /// <summary>
        /// This is the only alias of value 2, the partial-error outcome.
        /// </summary>
        PROC_EXE_FAIL_SOFT = 2,

        /// <summary>The process failed.</summary>
        aeroProcessExecuteResultFailed = 3,
        /// <summary>
        /// Every failure alias equals 3, including InvalidSelection, FailedCouldNotUpdateData and
        /// FFRNoProductFound. A caller therefore can't tell a bad selection from a failed update by
        /// value.
        /// </summary>
        aeroProcessExecuteResultFailure = 3,
        aeroProcessExecuteResultError = 3,
        aeroProcessExecuteResult_Failed = 3,
        aeroProcessExecuteResultFailedCouldNotUpdateData = 3,
        aeroProcessExecuteResultInvalidSelection = 3,
        aeroProcessExecuteFailed = 3,
        aeroProcessExecuteFail = 3,
        aeroEditResult_Error = 3,
        aePEFailed = 3,
        eAeroUnSuccessful = 3,
        epcFailed = 3,
        apxrFAILED = 3,
        PROCESS_EXECUTE_RESULT_ERROR = 3,
        AERO_PROCESS_EXCEUTED_FAILED = 3,
        FFRNoProductFound = 3,
        Error = 3,

        /// <summary>The user cancelled the process.</summary>
        aeroProcessExecuteResult_Canceled = 4,
        /// <summary>
        /// The cancel and abort aliases all equal 4, so eAeroAbort and aeroProcessExecuteCancelAll
        /// count as a user cancellation.
        /// </summary>
        aeroProcessExecuteResultCancelled = 4,
        aeroProcessExecuteResultCanceled = 4,
        aeroProcessExecuteResultCancled = 4,
        aeroProcessExecuteResultAborted = 4,
        aeroProcessExecuteCancelled = 4,
        aeroProcessExecuteCanceled = 4,
        aeroProcessExecuteCancelAll = 4,
        aeroEditResult_Canceled = 4,
        aePECanceled = 4,
        eAeroCancel = 4,
        eAeroAbort = 4,
        epcCanceled = 4,
        apxrCANCELED = 4,
        PROC_EXE_CANCEL = 4,
        PROCESS_EXECUTE_RESULT_CANCEL = 4,
        /// <summary>
        /// Casting an int outside 0 to 4 still yields a value of this type; Enum.IsDefined is
        /// needed to reject it.
        /// </summary>
        UserCancelled = 4
    }
}
