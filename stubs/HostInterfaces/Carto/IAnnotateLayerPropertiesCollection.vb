' Stand-in for the host's IAnnotateLayerPropertiesCollection interface (Carto).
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
    ''' Lacks members of the ArcObjects collection, such as Remove and Sort.
    ''' </summary>
    <ComImport, Guid("380ACE05-8374-4F9E-BC95-526E990ED6FE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAnnotateLayerPropertiesCollection
        Sub Clear()
        Sub Add(item As IAnnotateLayerProperties)
        ReadOnly Property Count As Integer
        Sub QueryItem(index As Integer, <Out> ByRef item As IAnnotateLayerProperties, <Out> ByRef placedElements As IElementCollection, <Out> ByRef unplacedElements As IElementCollection)
    End Interface
End Namespace
