namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// The outcome of a synchronization run. Every spelling of one outcome has the same value.
    /// </summary>
    public enum pltsProcessExecuteResult
    {
        /// <summary>The run completed without errors.</summary>
        pltsProcessExecuteResultNoErrors = 0,
        pltsSuccess = 0,
        Completed = 0,

        /// <summary>The run completed with errors.</summary>
        pltsProcessExecuteResultErrors = 1,
        pltsFailed = 1,
        Failed = 1,

        /// <summary>The run was cancelled.</summary>
        pltsProcessExecuteResultCancelled = 2,
        pltsCancelled = 2,
        Canceled = 2
    }
}
