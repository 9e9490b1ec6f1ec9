' Stand-in for the host's _ULARGE_INTEGER structure (system library): a 64-bit size.
Namespace ESRI.ArcGIS.esriSystem
    Public Structure _ULARGE_INTEGER
        Public QuadPart As ULong
    End Structure
End Namespace
