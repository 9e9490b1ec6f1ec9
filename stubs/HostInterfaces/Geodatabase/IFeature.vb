' Stand-in for the host's IFeature interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("AB1A19D6-AAB4-4098-BAA0-CD53E207ECC9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeature
        Inherits IObject
        Property Shape As IGeometry
        ReadOnly Property ShapeCopy As IGeometry
        ReadOnly Property Extent As IEnvelope
        ReadOnly Property FeatureType As esriFeatureType
    End Interface
End Namespace
