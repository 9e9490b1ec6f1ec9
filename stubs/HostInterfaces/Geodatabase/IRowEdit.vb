' Stand-in for the host's IRowEdit interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("4CEACC9B-A792-4422-8F4C-D93460E67D0F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRowEdit
        Sub DeleteSet([Set] As ISet)
    End Interface
End Namespace
