' Stand-in for the vendor's graphic table engine's unit scaling options of a table.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("2BE81E6E-BC61-4589-90EB-E63E4EBA001E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteUnitScalingOptions
        Property EnableScaling As Boolean
        Property Scaler As IGteUnitScaler
        Property XUnits As gteUnits
        Property YUnits As gteUnits
        Property ScaleDimensions As gteScaleDimensions
    End Interface
End Namespace
