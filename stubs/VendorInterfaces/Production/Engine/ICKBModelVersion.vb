' Stand-in for the vendor framework's ICKBModelVersion interface (a version of a data model).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("D516EBB1-8284-402B-B131-478ABF181556"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICKBModelVersion
        ReadOnly Property Model As ICKBModel
        ReadOnly Property Version As tagCDBVersionData
    End Interface
End Namespace
