' Stand-in for the host's esriRelNotification enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriRelNotification
        esriRelNotificationNone = 1
        esriRelNotificationForward = 2
        esriRelNotificationBackward = 3
        esriRelNotificationBoth = 4
    End Enum
End Namespace
