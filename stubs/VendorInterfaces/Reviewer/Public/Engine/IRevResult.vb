' Stand-in for the reviewer library's result: its specification and properties (origin, notes, named values).
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Engine
    <ComImport, Guid("C2EB78FF-507D-4B02-B02E-19E967A758BA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevResult
        Property RevErrorSpecification As IRevResultSpecification
        ReadOnly Property ResultProperties As Global.ESRI.ArcGIS.esriSystem.IPropertySet
    End Interface
End Namespace
