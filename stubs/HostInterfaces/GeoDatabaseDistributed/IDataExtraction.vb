' Stand-in for the host's IDataExtraction interface (distributed geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.GeoDatabaseDistributed
    <ComImport, Guid("AB878D4C-D95F-404B-9EDD-D05443C1DB32"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDataExtraction
        Sub Extract(Description As IReplicaDescription, ReuseSchema As Boolean)
    End Interface
End Namespace
