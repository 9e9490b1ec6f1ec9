' Stand-in for the host's IUniqueValueRenderer interface (Carto).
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
    ''' Unlike ArcObjects, this stub lacks RemoveValue, RemoveAllValues and DefaultLabel.
    ''' </summary>
    <ComImport, Guid("AFE51B8B-0E2A-4ADF-B1CA-A18C220DF22C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IUniqueValueRenderer
        Property FieldCount As Integer
        Property Field(Index As Integer) As String
        Property FieldDelimiter As String
        Property DefaultSymbol As ISymbol
        Property UseDefaultSymbol As Boolean
        ReadOnly Property ValueCount As Integer
        ReadOnly Property Value(Index As Integer) As String
        Property Symbol(sValue As String) As ISymbol
        Property Label(sValue As String) As String
        Sub AddValue(Value As String, Heading As String, Symbol As ISymbol)
    End Interface
End Namespace
