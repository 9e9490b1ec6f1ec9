' Stand-in for the host's IObjectClassEvents interface (geodatabase): a class extension told of created, changed and deleted objects.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("F2EFFD28-9143-45CC-8944-0A1AAC4D5D23"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IObjectClassEvents
        Sub OnCreate(ByVal obj As IObject)
        Sub OnChange(ByVal obj As IObject)
        Sub OnDelete(ByVal obj As IObject)
    End Interface
End Namespace
