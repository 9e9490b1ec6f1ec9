' Stand-in for the host's ICommandBars interface (Framework).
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
    ''' Only Find is declared, while ArcObjects' ICommandBars also has Create.
    ''' </summary>
    <ComImport, Guid("1BA71472-5843-4E93-A255-627D7BC7268E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICommandBars
        Function Find(identifier As Object, Optional noRecurse As Boolean = False, Optional noCreate As Boolean = False) As ICommandItem
    End Interface
End Namespace
