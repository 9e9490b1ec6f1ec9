' Stand-in for the host's IUnitConverter interface (esriSystem).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("996847be-1db5-414b-8705-a7b7d2e9134d"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IUnitConverter
        Function ConvertUnits(dValue As Double, inUnits As esriUnits, outUnits As esriUnits) As Double
    End Interface
End Namespace
