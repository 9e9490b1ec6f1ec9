' Stand-in for the vendor's product library's database of an instance (a stored, zipped file geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("765F5041-B834-4BB1-8031-2E676556183D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICKBDatabase
        ReadOnly Property Database As ICKBFile
        ReadOnly Property DatabaseType As ckbConnectionType
    End Interface
End Namespace
