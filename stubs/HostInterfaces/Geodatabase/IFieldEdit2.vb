' Stand-in for the host's IFieldEdit2 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("E58AB9B2-2544-4641-87EE-E2CACB840B95"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFieldEdit2
        Inherits IFieldEdit
    End Interface
End Namespace
