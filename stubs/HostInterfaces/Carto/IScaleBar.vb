' Stand-in for the host's IScaleBar interface (Carto).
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
    <ComImport, Guid("52C341ED-7867-4579-ADE7-E44CF3390374"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IScaleBar
        Property Units As esriUnits
        Property UnitLabelGap As Double
        Property UnitLabelPosition As esriScaleBarPos
        Property UnitLabelSymbol As ITextSymbol
        Property ResizeHint As esriScaleBarResizeHint
        ''' <summary>
        ''' Typed Decimal here, whereas the ArcObjects IScaleBar declares Division as Double.
        ''' </summary>
        Property Division As Decimal
        Property Divisions As Short
        Property Subdivisions As Short
        Property DivisionsBeforeZero As Short
        Property BarHeight As Double
        Property LabelPosition As esriVertPosEnum
        Property LabelGap As Double
        Property LabelFrequency As esriScaleBarFrequency
        Property LabelSymbol As ITextSymbol
    End Interface
End Namespace
