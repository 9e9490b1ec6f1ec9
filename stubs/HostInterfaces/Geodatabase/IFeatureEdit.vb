' Stand-in for the host's IFeatureEdit interface (geodatabase): edits on a set of features.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("4BAD5A4D-1B86-11D1-8878-00C04FB65EB6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureEdit
        Inherits IRowEdit
        Overloads Sub DeleteSet([Set] As ISet)
        Sub MoveSet([Set] As ISet, MoveVector As ILine)
        Sub RotateSet([Set] As ISet, Origin As IPoint, Angle As Double)
        Function Split(Point As IGeometry) As ISet
        Sub SplitAttributes(feature As IFeature)
    End Interface
End Namespace
