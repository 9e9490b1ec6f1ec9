' Stand-in for the host's esriJobStatus enumeration (system library).

Namespace ESRI.ArcGIS.esriSystem
    Public Enum esriJobStatus
        esriJobNew = 0
        esriJobSubmitted = 1
        esriJobWaiting = 2
        esriJobExecuting = 3
        esriJobSucceeded = 4
        esriJobFailed = 5
        esriJobTimedOut = 6
        esriJobCancelling = 7
        esriJobCancelled = 8
        esriJobDeleting = 9
        esriJobDeleted = 10
    End Enum
End Namespace
