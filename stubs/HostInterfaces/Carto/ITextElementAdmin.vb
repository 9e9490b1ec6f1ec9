' Stand-in for the host's ITextElementAdmin interface (Carto).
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
    <ComImport, Guid("ADE7DEB6-B8BE-4CA7-AFC8-E644BF344687"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITextElementAdmin
        Sub PutAngle(angle As Double)
        Function QuerySymbol() As ITextSymbol
        Property SuspendReadOnlyMode As Boolean
        Sub UpdateTextPath()
    End Interface
End Namespace
