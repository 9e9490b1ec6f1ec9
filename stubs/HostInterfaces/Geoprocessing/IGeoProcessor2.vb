' Stand-in for the host's IGeoProcessor2 interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    ''' <summary>
    ''' The public interface also has environment, messaging and validation members.
    ''' </summary>
    <ComImport, Guid("C7D6B09B-0F8D-413B-93F6-7F0398DF9D75"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeoProcessor2
        Property OverwriteOutput As Boolean
        Property AddOutputsToMap As Boolean
        Property AddToResults As Boolean
        Sub AddToolbox(toolbox As String)
        Function Execute(Name As String, ipValues As IVariantArray, pTrackCancel As ITrackCancel) As IGeoProcessorResult
    End Interface
End Namespace
