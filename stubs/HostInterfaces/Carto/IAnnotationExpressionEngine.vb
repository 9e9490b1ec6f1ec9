' Stand-in for the host's IAnnotationExpressionEngine interface (Carto).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem

Namespace ESRI.ArcGIS.Carto
    <ComImport, Guid("4C1E8D54-1D6E-4F0B-9B3C-77C0E0A7D2F1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAnnotationExpressionEngine
        ReadOnly Property Name As String
        Function SetExpression(ExpressionName As String, Expression As String) As IAnnotationExpressionParser
        Function SetCode(Code As String, FunctionName As String) As IAnnotationExpressionParser
    End Interface
End Namespace
