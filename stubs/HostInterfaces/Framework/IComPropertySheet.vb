' Stand-in for the host's IComPropertySheet interface (Framework).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Framework
    ''' <summary>
    ''' Lacks ArcObjects members such as AddCategoryID and CanEdit.
    ''' </summary>
    <ComImport, Guid("B62D370D-D827-4899-9A6B-1D1CE095B254"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IComPropertySheet
        Sub AddPage(Page As IComPropertyPage)
        Property Title As String
        Function EditProperties(objects As ISet, parentWindow As Integer) As Boolean
    End Interface
End Namespace
