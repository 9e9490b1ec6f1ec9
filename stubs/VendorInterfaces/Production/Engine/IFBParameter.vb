' Stand-in for the vendor's feature builder's function parameter.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("C9B96195-4FBE-4465-A859-F8EE754A9875"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBParameter
        ReadOnly Property Name As String
        ReadOnly Property DisplayName As String
        ReadOnly Property Description As String
        Property Value As Object
        Sub Initialize(sDisplayName As String, sName As String, sDescription As String, sReferenceParameterName As String, eMeasurementType As pltsFBMeasurementType, eParameterType As pltsFBParameterType, eAngularUnits As esriDirectionUnits, eLinearUnits As pltsFBLinearUnits, bHidden As Boolean, eValueType As pltsFBValueType, vDefaultValue As Object)
        Sub InitializeEnum(sDisplayName As String, sName As String, sDescription As String, sReferenceParameterName As String, eMeasurementType As pltsFBMeasurementType, eParameterType As pltsFBParameterType, eAngularUnits As esriDirectionUnits, eLinearUnits As pltsFBLinearUnits, bHidden As Boolean, eEnumeration As Object, vDefaultValue As Object)
        Sub InitializeMagVar(sDisplayName As String, sName As String, sDescription As String, sReferenceParameterName As String, eMeasurementType As pltsFBMeasurementType, eParameterType As pltsFBParameterType, eAngularUnits As esriDirectionUnits, eLinearUnits As pltsFBLinearUnits, bHidden As Boolean, eValueType As pltsFBValueType, vDefaultValue As Object)
        Sub Reset()
        ReadOnly Property ValueType As pltsFBValueType
    End Interface
End Namespace
