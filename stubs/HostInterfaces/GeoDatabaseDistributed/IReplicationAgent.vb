' Stand-in for the host's IReplicationAgent interface (distributed geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.GeoDatabaseDistributed
    <ComImport, Guid("9D1B00BE-B081-4AE0-8932-041404B199CE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IReplicationAgent
        ''' <summary>
        ''' The library's IReplicationAgent also offers SynchronizeReplica, which this stub lacks.
        ''' </summary>
        Sub CreateReplica(ParentVersion As String, ParentGDS As IGeoDataServer, ChildGDS As IGeoDataServer, ReplicaName As String, Description As IGPReplicaDescription, Options As IGPReplicaOptions)
    End Interface
End Namespace
