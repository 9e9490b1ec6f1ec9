' Stand-in for the host's ISchemaLock interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' No GetCurrentSchemaLocks here, unlike the host interface.
    ''' </summary>
    <ComImport, Guid("42906430-970E-470D-9673-B08B09A72010"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISchemaLock
        Sub ChangeSchemaLock(schemaLock As esriSchemaLock)
    End Interface
End Namespace
