' Stand-in for the vendor framework's IComAnnotationUtilities interface (annotation classes, their labeling properties and source feature classes).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.esriSystem

Namespace ESRI.Production.Engine
    <ComImport, Guid("EDF68B83-7E4C-4190-B5A9-DCAD553562AB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IComAnnotationUtilities
        Function GetAnnotationClassExtensionFromSublayer(ByVal ipAnnotationSublayer As IAnnotationSublayer) As IAnnotationClassExtension
        Function GetAnnotateLayerPropertiesForSublayer(ByVal ipAnnotationSublayer As IAnnotationSublayer) As IAnnotateLayerProperties
        Function GetSourceFeatureClass(ByVal ipAnnotationFeatureClass As IFeatureClass) As IFeatureClass
        Function GetSourceFeatureClassBySublayer(ByVal ipAnnotationSublayer As IAnnotationSublayer) As IFeatureClass
        Function GetSourceFeatureLayerByLayer(ByVal ipAnnotationLayer As ILayer, ByVal ipMap As IMap) As IFeatureLayer
        Function GetTextBoxWidth(ByVal ipTextElement As ITextElement, ByVal ipDisplay As IDisplay) As Double
        Function GetTextElementTextHeight(ByVal ipTextElement As ITextElement, ByVal ipDisplay As IDisplay) As Double
        Function GetReferenceScale(ByVal ipAnnotationFeatureClass As IFeatureClass) As Double
        Sub GiveGeometryToAnnoFeatureWithoutGeometry(ByVal ipFeature As IFeature, ByVal ipSpatialReference As ISpatialReference)
        Sub AdjustLeaderTolerance(ByVal ipAnnotationFeature As IAnnotationFeature, ByVal iMapScale As Integer, ByVal dblPreviousReferenceScale As Double, ByVal ipDisplay As IDisplay)
        Sub ResizeFeatureAccentBarGap(ByVal ipFeature As IFeature, ByVal iMapScale As Integer, ByVal iPreviousReferenceScale As Integer, ByVal ipDisplay As IDisplay, ByVal ipStatistic As IToolResultStatistic)
        Sub ResizeFeatureLeaderWidthFunction(ByVal ipFeature As IFeature, ByVal iMapScale As Integer, ByVal iPreviousReferenceScale As Integer, ByVal ipDisplay As IDisplay, ByVal ipStatistic As IToolResultStatistic)
        Function AnnoFeatureNeedsResizing(ByVal ipAnnotationFeature As IAnnotationFeature) As Boolean
        Sub UpdateAnnoSizes(ByVal ipFeature As IFeature, ByVal iMapScale As Integer)
        Sub SetWordSpacing(ByVal ipFeature As IFeature, ByVal ipDisplay As IDisplay, ByVal dblWordSpacing As Double)
        Sub AnnoUpdater_Refire(ByVal ipAnnotationFeature As IAnnotationFeature, ByVal ipStatistic As IToolResultStatistic, ByVal iMapScale As Integer, ByVal ipDisplay As IDisplay)
        Sub AdjustAnnoMargins(ByVal ipFeature As IFeature, ByVal iMapScale As Integer, ByVal ipDisplay As IDisplay)
        Function UpdateAnnotation(ByVal ipSelectionSet As ISelectionSet2, ByVal ipTrackCancel As ITrackCancel, ByVal ipDisplay As IDisplay, ByVal ipPCatInstance As IPCatInstance, ByVal dblMapScale As Double, ByVal ipStatistic As IToolResultStatistic) As ISelectionSet
        Sub DeleteSelectionSet(ByVal ipSelectionSet As ISelectionSet)
    End Interface
End Namespace
