' Stand-in for the vendor's production data editing error codes.
Namespace ESRI.Production.Engine
    Public Enum PDEErrorCodes
        ERRORCODE_PARAMETERS = 5001
        ERRORCODE_GEODESIC = 5002
        ERRORCODE_BUFFER = 5003
    End Enum
End Namespace
