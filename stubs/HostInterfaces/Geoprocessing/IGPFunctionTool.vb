' Stand-in for the host's IGPFunctionTool interface (geoprocessing): a tool that runs a function of a function factory.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geoprocessing
    <ComImport, Guid("9D42E018-F3DF-452A-A6DA-794119227593"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPFunctionTool
        ReadOnly Property [Function] As IGPFunction
    End Interface
End Namespace
