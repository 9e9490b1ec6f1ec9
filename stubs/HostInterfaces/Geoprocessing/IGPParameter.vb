' Stand-in for the host's IGPParameter interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    ''' <summary>
    ''' Lacks ArcObjects members such as ParameterDependencies, HasBeenValidated and Managed.
    ''' </summary>
    <ComImport, Guid("12F993CC-D773-4FAB-B763-355D6C84C4EB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPParameter
        ReadOnly Property Name As String
        ReadOnly Property DisplayName As String
        ReadOnly Property DataType As IGPDataType
        ReadOnly Property Value As IGPValue
        ReadOnly Property Direction As esriGPParameterDirection
        ReadOnly Property ParameterType As esriGPParameterType
        ReadOnly Property Enabled As Boolean
        ReadOnly Property Altered As Boolean
        ReadOnly Property Domain As IGPDomain
    End Interface
End Namespace
