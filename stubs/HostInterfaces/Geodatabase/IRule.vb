' Stand-in for the host's IRule interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' Type is a plain Integer here, where the host interface returns esriRuleType.
    ''' </summary>
    <ComImport, Guid("EC346025-4BD1-4C4C-AB89-9E7BA4F2EE9D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRule
        ReadOnly Property Type As Integer
        Property Helpstring As String
        Property ID As Integer
    End Interface
End Namespace
