' Stand-in for the host's IStepProgressor interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("F8DA82B7-0F3D-4B16-A1A3-7ADF7DEAD754"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IStepProgressor
        Inherits IProgressor
        Property MinRange As Integer
        Property MaxRange As Integer
        Property StepValue As Integer
        Property Position As Integer
        Shadows Property Message As String
        Function OffsetPosition(offsetValue As Integer) As Integer
        Shadows Sub [Step]()
        Shadows Sub Show()
        Shadows Sub Hide()
    End Interface
End Namespace
