' Stand-in for the host's ICommandItem interface (Framework).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Framework
    <ComImport, Guid("78561A0B-615C-438D-BFDA-E75ECCD297D4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICommandItem
        ReadOnly Property Command As ICommand
        ''' <summary>
        ''' Caption is read-only here, though ArcObjects lets it be set; Tooltip and Parent are
        ''' absent.
        ''' </summary>
        ReadOnly Property Caption As String
        ReadOnly Property Name As String
        ReadOnly Property Category As String
        ReadOnly Property ID As UID
        ReadOnly Property [Type] As esriCommandTypes
        Sub Execute()
    End Interface
End Namespace
