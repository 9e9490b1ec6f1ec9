' Stand-in for the host's IGPValue interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Catalog
Imports ESRI.ArcGIS.Geoprocessing

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("0CB7ACCD-63D8-4177-A731-CE35C03E9BDB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPValue
        ReadOnly Property DataType As IGPDataType
        Function GetAsText() As String
        Function SetAsText(text As String) As IGPMessage
        Function IsEmpty() As Boolean
        Sub Empty()
    End Interface
End Namespace
