' Stand-in for the host's IQueryFilterDefinition interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("28A2470A-4A82-431A-BC2D-9B9982D098FE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IQueryFilterDefinition
        Property PostfixClause As String
    End Interface
End Namespace
