' Stand-in for the host's IFDOGraphicsLayer interface (Carto).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Carto
    ''' <summary>
    ''' Declares no members of its own, while the ArcObjects IFDOGraphicsLayer has BeginAddElements,
    ''' DoAddElements and EndAddElements.
    ''' </summary>
    <ComImport, Guid("A612E31F-614A-408F-8DE9-9F4A67C1A83F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFDOGraphicsLayer
        Inherits IGraphicsLayer
    End Interface
End Namespace
