' Stand-in for the host's IJSONArray interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    ''' <summary>
    ''' The public interface also adds strings, booleans and longs.
    ''' </summary>
    <ComImport, Guid("AAE5839F-72EB-4A04-91C6-F1AB03FCC4F0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IJSONArray
        Sub AddDoubleEx(Value As Double, precision As Integer)
        Sub AddJSONObject(Value As IJSONObject)
        Sub AddJSONArray(Value As IJSONArray)
        Function ToJSONString(props As IPropertySet) As String
    End Interface
End Namespace
