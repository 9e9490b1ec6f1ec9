' Stand-in for the reviewer library's contexts in which results are written.
Namespace ESRI.Reviewer.Public.Engine
    Public Enum reviewerResultsContext
        esriContextNewErrors = 0
        revResultsContextReviewerBatchProc = 1
    End Enum
End Namespace
