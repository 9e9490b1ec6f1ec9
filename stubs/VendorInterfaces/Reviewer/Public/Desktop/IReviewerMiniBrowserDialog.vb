' Stand-in for the vendor's reviewer library's mini browser of results (the user data of its dockable window).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Reviewer.Public.Desktop
    <ComImport, Guid("66D5E9AE-F39D-4FDD-B3CB-753C66B06B0E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IReviewerMiniBrowserDialog
        Sub InitializeError(pResults As Global.ESRI.Reviewer.Public.Engine.IRevResultEnum, pApp As Object)
    End Interface
End Namespace
