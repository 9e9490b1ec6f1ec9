' Stand-in for the host's IGPValueTable interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Catalog
Imports ESRI.ArcGIS.Geoprocessing

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("A514390B-8FAB-41A8-8FF4-D2D014E8881F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPValueTable
        ReadOnly Property RecordCount As Integer
        ReadOnly Property DataTypeCount As Integer
        Function GetValue(row As Integer, column As Integer) As IGPValue
        Sub SetValue(row As Integer, column As Integer, Value As IGPValue)
        Sub AddDataType(DataType As IGPDataType)
        Sub AddRecord(Values As IArray)
    End Interface
End Namespace
