' Stand-in for the host's ILegendGroup interface (Carto).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Carto
    ''' <summary>
    ''' The ArcObjects ILegendGroup also has InsertClass and RemoveClass, which are not declared
    ''' here.
    ''' </summary>
    <ComImport, Guid("CB10868E-8B45-4F9E-9652-E6133D9A6148"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILegendGroup
        Property Heading As String
        Property Visible As Boolean
        Property Editable As Boolean
        ReadOnly Property ClassCount As Integer
        ReadOnly Property [Class](Index As Integer) As ILegendClass
        Sub AddClass(LegendClass As ILegendClass)
        Sub ClearClasses()
    End Interface
End Namespace
