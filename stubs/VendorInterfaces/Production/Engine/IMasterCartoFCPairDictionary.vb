' Stand-in for the vendor framework's IMasterCartoFCPairDictionary interface (the master/cartographic feature class pairs).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("83B24C4E-DD2E-4644-ADAC-F66FCEE0FFAE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMasterCartoFCPairDictionary
        Function GetByFC(ByVal ipFeatureClass As Global.ESRI.ArcGIS.Geodatabase.IFeatureClass) As IMasterCartoFCPair
    End Interface
End Namespace
