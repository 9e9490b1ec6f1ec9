' Stand-in for the host's IExportPropertiesRouter interface (OutputUI): names the export options page class that shows an export's options.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem

Namespace ESRI.ArcGIS.OutputUI
    <ComImport, Guid("0C263897-4568-4583-89C4-78C3EE0A83A4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IExportPropertiesRouter
        ReadOnly Property ExportPropertiesClass As UID
    End Interface
End Namespace
