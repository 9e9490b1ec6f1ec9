' Stand-in for the host's IGPValueTableType interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    <ComImport, Guid("E99613C7-A681-43C5-B095-EFAE3568E142"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPValueTableType
        Sub AddDataType(DataType As IGPDataType, Name As String, Width As Integer, Domain As IGPDomain)
    End Interface
End Namespace
