' Stand-in for the host's IWorkspaceConfiguration interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("6A51F1D2-A9C7-49E8-8247-0BECACBF1829"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IWorkspaceConfiguration
        ReadOnly Property ConfigurationKeywords As IEnumConfigurationKeyword
    End Interface
End Namespace
