' Stand-in for the host's IPropertySetArray interface (system library).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    ''' <summary>
    ''' The library's Insert and Remove are absent here.
    ''' </summary>
    <ComImport, Guid("60827DF3-BE19-4B73-A663-C6893701999A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPropertySetArray
        ReadOnly Property Count As Integer
        ReadOnly Property Element(Index As Integer) As IPropertySet
        Sub Add(pPropertySet As IPropertySet)
        Sub RemoveAll()
    End Interface
End Namespace
