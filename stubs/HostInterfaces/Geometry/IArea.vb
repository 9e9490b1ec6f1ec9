' Stand-in for the host's IArea interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Unlike the host's IArea, QueryCentroid and QueryLabelPoint are not declared.
    ''' </summary>
    <ComImport, Guid("0709c3ad-631c-44c2-9197-4917b5173a2f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IArea
        ReadOnly Property Area As Double
        ReadOnly Property Centroid As IPoint
        ReadOnly Property LabelPoint As IPoint
    End Interface
End Namespace
