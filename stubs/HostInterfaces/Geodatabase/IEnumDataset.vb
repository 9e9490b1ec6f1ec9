' Stand-in for the host's IEnumDataset interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("5EF9375A-B645-4DDA-804A-B80F6C56D058"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumDataset
        Function [Next]() As IDataset
        Sub Reset()
    End Interface
End Namespace
