' Stand-in for the host's ITransform2D interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("cc42617b-d648-4e63-bb0d-791b6ef14b69"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITransform2D
        Sub Move(dx As Double, dy As Double)
        Sub MoveVector(v As ILine)
        Sub Rotate(Origin As IPoint, rotationAngle As Double)
        Sub Scale(Origin As IPoint, sx As Double, sy As Double)
        Sub Transform(direction As esriTransformDirection, transformation As ITransformation)
    End Interface
End Namespace
