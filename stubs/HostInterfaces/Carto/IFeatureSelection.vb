' Stand-in for the host's IFeatureSelection interface (Carto).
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
    ''' Lacks CombinationMethod, which the ArcObjects IFeatureSelection also declares.
    ''' </summary>
    <ComImport, Guid("BD5C6BF6-EFF2-48B9-8371-875A77CF78DA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureSelection
        Property SelectionSet As ISelectionSet
        Property BufferDistance As Double
        Property SelectionColor As IColor
        Property SetSelectionSymbol As Boolean
        Property SelectionSymbol As ISymbol
        Sub Add(Feature As IFeature)
        Sub Clear()
        Sub SelectFeatures(Filter As IQueryFilter, Method As esriSelectionResultEnum, justOne As Boolean)
        Sub SelectionChanged()
    End Interface
End Namespace
