' Stand-in for the host's IRaster2 interface (raster data sources): a raster's cells by map position.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.DataSourcesRaster
    <ComImport, Guid("4a986862-2d27-4fd5-a834-fb6d4a01ff08"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRaster2
        Inherits Global.ESRI.ArcGIS.Geodatabase.IRaster
        Function ToPixelColumn(ByVal MapX As Double) As Integer
        Function ToPixelRow(ByVal MapY As Double) As Integer
        Function GetPixelValue(ByVal iBand As Integer, ByVal iColumn As Integer, ByVal iRow As Integer) As Object
    End Interface
End Namespace
