' Stand-in for the host's IExport interface (Output).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Output
    ''' <summary>
    ''' The public interface also has members such as Priority and StepProgressor, which are left
    ''' out here.
    ''' </summary>
    <ComImport, Guid("59E7050D-66AC-43C7-81D6-BAEAADF19C0D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IExport
        Property ExportFileName As String
        Property Resolution As Integer
        ReadOnly Property Name As String
        ReadOnly Property Filter As String
        Property PixelBounds As IEnvelope
        Function StartExporting() As Integer
        Sub FinishExporting()
        Sub Cleanup()
    End Interface
End Namespace
