' Stand-in for the vendor's aeroCDElementType enum: the kind of chart element an element catalog entry records.
Namespace ESRI.Production.Aeronautical.Engine.Utilities
    Public Enum aeroCDElementType
        aeroCDElementTypeUnknown
        aeroCDElementTypeOther
    End Enum
End Namespace
