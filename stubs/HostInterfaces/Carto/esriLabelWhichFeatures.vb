' Stand-in for the host's esriLabelWhichFeatures enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriLabelWhichFeatures
        esriVisibleFeatures = 1
        esriSelectedFeatures = 2
        esriAllFeatures = 0
    End Enum
End Namespace
