' Stand-in for the vendor's feature builder's significant points of a geometry.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("2E35A60B-BAEB-4743-A4F8-A819F8A639D1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBPointPropertiesCollection
        ReadOnly Property Count As Integer
        Sub Add(ipPointProperties As IFBPointProperties)
        Function GetProperties(iIndex As Integer) As IFBPointProperties
    End Interface
End Namespace
