' Stand-in for the vendor's product library's version of a stored file.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("50AB0C5B-8DC7-4FB3-8690-0797BD62917E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICKBFileVersion
        ReadOnly Property Version As tagCDBVersionData
    End Interface
End Namespace
