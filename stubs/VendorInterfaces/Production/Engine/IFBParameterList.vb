' Stand-in for the vendor's feature builder's parameter list of a function.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("5C01CA90-4E48-4926-9521-10ADE2BCF1C0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBParameterList
        ReadOnly Property Count As Integer
        Property MVReferencePointParameterName As String
        Sub Add(ipParameter As IFBParameter)
        Function GetParameter(iIndex As Integer) As IFBParameter
        Function GetParameterByName(sName As String) As IFBParameter
        Function Clone() As IFBParameterList
        Sub Reset()
    End Interface
End Namespace
