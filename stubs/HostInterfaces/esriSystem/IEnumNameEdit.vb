' Stand-in for the host's IEnumNameEdit interface (system library).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("08D5D566-3487-4A23-8DCE-52DBDF8CFC16"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumNameEdit
        Sub Add(Name As IName)
    End Interface
End Namespace
