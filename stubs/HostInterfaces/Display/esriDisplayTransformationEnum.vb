' Stand-in for the host's esriDisplayTransformationEnum enumeration (Display): what a display transformation converts, and which way.
Namespace ESRI.ArcGIS.Display
    <System.Flags>
    Public Enum esriDisplayTransformationEnum
        esriTransformPosition = 1
        esriTransformSize = 2
        esriTransformToMap = 4
        esriTransformToDevice = 8
    End Enum
End Namespace
