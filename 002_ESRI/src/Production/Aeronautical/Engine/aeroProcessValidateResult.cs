namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// The outcome of <see cref="IAeroProcess.Validate"/>. The processes name the outcomes in
    /// several spellings; every spelling of one outcome has the same value.
    /// </summary>
    public enum aeroProcessValidateResult
    {
        /// <summary>The process can run.</summary>
        aeroProcessValidateSuccess = 0,
        aeroProcessValidateSuccessfull = 0,
        aeroProcessValidateSucceeded = 0,
        aeroProcessValidateCompleted = 0,
        aeroProcessValidateOk = 0,
        aeroProcessValidateResult_OK = 0,
        aeroProcessValidateResult_Success = 0,
        aeroProcessValidateResultValid = 0,
        aeroProcessValidateResultSuccesful = 0,
        aeroProcessValidateResultOK = 0,
        aeroProcessValidateResultSuccess = 0,
        aeroProcessValidateResultSUCCESS = 0,
        aeroEditAction_Enable = 0,
        aePVPassed = 0,
        eAeroValidated = 0,
        epcsuccess = 0,
        apvrSUCCEEDED = 0,
        PROC_VALIDATE_OK = 0,
        PROCESS_VALIDATE_RESULT_VALID = 0,
        AERO_PROECSS_VALIDTATE_SUCCEEDED = 0,
        OK = 0,

        /// <summary>The process cannot run on what it was given.</summary>
        aeroProcessValidateResultInvalid = 1,
        aeroProcessValidateResultInvalidInput = 1,
        aeroProcessValidateInvalidSelection = 1,
        aeroEditAction_InvalidWorkspace = 1,
        PROCESS_VALIDATE_RESULT_INVALID = 1,
        PROC_ERROR_CAN_NOT_INITIALIZE = 1,
        AERO_PROCESS_VALIDATE_LICENSE_ERROR = 1,

        /// <summary>The validation failed.</summary>
        aeroProcessValidateFailure = 2,
        aeroProcessValidateFailed = 2,
        aeroProcessValidateFail = 2,
        aeroProcessValidateError = 2,
        aeroProcessValidateResultFAILED = 2,
        aeroProcessValidateResultFailed = 2,
        aeroProcessValidateResultFail = 2,
        aeroProcessValidateResult_Failed = 2,
        eAeroValidatedFailed = 2,
        aePVFailed = 2,
        epcfailed = 2,
        apvrFAILURE = 2,
        Error = 2
    }
}
