' Stand-in for the host's IGPParameterEdit3 interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    ''' <summary>
    ''' The public interface also has category and dependency members.
    ''' </summary>
    <ComImport, Guid("B086FD75-F143-4166-931C-C9E9423F1270"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPParameterEdit3
        Property Name As String
        Property DisplayName As String
        Property DataType As IGPDataType
        Property Value As IGPValue
        Property Direction As esriGPParameterDirection
        Property ParameterType As esriGPParameterType
        Property Enabled As Boolean
        Property Domain As IGPDomain
    End Interface
End Namespace
