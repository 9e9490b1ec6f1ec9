' Stand-in for the host's IGPFunction interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    <ComImport, Guid("5AE64836-2455-4CAF-8C39-594A48A09B24"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPFunction
        ReadOnly Property Name As String
        ReadOnly Property DisplayName As String
        ReadOnly Property MetadataFile As String
        ReadOnly Property FullName As IName
        ReadOnly Property ParameterInfo As IArray
        ReadOnly Property DialogCLSID As UID
        ReadOnly Property HelpContext As Integer
        ReadOnly Property HelpFile As String
        Function IsLicensed() As Boolean
        Function Validate(paramvalues As IArray, updateValues As Boolean, envMgr As IGPEnvironmentManager) As IGPMessages
        Sub Execute(paramvalues As IArray, TrackCancel As ITrackCancel, envMgr As IGPEnvironmentManager, message As IGPMessages)
        Function GetRenderer(pParam As IGPParameter) As Object
    End Interface
End Namespace
