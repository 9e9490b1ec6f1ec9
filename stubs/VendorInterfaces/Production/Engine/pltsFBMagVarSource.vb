' Stand-in for the vendor's feature builder's sources of magnetic variation.
Namespace ESRI.Production.Engine
    Public Enum pltsFBMagVarSource
        pltsFBMagVarSourceWorldMagneticModel = 0
        pltsFBMagVarSourceWMM = 0
        esriFBMVSDeclinationAtPoint = 0
        pltsFBMVSUserValue = 1
    End Enum
End Namespace
