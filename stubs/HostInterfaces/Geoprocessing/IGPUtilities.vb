' Stand-in for the host's IGPUtilities interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    ''' <summary>
    ''' The public interface has many more members, such as DecodeFeatureLayer.
    ''' </summary>
    <ComImport, Guid("5BA2A7C3-D8A8-4B94-85C7-D7E7AC3524EE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPUtilities
        Function OpenDataset(value As IGPValue) As Object
        Function InternalValidate(paramInfo As IArray, paramValues As IArray, updateValues As Boolean, checkValues As Boolean, envMgr As IGPEnvironmentManager) As IGPMessages
        Function MakeDataElementFromNameObject(name As IName) As IDataElement
    End Interface
End Namespace
