' Stand-in for the host's IComPropertyPage interface (Framework).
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
    <ComImport, Guid("4D41DF67-0175-4E6C-BA5B-BD485CBC82D0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IComPropertyPage
        Property Title As String
        ReadOnly Property Width As Integer
        ReadOnly Property Height As Integer
        ReadOnly Property HelpFile As String
        ReadOnly Property HelpContextID(intControlID As Integer) As Integer
        Property Priority As Integer
        ReadOnly Property IsPageDirty As Boolean
        WriteOnly Property PageSite As IComPropertyPageSite
        Function Applies(ipObjects As ISet) As Boolean
        Sub SetObjects(ipObjects As ISet)
        Function Activate() As Integer
        Sub Deactivate()
        Sub Apply()
        Sub Cancel()
        Sub Show()
        Sub Hide()
    End Interface
End Namespace
