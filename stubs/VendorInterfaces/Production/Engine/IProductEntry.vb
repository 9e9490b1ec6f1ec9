' Stand-in for the vendor's product library's product entry (its files checked out together).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("5135FBE4-4A49-416E-A7FE-05FC790D209F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProductEntry
        Sub UndoCheckOut(ipTrackCancel As ITrackCancel, ipMessages As IGPMessages)
    End Interface
End Namespace
