' Stand-in for the host's IExportPropertiesDialog interface (OutputUI): a property page of an export format's options.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Output

Namespace ESRI.ArcGIS.OutputUI
    <ComImport, Guid("94FEE68D-95C2-47D6-A0BF-FC69134D8353"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IExportPropertiesDialog
        Function IsValidObject(ByVal pIExport As IExport) As Boolean
        Sub SetObject(ByVal pObject As IExport)
        ReadOnly Property hWnd As Integer
        ReadOnly Property Priority As Integer
    End Interface
End Namespace
