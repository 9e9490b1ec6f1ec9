' Stand-in for the reviewer library's error classes of a result.
Namespace ESRI.Reviewer.Public.Engine
    Public Enum reviewerErrorClass
        reviewerRecoverableError = 1
        esriErrorAttribute = 2
        esriRevEC1 = 3
        revErrorClassModification = 4
        reviewerCustomErr = 5
    End Enum
End Namespace
