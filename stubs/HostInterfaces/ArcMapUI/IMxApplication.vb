' Stand-in for the host's IMxApplication interface (ArcMapUI).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.ArcMapUI
    ''' <summary>
    ''' Lacks members of the ArcObjects interface, such as Paper and Printer.
    ''' </summary>
    <ComImport, Guid("C18E1E17-1C28-47B7-856C-6874B29AEBDE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMxApplication
        ReadOnly Property Display As IAppDisplay
        ReadOnly Property SelectionEnvironment As ISelectionEnvironment
    End Interface
End Namespace
