' Stand-in for the vendor's graphic table engine's unit scaler (scales table sizes with a map).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("A968729E-BBEE-432B-BA30-83EAA161CD42"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteUnitScaler
        Property ReferenceMap As Global.ESRI.ArcGIS.Carto.IMap
        Property AutoScaling As Boolean
    End Interface
End Namespace
