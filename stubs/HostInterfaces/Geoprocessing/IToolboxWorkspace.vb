' Stand-in for the host's IToolboxWorkspace interface (geoprocessing): a folder of toolbox files.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geoprocessing
    <ComImport, Guid("72E3AE42-74A1-4F98-8941-4C64743CA98B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IToolboxWorkspace
        Function OpenToolbox(Name As String) As IToolbox
    End Interface
End Namespace
