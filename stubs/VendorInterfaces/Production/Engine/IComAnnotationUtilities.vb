' Stand-in for the vendor framework's IComAnnotationUtilities interface (annotation classes, their labeling properties and source feature classes).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("EDF68B83-7E4C-4190-B5A9-DCAD553562AB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IComAnnotationUtilities
        Function GetAnnotationClassExtensionFromSublayer(ByVal ipAnnotationSublayer As IAnnotationSublayer) As IAnnotationClassExtension
        Function GetAnnotateLayerPropertiesForSublayer(ByVal ipAnnotationSublayer As IAnnotationSublayer) As IAnnotateLayerProperties
        Function GetSourceFeatureClass(ByVal ipAnnotationFeatureClass As IFeatureClass) As IFeatureClass
        Function GetSourceFeatureClassBySublayer(ByVal ipAnnotationSublayer As IAnnotationSublayer) As IFeatureClass
        Function GetSourceFeatureLayerByLayer(ByVal ipAnnotationLayer As ILayer, ByVal ipMap As IMap) As IFeatureLayer
    End Interface
End Namespace
