' Stand-in for the vendor's framework's geodesy utilities (unit conversions and angle normalisation).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("F4AE88C5-E4DA-4AEA-B8A9-2EA0158AE7AA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeodesyUtilities
        Function ConvertAngle(dAngle As Double, eFromUnits As esriDirectionUnits, eToUnits As esriDirectionUnits) As Double
        Function ConvertDistance(dDistance As Double, eFromUnits As pltsFBLinearUnits, eToUnits As pltsFBLinearUnits) As Double
        Function NormalizeRadians0To2pi(dRadians As Double) As Double
    End Interface
End Namespace
