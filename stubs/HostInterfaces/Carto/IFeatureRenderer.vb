' Stand-in for the host's IFeatureRenderer interface (Carto).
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
    <ComImport, Guid("4EB6D9BF-04F9-4136-8664-9DCD94A4CDB0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureRenderer
        Function CanRender(featClass As IFeatureClass, Display As IDisplay) As Boolean
        Sub Draw(Cursor As IFeatureCursor, DrawPhase As esriDrawPhase, Display As IDisplay, TrackCancel As ITrackCancel)
        WriteOnly Property ExclusionSet As IFeatureIDSet
        Sub PrepareFilter(fc As IFeatureClass, queryFilter As IQueryFilter)
        ReadOnly Property RenderPhase(DrawPhase As esriDrawPhase) As Boolean
        ReadOnly Property SymbolByFeature(Feature As IFeature) As ISymbol
    End Interface
End Namespace
