' Stand-in for the host's IGPDataType interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Catalog
Imports ESRI.ArcGIS.Geoprocessing

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("EEAADB3D-6D7A-4201-BC0C-7838F78C7B92"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPDataType
        ReadOnly Property Name As String
        ReadOnly Property DisplayName As String
        Function CreateValue(text As String) As IGPValue
    End Interface
End Namespace
