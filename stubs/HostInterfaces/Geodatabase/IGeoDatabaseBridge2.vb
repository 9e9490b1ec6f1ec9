' Stand-in for the host's IGeoDatabaseBridge2 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("739DD9B1-2DF3-4EBA-B4B6-975EEC42AAB0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeoDatabaseBridge2
        Sub AddList(SelectionSet As ISelectionSet, ByRef OIDList As Integer())
        Sub RemoveList(SelectionSet As ISelectionSet, ByRef OIDList As Integer())
    End Interface
End Namespace
