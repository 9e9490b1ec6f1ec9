' Stand-in for the vendor's feature builder's coordinate format (how coordinates are written in descriptions).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("037FD9A1-EEA8-4E8A-B37D-15CA4B64788D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICoordinateMask2
    End Interface
End Namespace
