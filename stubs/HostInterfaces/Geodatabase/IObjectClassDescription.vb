' Stand-in for the host's IObjectClassDescription interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("8A169574-E90A-41EA-8252-8F6643375AA8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IObjectClassDescription
        ReadOnly Property RequiredFields As IFields
        ReadOnly Property InstanceCLSID As UID
        ReadOnly Property ClassExtensionCLSID As UID
    End Interface
End Namespace
