' Stand-in for the host's esriBasicNumLabelsOption enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriBasicNumLabelsOption
        esriNoLabelRestrictions = 0
        esriOneLabelPerName = 1
        esriOneLabelPerPart = 2
        esriOneLabelPerShape = 3
    End Enum
End Namespace
