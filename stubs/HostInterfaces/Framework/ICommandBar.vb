' Stand-in for the host's ICommandBar interface (Framework).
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
    ''' Lacks ArcObjects members such as Add, Dock and IsVisible.
    ''' </summary>
    <ComImport, Guid("AD7E3D29-132E-4EEA-89BD-C80CE142A633"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICommandBar
        Function Find(identifier As Object, Optional noRecurse As Boolean = False) As ICommandItem
        ReadOnly Property Count As Integer
    End Interface
End Namespace
