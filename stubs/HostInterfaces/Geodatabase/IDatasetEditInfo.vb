' Stand-in for the host's IDatasetEditInfo interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("357F4EC7-AA7D-4172-B104-300071EAC160"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDatasetEditInfo
        ReadOnly Property CanEdit As Boolean
    End Interface
End Namespace
