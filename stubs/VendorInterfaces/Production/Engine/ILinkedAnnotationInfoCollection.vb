' Stand-in for the vendor framework's ILinkedAnnotationInfoCollection interface (the feature-linked annotation created for the features of a layer).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("C9098334-56BC-4D0A-8CBA-107042EBA295"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILinkedAnnotationInfoCollection
        ReadOnly Property Count As Integer
    End Interface
End Namespace
