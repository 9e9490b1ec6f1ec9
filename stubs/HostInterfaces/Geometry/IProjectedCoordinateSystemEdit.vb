' Stand-in for the host's IProjectedCoordinateSystemEdit interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Has only Define, while ArcObjects' interface also declares DefineEx.
    ''' </summary>
    <ComImport, Guid("ed171f73-1b59-46cb-8e97-50fa80c82fa1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProjectedCoordinateSystemEdit
        Sub Define(Optional ByRef Name As Object = Nothing, Optional ByRef [Alias] As Object = Nothing, Optional ByRef Abbreviation As Object = Nothing, Optional ByRef Remarks As Object = Nothing, Optional ByRef Usage As Object = Nothing, Optional ByRef GeographicCoordinateSystem As Object = Nothing, Optional ByRef projectedUnit As Object = Nothing, Optional ByRef Projection As Object = Nothing, Optional ByRef Parameters As Object = Nothing)
    End Interface
End Namespace
