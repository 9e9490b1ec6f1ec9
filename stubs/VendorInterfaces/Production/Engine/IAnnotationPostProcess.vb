' Stand-in for the vendor framework's IAnnotationPostProcess interface (a step run on each annotation feature after it is created).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("F7EC1E8C-36E7-4732-A832-EB0971CF5187"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAnnotationPostProcess
        Function Process(ByVal ipAnnotationFeature As Global.ESRI.ArcGIS.Carto.IAnnotationFeature2, ByVal ipDisplay As Global.ESRI.ArcGIS.Display.IDisplay) As Boolean
    End Interface
End Namespace
