' Stand-in for the vendor product catalog's area of interest of an instance (its extent and scales).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("C886FBBF-5B76-4E1D-84A9-3AC6AD35DF4D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatAOI
        ReadOnly Property Shape As Global.ESRI.ArcGIS.Geometry.IGeometry
        ReadOnly Property MapScale As Double
        ReadOnly Property ReferenceScale As Double
        ReadOnly Property AOIType As IPCatEntryType
        ReadOnly Property UseData As Boolean
    End Interface
End Namespace
