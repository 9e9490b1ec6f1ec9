' Stand-in for the host's IGeoProcessorResult interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    ''' <summary>
    ''' The public interface also has output and cancel members.
    ''' </summary>
    <ComImport, Guid("6C783285-7138-4D64-B7AA-1B29BD243498"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeoProcessorResult
        ReadOnly Property Status As esriJobStatus
        ReadOnly Property ReturnValue As Object
        ReadOnly Property MessageCount As Integer
        Function GetMessage(Index As Integer) As String
        Function GetMessages(severity As Integer) As String
    End Interface
End Namespace
