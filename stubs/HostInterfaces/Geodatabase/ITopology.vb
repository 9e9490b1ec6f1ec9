' Stand-in for the host's ITopology interface (geodatabase).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' The host interface also has ClusterTolerance, State, DirtyArea and RemoveClass.
    ''' </summary>
    <ComImport, Guid("B1A15EAF-96C1-4F9E-8A11-8B5E0C7A6F21"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITopology
        ReadOnly Property Cache As ITopologyGraph
        Sub AddClass(classToAdd As IClass, Weight As Double, XYRank As Integer, ZRank As Integer, EventNotificationOnValidate As Boolean)
        Function ValidateTopology(areaToValidate As Global.ESRI.ArcGIS.Geometry.IEnvelope) As Global.ESRI.ArcGIS.Geometry.IEnvelope
    End Interface
End Namespace
