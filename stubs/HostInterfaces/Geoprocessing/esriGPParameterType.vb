' Stand-in for the host's esriGPParameterType enumeration (geoprocessing).

Namespace ESRI.ArcGIS.Geoprocessing
    Public Enum esriGPParameterType
        esriGPParameterTypeRequired = 0
        esriGPParameterTypeOptional = 1
        esriGPParameterTypeDerived = 2
    End Enum
End Namespace
