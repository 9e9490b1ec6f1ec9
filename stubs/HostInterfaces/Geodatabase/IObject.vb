' Stand-in for the host's IObject interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("D9DF93EC-FD7C-4FCE-A7FF-D7E91BF0CCE3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IObject
        Inherits IRow
        ReadOnly Property [Class] As IObjectClass
    End Interface
End Namespace
