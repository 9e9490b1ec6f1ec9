' Stand-in for the vendor's feature builder's helper that makes the parameter lists of the common constructions.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("F64E965B-F7BB-46BC-82FB-36476F4E9629"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBGeometryPropertiesHelper
        Property Environment As IFBEnvironment
        Function CreateBufferedSegmentParameters2(ipFromPoint As IFBPointProperties, ipToPoint As IFBPointProperties, dLeftBuffer As Double, dRightBuffer As Double, eEndType As pltsFBBufferEndType, eAngularUnits As esriDirectionUnits, eLinearUnits As pltsFBLinearUnits) As IFBParameterList
        Function CreateFBGeodesicCircleParameters(ipCenterPoint As IFBPointProperties, dRadius As Double, eAngularUnits As esriDirectionUnits, eLinearUnits As pltsFBLinearUnits) As IFBParameterList
    End Interface
End Namespace
