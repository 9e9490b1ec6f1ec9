' Stand-in for the host's IStandaloneTableCollection interface (Carto).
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
    ''' Unlike ArcObjects, this stub lacks RemoveStandaloneTable and RemoveAllStandaloneTables.
    ''' </summary>
    <ComImport, Guid("CE7E6A84-403B-4AC9-A87D-1E6C86364C87"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IStandaloneTableCollection
        ReadOnly Property StandaloneTableCount As Integer
        Sub AddStandaloneTable(table As IStandaloneTable)
        ReadOnly Property StandaloneTable(Index As Integer) As IStandaloneTable
    End Interface
End Namespace
