' Stand-in for the host's IJSONObject interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    ''' <summary>
    ''' The public interface also adds longs and nulls and reads values back.
    ''' </summary>
    <ComImport, Guid("DFF39853-A0DB-4B6F-8222-CCE7E573BA37"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IJSONObject
        Sub AddString(Name As String, Value As String)
        Sub AddDouble(Name As String, Value As Double)
        Sub AddDoubleEx(Name As String, Value As Double, precision As Integer)
        Sub AddBoolean(Name As String, Value As Boolean)
        Sub AddJSONObject(Name As String, Value As IJSONObject)
        Sub AddJSONArray(Name As String, Value As IJSONArray)
        Function ToJSONString(props As IPropertySet) As String
    End Interface
End Namespace
