' Stand-in for the host's IGPCodedValueDomain interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    ''' <summary>
    ''' Lacks ArcObjects' AddStringCode.
    ''' </summary>
    <ComImport, Guid("D6053114-713C-4683-B239-CD54933515B0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPCodedValueDomain
        ReadOnly Property CodeCount As Integer
        ReadOnly Property Value(Index As Integer) As IGPValue
        ReadOnly Property Name(Index As Integer) As String
        Sub AddCode(Value As IGPValue, Name As String)
    End Interface
End Namespace
