' Stand-in for the host's IPersistVariant interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("CD3EC766-E7E6-4FA6-BD3D-FD8F855A0D85"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPersistVariant
        ReadOnly Property ID As UID
        Sub Load(Stream As IVariantStream)
        Sub Save(Stream As IVariantStream)
    End Interface
End Namespace
