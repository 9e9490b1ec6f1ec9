' Stand-in for the host's ITableCollection interface (Carto).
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
    ''' Unlike ArcObjects, this stub lacks AddTable, RemoveTable and RemoveAllTables.
    ''' </summary>
    <ComImport, Guid("7435E6CA-F904-4098-8EC4-7F18573A9C3D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITableCollection
        ReadOnly Property TableCount As Integer
        ReadOnly Property Table(Index As Integer) As ITable
    End Interface
End Namespace
