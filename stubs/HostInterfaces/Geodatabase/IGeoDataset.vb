' Stand-in for the host's IGeoDataset interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("4C35059F-6432-4290-8166-8712BD728246"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeoDataset
        ReadOnly Property SpatialReference As ISpatialReference
        ReadOnly Property Extent As IEnvelope
    End Interface
End Namespace
