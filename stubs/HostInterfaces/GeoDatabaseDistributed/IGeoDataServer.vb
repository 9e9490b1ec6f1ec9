' Stand-in for the host's IGeoDataServer interface (distributed geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.GeoDatabaseDistributed
    <ComImport, Guid("05434B4E-7FEA-49DE-8348-170DC9677EB6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeoDataServer
        ReadOnly Property Replicas As IGPReplicas
    End Interface
End Namespace
