' Stand-in for the host's ICodedValueDomain2 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("275AD1DE-1E9A-46FD-8BA3-5257878C853B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICodedValueDomain2
        Inherits ICodedValueDomain
        Sub SortByName(Descending As Boolean)
        Sub SortByValue(Descending As Boolean)
    End Interface
End Namespace
