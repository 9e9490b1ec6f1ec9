' Stand-in for the host's esriGPParameterDirection enumeration (geoprocessing).

Namespace ESRI.ArcGIS.Geoprocessing
    Public Enum esriGPParameterDirection
        esriGPParameterDirectionInput = 0
        esriGPParameterDirectionOutput = 1
    End Enum
End Namespace
