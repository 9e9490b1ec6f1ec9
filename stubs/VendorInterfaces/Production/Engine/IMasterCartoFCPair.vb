' Stand-in for the vendor framework's IMasterCartoFCPair interface (a master feature class and its cartographic copy).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("C9421A85-A58D-4C89-B633-A3AF98E3C2EB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMasterCartoFCPair
        ReadOnly Property MasterFeatureClass As Global.ESRI.ArcGIS.Geodatabase.IFeatureClass
        ReadOnly Property CartoFeatureClass As Global.ESRI.ArcGIS.Geodatabase.IFeatureClass
    End Interface
End Namespace
